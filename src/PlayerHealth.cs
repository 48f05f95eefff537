/*
 * Tracks player health and maximum health and raises events when either changes. Damage passes
 * through three gates in order: death, invulnerability, then a one-second cooldown. When health
 * reaches zero, it loads the GameOver scene once. IFrames is a coroutine that callers start to
 * make the player invulnerable for a set time; Instance is set in Start.
 */
using System.Collections;
using UnityEngine;

public class PlayerHealth : MonoBehaviour, IDamageable
{
    [SerializeField] int health = 10;
    [SerializeField]int maxHealth = 10;

    public event System.Action OnHealthChanged;
    public static PlayerHealth Instance;
    public event System.Action OnMaxHealthChanged;

    float damageCooldown = 1f;
    float nextDamageTime;
    bool isInvulnerable;
    bool isDead;

    void Start()
    {
        Instance = this;  // Set the static instance
    }
    public int Health
    {
        get => health;
        set
        {
            health = value;
            OnHealthChanged?.Invoke();
        }
    }

    public int MaxHealth
    {
        get => maxHealth;
        set
        {
            maxHealth = value;
            OnMaxHealthChanged?.Invoke();
        }
    }

    public bool IsInvulnerable
    {
        get => isInvulnerable;
        set => isInvulnerable = value;
    }

    void Update()
    {
    }

    public void SetInvulnerability(bool invulnerable)
    {
        isInvulnerable = invulnerable;
    }

    public IEnumerator IFrames(float duration)
    {
        SetInvulnerability(true);
        Debug.Log("Player is invulnerable for " + duration + " seconds.");
        yield return new WaitForSeconds(duration);
        SetInvulnerability(false);
        Debug.Log("Player is no longer invulnerable.");
    }

    public void Damage(int damageAmount)
    {
        if (isDead) return;
        if (isInvulnerable)
        {
            return;
        }

        // nextDamageTime holds the time until which hits are blocked, e.g. a hit at 4.2 s blocks
        // until 5.2 s.
        if (Time.time > nextDamageTime)
        {
            // Writes the field, not Health, so the event is raised only by the explicit call
            // below.
            health -= damageAmount;

            AudioManager.Instance?.PlayPlayerHit();

            OnHealthChanged?.Invoke();
            nextDamageTime = Time.time + damageCooldown;
        }
        else
        {
            Debug.Log("Blocked by cooldown");
        }

        // This check runs even when the hit was blocked; isDead makes every later Damage call
        // return at once, so death is handled a single time.
        if (health <= 0)
        {
            AudioManager.Instance?.PlayPlayerDeath();

            Debug.Log("Dead");
            isDead = true;
            SceneTransitionManager.Instance.LoadSceneWithFade("GameOver");
        }
    }

    public void Heal(int amount)
    {
        // E.g. health 8, max 10 and a heal of 5 give 10.
        Health = Mathf.Min(Health + amount, MaxHealth);
        OnHealthChanged?.Invoke();
    }
}
