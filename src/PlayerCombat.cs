/*
 * Handles the player's attacks and item use. Update calls Attack repeatedly while StartAttack has
 * set isAttacking, spacing the calls by attackCooldown, and StopAttack ends the run. Attack acts
 * only on ranged weapons, spawning the weapon's projectile prefab at shootPoint. SwitchWeapon1 and
 * SwitchWeapon2 copy the weapon from the matching Inventory slot into currentWeapon. UseUtility1
 * and UseUtility2 heal by the item's healAmount, use up one from the slot and refresh the HUD.
 */
using UnityEngine;

public class PlayerCombat : MonoBehaviour
{
    [SerializeField] private float attackCooldown = 0.5f;
    [SerializeField] private PlayerHealth playerHealth;
    [SerializeField] private Inventory inventory;
    [SerializeField] private WeaponAim weaponAim;

    public static PlayerCombat Instance;
    public GameObject owner;
    public WeaponData currentWeapon;
    public WeaponData weaponsSlot1;
    public WeaponData weaponsSlot2;
    public UtilityItemData utilitySlot1;
    public UtilityItemData utilitySlot2;

    public bool isAttacking;
    private float nextAttackTime;

    //// sword
    [Header("Melee")]
    public Transform attackPoint;
    public float meleeRange = 0.5f;
    public int meleeDamage = 1;
    public LayerMask enemyLayer;

    // projectile
    [Header("Ranged")]
    public WeaponData projectilePrefab;
    public Transform shootPoint;
    public float projectileSpeed = 10f;

    void Awake()
    {
        // Assigned on every Awake, so the last instance to wake is the one exposed.
        Instance = this;

        // References set in the inspector win; otherwise components on the same GameObject are
        // used.
        if (inventory == null)
            inventory = GetComponent<Inventory>();

        if (playerHealth == null)
            playerHealth = GetComponent<PlayerHealth>();
    }

    void Update()
    {
        // Example: with a cooldown of 0.5 and a shot at time 2.0, the next is allowed at 2.5, so
        // holding attack gives at most two shots a second.
        if (isAttacking && Time.time >= nextAttackTime)
        {
            Attack();
            nextAttackTime = Time.time + attackCooldown;
        }
    }

    public void SwitchWeapon1()
    {

        // A slot holding no WeaponData leaves currentWeapon unchanged.
        if (inventory.weaponSlot1.item is WeaponData weapon)
        {
            currentWeapon = weapon;
            if (weaponAim != null)
            {
                weaponAim.SetWeaponSprite(currentWeapon.icon);
            }
            Debug.Log("Switched to weapon: " + currentWeapon.itemName);
        }
        else
        {
            Debug.Log("No weapon in slot 1");
        }
    }

    public void SwitchWeapon2()
    {
        if (inventory.weaponSlot2.item is WeaponData weapon)
        {
            currentWeapon = weapon;
            if (weaponAim != null)
            {
                weaponAim.SetWeaponSprite(currentWeapon.icon);
            }
            Debug.Log("Switched to weapon: " + currentWeapon.itemName);

        }
    
        else
        {
            Debug.Log("No weapon in slot 2");
        }
    }

    public void Attack()
    {
        if (currentWeapon == null)
            return;

        // Any itemType other than rangedWeapon matches no case and does nothing.
        switch (currentWeapon.itemType)
        {
            case ItemType.rangedWeapon:
                ShootProjectile();
                break;
        }
    }
    public void StartAttack()
    {
        isAttacking = true;
    }

    public void StopAttack()
    {
        isAttacking = false;
    }

    void ShootProjectile()
    {
        AudioManager.Instance?.PlayPlayerShoot();
        if (currentWeapon == null)
        {
            return;
        }

        if (currentWeapon.projectilePrefab == null)
        {
            return;
        }
        GameObject projectileObject = Instantiate(currentWeapon.projectilePrefab, shootPoint.position, shootPoint.rotation);
        Rigidbody2D rb = projectileObject.GetComponent<Rigidbody2D>();

        if (rb != null)
        {
            // Moves along the shoot point's local right axis at the weapon's own speed, not at
            // this component's projectileSpeed field.
            rb.linearVelocity = shootPoint.right * currentWeapon.projectileSpeed;
        }

        Projectile projectile = projectileObject.GetComponent<Projectile>();
        if (projectile != null)
        {
            // Damage comes from the weapon asset, so generated weapons carry their rolled damage.
            projectile.SetDamage(currentWeapon.damage);
            projectile.owner = owner;
        }
    }

    void SwordAttack()
    {
        // Finds every collider on enemyLayer within meleeRange of attackPoint; the owner is
        // skipped even if it is on that layer.
        Collider2D[] hittedEnemys = Physics2D.OverlapCircleAll(attackPoint.position, meleeRange, enemyLayer);
        foreach (Collider2D enemy in hittedEnemys)
        {
            if (enemy.gameObject == owner)
            {
                continue;
            }
            // Colliders without an IDamageable are ignored.
            IDamageable target = enemy.GetComponent<IDamageable>();
            if (target != null)
            {
                target.Damage(meleeDamage);
                Debug.Log("Hit " + enemy.name + " for " + meleeDamage + " damage.");
            }
        }
    }
    void Heal(int healAmount)
    {
        if (playerHealth == null)
        {
            return;
        }

        AudioManager.Instance?.PlayHeal();
        playerHealth.Heal(healAmount);
        Debug.Log("Healed for " + healAmount + ". Current health: " + playerHealth.Health);
    }
    public void UseUtility1()
    {
        UseUtility(inventory.utilitySlot1);
    }

    public void UseUtility2()
    {
        UseUtility(inventory.utilitySlot2);
    }
    void UseUtility(InventorySlot slot)
    {
            if (slot == null || slot.item == null)
            {
                Debug.Log("No utility item in slot");
                return;
            }

            UtilityItemData utility = slot.item as UtilityItemData;

            if (utility == null)
            {
                Debug.Log("Item is not a utility item");
                return;
            }

            Heal(utility.healAmount);

            // Example: a stack of 2 drops to 1 and stays in the slot; a stack of 1 drops to 0 and
            // the slot is cleared, freeing it for new items.
            slot.amount--;

            Debug.Log("Used utility item. Remaining: " + slot.amount);

            if (slot.amount <= 0)
            {
                slot.Clear();
                Debug.Log("Utility item removed from inventory.");
            }

            FindAnyObjectByType<HUDScript>()?.UpdateInventory();
    }

    public void IncreaseMeeleDamage(int amount) {
        // Has no bounds, so a negative amount lowers melee damage.
        meleeDamage += amount;
    }

    /// <summary>
    /// Reports melee damage only, not the current weapon's damage.
    /// </summary>
    public int Damage
    {
        get { return meleeDamage; }
    }


    /// <summary>
    /// Editor aid that outlines the melee hit circle while the object is selected.
    /// </summary>
    void OnDrawGizmosSelected() 
    {
        if (attackPoint == null)
            return;

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(attackPoint.position, meleeRange);
    }
}
