/*
 * Builds a new WeaponData at runtime. GenerateRandom draws a rarity by weight, and Generate turns
 * that rarity into a point budget, a trait cap, a sprite and base stats with rarity bonuses. It
 * then picks traits, folds their bonuses into the stats, and builds the name from the rarity and
 * the first trait. All tuning values are serialized fields on this component, and traits come from
 * the fixed WeaponTraits list.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponGenerator : MonoBehaviour
{
    public WeaponData GenerateRandom()
    {
        WeaponRarity rarity = ChooseRandomRarity();
        return Generate(rarity);
    }
    
    public WeaponData Generate(WeaponRarity rarity)
    {
        int points = GetPointsForRarity(rarity);
        int maxTraits = GetMaxTraitsForRarity(rarity);

        // Creates a new instance on each call, with a new GUID as itemID; itemType is set so that
        // Inventory.AddItem sends the weapon to a weapon slot.
        WeaponData weapon = ScriptableObject.CreateInstance<WeaponData>();
        weapon.itemID = System.Guid.NewGuid().ToString("N");
        weapon.itemType = ItemType.rangedWeapon;
        weapon.rarity = rarity;
        weapon.icon = PickSprite(rarity);
        weapon.projectilePrefab = projectilePrefab;

        // Example: RARE with the defaults gives damage 1 + 2 = 3 and speed 10 × 1.15 = 11.5 before
        // traits.
        weapon.damage = baseDamage + GetDamageBonusForRarity(rarity);
        weapon.projectileSpeed = baseProjectileSpeed * GetSpeedMultiplierForRarity(rarity);

        weapon.traits = PickTraits(rarity, points, maxTraits);
        // Must follow the base stats, since it adds to the damage and multiplies the speed already
        // set.
        ApplyTraitsToStats(weapon);
        
        // Built last because it reads the rarity and the first picked trait.
        weapon.itemName = BuildWeaponName(weapon);

        return weapon;
    }

    [Header("Base Weapon")]
    [SerializeField] private string weaponNamePrefix = "Generated Weapon";
    [SerializeField] private int baseDamage = 1;
    [SerializeField] private float baseProjectileSpeed = 10f;

    /// <summary>
    /// Weights are relative, not percentages: with these defaults the total is 115, so COMMON has a
    /// 60 in 115 chance.
    /// </summary>
    [Header("Rarity Weights")]
    [SerializeField] private RarityWeight[] rarityWeights =
    {
        new RarityWeight(WeaponRarity.COMMON, 60),
        new RarityWeight(WeaponRarity.UNCOMMON, 25),
        new RarityWeight(WeaponRarity.RARE, 15),
        new RarityWeight(WeaponRarity.UNIQUE, 10),
        new RarityWeight(WeaponRarity.CORRUPTED, 5)
    };

    [Header("Point Budget")]
    [SerializeField] private int commonPoints = 10;
    [SerializeField] private int uncommonPoints = 20;
    [SerializeField] private int rarePoints = 30;
    [SerializeField] private int uniquePoints = 40;
    [SerializeField] private int corruptedPoints = 50;

    [Header("Max Traits")]
    [SerializeField] private int commonMaxTraits = 2;
    [SerializeField] private int uncommonMaxTraits = 4;
    [SerializeField] private int rareMaxTraits = 5;
    [SerializeField] private int uniqueMaxTraits = 6;
    [SerializeField] private int corruptedMaxTraits = 7;

    [SerializeField] private GameObject projectilePrefab;
    [Header("Sprites")]
    [SerializeField] private Sprite[] fallbackSprites;
    [SerializeField] private RaritySpritePool[] spritesByRarity;
    
    //damagebonus
    [Header("Rarity Stat Bonus")]
    [SerializeField] private int commonDamageBonus = 0;
    [SerializeField] private int uncommonDamageBonus = 1;
    [SerializeField] private int rareDamageBonus = 2;
    [SerializeField] private int uniqueDamageBonus = 3;
    [SerializeField] private int corruptedDamageBonus = 4;
    
    [SerializeField] private float commonSpeedMultiplier = 1.0f;
    [SerializeField] private float uncommonSpeedMultiplier = 1.05f;
    [SerializeField] private float rareSpeedMultiplier = 1.15f;
    [SerializeField] private float uniqueSpeedMultiplier = 1.2f;
    [SerializeField] private float corruptedSpeedMultiplier = 1.25f;

    private WeaponRarity ChooseRandomRarity()
    {
        int totalWeight = 0;
        for (int i = 0; i < rarityWeights.Length; i++)
        {
            // Zero or negative weights are skipped here and in the second loop, so such a rarity
            // never comes up.
            if (rarityWeights[i].weight > 0)
                totalWeight += rarityWeights[i].weight;
        }

        // When no weight is positive, the result falls back to COMMON.
        if (totalWeight <= 0)
            return WeaponRarity.COMMON;

        // Example with the defaults: a roll of 70 passes COMMON's cursor of 60 and falls below 85,
        // giving UNCOMMON.
        int roll = Random.Range(0, totalWeight);
        int cursor = 0;

        for (int i = 0; i < rarityWeights.Length; i++)
        {
            if (rarityWeights[i].weight <= 0)
                continue;

            cursor += rarityWeights[i].weight;
            if (roll < cursor)
                return rarityWeights[i].rarity;
        }

        return WeaponRarity.COMMON;
    }

    private WeaponTrait[] PickTraits(WeaponRarity rarity, int points, int maxTraits)
    {
        List<WeaponTrait> pickedTraits = new List<WeaponTrait>();
        // Working pool from which each picked trait is removed by name, so no trait repeats.
        List<WeaponTrait> pool = new List<WeaponTrait>(WeaponTraits.TraitsList);

        // Bounds the loop at 100 passes, whatever maxTraits is set to in the inspector.
        int safety = 100;

        // Stops at the trait cap, when the budget is spent, or when no remaining trait fits.
        // Example: COMMON with 10 points and a cap of 2 can take Incendiary (5), then Fast (3) or
        // Huge Magazine (4), and stops at two traits.
        while (pickedTraits.Count < maxTraits && points > 0 && safety > 0)
        {
            safety--;

            List<WeaponTrait> valid = new List<WeaponTrait>();

            for (int i = 0; i < pool.Count; i++)
            {
                WeaponTrait trait = pool[i];
                // Example: CORRUPTED allows only Corrupted Power, so with 50 points it takes that
                // trait for 12, finds nothing else valid and ends with one trait.
                if (trait.points <= points && trait.IsAllowedFor(rarity))
                {
                    valid.Add(trait);
                }
            }

            if (valid.Count == 0)
                break;

            WeaponTrait picked = valid[Random.Range(0, valid.Count)];
            pickedTraits.Add(picked);
            points -= picked.points;

            for (int i = pool.Count - 1; i >= 0; i--)
            {
                if (pool[i].traitName == picked.traitName)
                {
                    pool.RemoveAt(i);
                }
            }
        }

        return pickedTraits.ToArray();
    }

    private void ApplyTraitsToStats(WeaponData weapon)
    {
        if (weapon.traits == null)
            return;

        // Multipliers compound while damage bonuses add: Explosive (+2, 0.9) and Fast (+0, 1.25)
        // take damage 3 to 5 and speed 11.5 to 12.9375.
        float totalSpeedMultiplier = 1f;

        for (int i = 0; i < weapon.traits.Length; i++)
        {
            weapon.damage += weapon.traits[i].damageBonus;
            totalSpeedMultiplier *= weapon.traits[i].projectileSpeedMultiplier;
        }

        weapon.projectileSpeed *= totalSpeedMultiplier;

        // Clamped after the traits, so damage stays at least 1 and speed at least 0.1.
        weapon.damage = Mathf.Max(1, weapon.damage);
        weapon.projectileSpeed = Mathf.Max(0.1f, weapon.projectileSpeed);
    }

    private Sprite PickSprite(WeaponRarity rarity)
    {
        // The first entry that matches the rarity and has a non-empty sprite array wins; later
        // entries for the same rarity are ignored.
        for (int i = 0; i < spritesByRarity.Length; i++)
        {
            if (spritesByRarity[i].rarity == rarity &&
                spritesByRarity[i].sprites != null &&
                spritesByRarity[i].sprites.Length > 0)
            {
                return spritesByRarity[i].sprites[Random.Range(0, spritesByRarity[i].sprites.Length)];
            }
        }

        if (fallbackSprites != null && fallbackSprites.Length > 0)
        {   
            return fallbackSprites[Random.Range(0, fallbackSprites.Length)];
        }

        // Null when neither a pool nor the fallback has a sprite; the weapon then has no icon.
        return null;
    }

    private string BuildWeaponName(WeaponData weapon)
    {
        string rarityName = weapon.rarity.ToString();

        if (weapon.traits != null && weapon.traits.Length > 0)
        {
            // Example with the defaults: "RARE Explosive Generated Weapon".
            return rarityName + " " + weapon.traits[0].traitName + " " + weaponNamePrefix;
        }

        return rarityName + " " + weaponNamePrefix;
    }

    private int GetPointsForRarity(WeaponRarity rarity)
    {
        switch (rarity)
        {
            case WeaponRarity.UNCOMMON: return uncommonPoints;
            case WeaponRarity.RARE: return rarePoints;
            case WeaponRarity.UNIQUE: return uniquePoints;
            case WeaponRarity.CORRUPTED: return corruptedPoints;
            // Any rarity not listed, including COMMON, uses the common value; the three getters
            // below follow the same pattern.
            default: return commonPoints;
        }
    }

    private int GetMaxTraitsForRarity(WeaponRarity rarity)
    {
        switch (rarity)
        {
            case WeaponRarity.UNCOMMON: return uncommonMaxTraits;
            case WeaponRarity.RARE: return rareMaxTraits;
            case WeaponRarity.UNIQUE: return uniqueMaxTraits;
            case WeaponRarity.CORRUPTED: return corruptedMaxTraits;
            default: return commonMaxTraits;
        }
    }


    //damagebonus
    private int GetDamageBonusForRarity(WeaponRarity rarity)
    {
        switch (rarity)
        {
            case WeaponRarity.UNCOMMON: return uncommonDamageBonus;
            case WeaponRarity.RARE: return rareDamageBonus;
            case WeaponRarity.UNIQUE: return uniqueDamageBonus;
            case WeaponRarity.CORRUPTED: return corruptedDamageBonus;
            default: return commonDamageBonus;
        }
    }

    private float GetSpeedMultiplierForRarity(WeaponRarity rarity)
    {
        switch (rarity)
        {
            case WeaponRarity.UNCOMMON: return uncommonSpeedMultiplier;
            case WeaponRarity.RARE: return rareSpeedMultiplier;
            case WeaponRarity.UNIQUE: return uniqueSpeedMultiplier;
            case WeaponRarity.CORRUPTED: return corruptedSpeedMultiplier;
            default: return commonSpeedMultiplier;
        }
    }
}

/// <summary>
/// Rarity and weight pair, edited in the inspector's rarityWeights array.
/// </summary>
[System.Serializable]
public struct RarityWeight
{
    public WeaponRarity rarity;
    public int weight;

    public RarityWeight(WeaponRarity rarity, int weight)
    {
        this.rarity = rarity;
        this.weight = weight;
    }
}
