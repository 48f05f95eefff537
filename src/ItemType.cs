/// <summary>
/// Two item kinds: rangedWeapon and Utility.
/// </summary>
public enum ItemType
{
    rangedWeapon,
    Utility,
}
