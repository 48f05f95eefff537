using UnityEngine;

/// <summary>
/// Sits on the boss: takes damage like any IDamageable and tells listeners once when it dies.
/// </summary>
public class BossDeathNotifier : MonoBehaviour, IDamageable
{
    [SerializeField] private int health = 10;

    public event System.Action OnDied;

    private bool isDead;
    public bool IsDead => isDead;

    public int Health
    {
        get => health;
        set => health = value;
    }

    public void Damage(int damageAmount)
    {
        if (isDead) return;

        health -= damageAmount;

        if (health <= 0)
        {
            isDead = true;
            Debug.Log("Boss defeated");
            OnDied?.Invoke();
            Destroy(gameObject);
        }
    }
}
