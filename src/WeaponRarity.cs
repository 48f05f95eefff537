/// <summary>
/// Five weapon rarity levels; declaration order gives integer values 0 through 4.
/// </summary>
public enum WeaponRarity
{
    COMMON,
    UNCOMMON,
    RARE,
    UNIQUE,
    CORRUPTED,
}
