/*
 * Consumable item asset that is read for its heal amount and its stack limit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UtilityItem", menuName = "Scriptable Objects/UtilityItem")]
public class UtilityItemData : ItemData
{
    public bool isStackable;
    public int maxStackSize;
    public int healAmount;
}
