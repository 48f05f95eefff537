/*
 * Exit to the next level that stays locked until a boss dies. Start looks for a BossDeathNotifier,
 * unlocks at once if it is already dead, and otherwise subscribes to its OnDied event, which
 * OnDisable unsubscribes from. The trigger callbacks register this object with PlayerController
 * and track whether the player is in range. Interact asks LevelGenerator.Instance for the next
 * level only when the player is in range, the exit is unlocked and it has not been used.
 */
using UnityEngine;

public class NextLevelScript : MonoBehaviour, IInteractable
{
    [Header("Sprites")]
    [SerializeField] private Sprite lockedSprite;
    [SerializeField] private Sprite unlockedSprite;

    [Header("Boss Search")]
    [SerializeField] private string bossTag = "Boss";

    [Header("Options")]
    [SerializeField] private bool destroyAfterUse = false;

    private SpriteRenderer spriteRenderer;
    private bool playerInRange;
    private bool used;
    private bool unlocked;

    private BossDeathNotifier boss;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Runs in Awake so the locked sprite shows before Start looks for the boss.
        SetUnlocked(false);
    }

    private void Start()
    {
        boss = FindBossInSameRoom();

        // With no boss found, nothing ever unlocks this exit.
        if (boss == null)
        {
            Debug.LogWarning("No boss found for NextLevelInteractable. Object stays locked.");
            return;
        }

        if (boss.IsDead)
        {
            SetUnlocked(true);
            return;
        }

        boss.OnDied += HandleBossDied;
    }

    private void OnDisable()
    {
        if (boss != null)
        {
            boss.OnDied -= HandleBossDied;
        }
    }

    public void Interact()
    {
        if (!playerInRange || used)
            return;

        if (!unlocked)
        {
            Debug.Log("Boss must be defeated first.");
            return;
        }

        GoToNextLevel();
    }

    private void HandleBossDied()
    {
        SetUnlocked(true);
    }

    private void SetUnlocked(bool value)
    {
        unlocked = value;

        // unlocked is stored before this check, so a missing renderer still lets Interact work.
        if (spriteRenderer == null)
            return;

        // A missing sprite for the new state leaves whatever sprite is showing.
        if (unlocked && unlockedSprite != null)
        {
            spriteRenderer.sprite = unlockedSprite;
        }
        else if (!unlocked && lockedSprite != null)
        {
            spriteRenderer.sprite = lockedSprite;
        }
    }

    private BossDeathNotifier FindBossInSameRoom()
    {
        // Searches upward for the room, then down the room's hierarchy, so only a boss under the
        // same RoomDefiniton is found this way; otherwise the first object tagged bossTag is used.
        RoomDefiniton room = GetComponentInParent<RoomDefiniton>();

        if (room != null)
        {
            BossDeathNotifier bossInRoom = room.GetComponentInChildren<BossDeathNotifier>();
            if (bossInRoom != null)
                return bossInRoom;
        }

        GameObject bossObject = GameObject.FindGameObjectWithTag(bossTag);
        if (bossObject == null)
            return null;

        // Null when the tagged object has no BossDeathNotifier, which keeps the exit locked.
        return bossObject.GetComponent<BossDeathNotifier>();
    }

    private void GoToNextLevel()
    {
        if (LevelGenerator.Instance == null)
        {
            Debug.LogError("No LevelGenerator instance found.");
            return;
        }

        // Set only once a LevelGenerator exists, so a failed attempt can be retried; setting it
        // before generating makes a repeated Interact return early.
        used = true;
        playerInRange = false;

        LevelGenerator.Instance.GenerateNextLevel();

        if (destroyAfterUse)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player"))
            return;

        if (other.TryGetComponent(out PlayerController player))
        {
            player.SetInteractable(this);
        }

        playerInRange = true;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (!other.CompareTag("Player"))
            return;

        if (other.TryGetComponent(out PlayerController player))
        {
            player.ClearInteractable(this);
        }

        playerInRange = false;
    }
}
