/// <summary>
/// Weapon trait with a point cost, the rarities allowed to roll it, a flat damage bonus and a
/// projectile speed multiplier. WeaponTraits provides the fixed set that WeaponGenerator.PickTraits
/// draws from.
/// </summary>
[System.Serializable]
public struct WeaponTrait
{
    public string traitName;
    public int points;
    public WeaponRarity[] allowedRarities;

    public int damageBonus;
    public float projectileSpeedMultiplier;

    public WeaponTrait(string traitName, int points, WeaponRarity[] allowedRarities, int damageBonus, float projectileSpeedMultiplier)
    {
        this.traitName = traitName;
        this.points = points;
        this.allowedRarities = allowedRarities;

        this.damageBonus = damageBonus;
        this.projectileSpeedMultiplier = projectileSpeedMultiplier;
    }

    public bool IsAllowedFor(WeaponRarity rarity)
    {
        // A trait with no allowed rarities can never be picked.
        if (allowedRarities == null)
            return false;

        for (int i = 0; i < allowedRarities.Length; i++)
        {
            if (allowedRarities[i] == rarity)
                return true;
        }

        return false;
    }

    public override string ToString()
    {
        return traitName +
               " | Points: " + points +
               " | DamageBonus: " + damageBonus +
               " | SpeedMultiplier: " + projectileSpeedMultiplier;
    }
}

/// <summary>
/// Each property builds a new struct and array on every access, so changing a returned trait does
/// not alter the list.
/// </summary>
public static class WeaponTraits
{
    /// <summary>
    /// The points are spent from the rarity's budget; this trait takes 5 of a COMMON weapon's 10.
    /// </summary>
    public static WeaponTrait Incendiary => new WeaponTrait(
        "Incendiary",
        5,
        new[] { WeaponRarity.COMMON, WeaponRarity.UNCOMMON, WeaponRarity.RARE, WeaponRarity.UNIQUE },
        1,
        1.0f
    );

    public static WeaponTrait MultiShot => new WeaponTrait(
        "Multi Shot",
        7,
        new[] { WeaponRarity.UNCOMMON, WeaponRarity.RARE, WeaponRarity.UNIQUE },
        0,
        1.0f
    );

    public static WeaponTrait Explosive => new WeaponTrait(
        "Explosive",
        10,
        new[] { WeaponRarity.UNCOMMON, WeaponRarity.RARE, WeaponRarity.UNIQUE },
        2,
        0.9f
    );

    /// <summary>
    /// A multiplier above 1 speeds projectiles up; Explosive, Huge Magazine and Corrupted Power
    /// slow them down.
    /// </summary>
    public static WeaponTrait Fast => new WeaponTrait(
        "Fast",
        3,
        new[] { WeaponRarity.COMMON, WeaponRarity.UNCOMMON, WeaponRarity.RARE, WeaponRarity.UNIQUE },
        0,
        1.25f
    );

    public static WeaponTrait HugeMagazine => new WeaponTrait(
        "Huge Magazine",
        4,
        new[] { WeaponRarity.COMMON, WeaponRarity.UNCOMMON, WeaponRarity.RARE, WeaponRarity.UNIQUE },
        0,
        0.95f
    );

    /// <summary>
    /// The only trait allowed for CORRUPTED, and it is allowed for no other rarity.
    /// </summary>
    public static WeaponTrait CorruptedPower => new WeaponTrait(
        "Corrupted Power",
        12,
        new[] { WeaponRarity.CORRUPTED },
        4,
        0.8f
    );

    /// <summary>
    /// Order has no effect on picking, which chooses uniformly among the traits that fit the
    /// remaining points and the rarity.
    /// </summary>
    public static WeaponTrait[] TraitsList => new[]
    {
        Incendiary,
        MultiShot,
        Explosive,
        Fast,
        HugeMagazine,
        CorruptedPower
    };
}
