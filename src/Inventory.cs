/*
 * Holds two weapon slots and two utility slots, which the player fills through AddItem. AddItem
 * routes each item by its itemType field to TryAddWeapon or TryAddUtility, and refreshes the HUD
 * only when the item was stored. Weapons take the first empty slot with an amount of 1. Utility
 * items first try to stack onto a slot holding the same asset, then fall back to an empty slot. A
 * refusal sets a full flag that IsWeaponFull and IsUtilityFull report, and InventorySlot treats a
 * null item as an empty slot.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
    [Header("Weapon Slots")]
    public InventorySlot weaponSlot1 = new InventorySlot();
    public InventorySlot weaponSlot2 = new InventorySlot();

    [Header("Utility Slots")]
    public InventorySlot utilitySlot1 = new InventorySlot();
    public InventorySlot utilitySlot2 = new InventorySlot();
    /// <summary>
    /// Set on a refused add and never cleared in this class; it is read only through the properties
    /// below.
    /// </summary>
    private bool isWeaponFull = false;
    private bool isUtilityFull = false;
    // A refusal counts only while both slots are still taken, so a cleared slot ends it.
    public bool IsWeaponFull => isWeaponFull && !weaponSlot1.IsEmpty && !weaponSlot2.IsEmpty;
    public bool IsUtilityFull => isUtilityFull && !utilitySlot1.IsEmpty && !utilitySlot2.IsEmpty;
    /// <summary>
    /// Found once in Start, so the HUD must exist in the scene when this component starts.
    /// </summary>
    private HUDScript hudScript;

    void Start()
    {
        hudScript = FindAnyObjectByType<HUDScript>();
    }

    public bool AddItem(ItemData item)
    {
        Debug.Log("AddItem called");
        Debug.Log("HUD: " + hudScript);
        Debug.Log("Item: " + item);
        bool hasItem = false;
        // Item types other than rangedWeapon and Utility match no case and are refused without
        // setting a full flag.
        switch (item.itemType)
        {
            case ItemType.rangedWeapon:
                hasItem = TryAddWeapon(item as WeaponData);
                break;
            case ItemType.Utility:
                hasItem = TryAddUtility(item);
                break;
        }
        
        if(hasItem) 
        {
            hudScript.UpdateInventory();
        }
        
        return hasItem;
    }

    public bool TryAddWeapon(WeaponData weapon)
    {
        // Slot 1 is filled first, so a single weapon always lands in weaponSlot1.
        if (weaponSlot1.IsEmpty)
        {
            weaponSlot1.item = weapon;
            weaponSlot1.amount = 1;
            return true;
        }

        if (weaponSlot2.IsEmpty)
        {
            weaponSlot2.item = weapon;
            weaponSlot2.amount = 1;
            return true;
        }

        Debug.Log("No empty weapon slots available!");
        isWeaponFull = true;
        return false;
    }

    public bool TryAddUtility(ItemData item)
    {
        InventorySlot targetSlot = null;

        // Stacks only onto a slot holding the very same asset, not merely an item with the same
        // name, and passes over a slot whose stack is already full.
        if (!utilitySlot1.IsEmpty && utilitySlot1.item == item && !utilitySlot1.IsFull)
        {
            targetSlot = utilitySlot1;
        }
        else if (!utilitySlot2.IsEmpty && utilitySlot2.item == item)
        {
            targetSlot = utilitySlot2;
        }

        // Example: slot 1 holds the same asset at amount 2 with maxStackSize 3, so it becomes 3
        // and true is returned. A further add finds slot 1 full and slot 2 empty, so it starts a
        // new stack of 1 in slot 2.
        if (targetSlot != null)
        {
            // An asset that is not UtilityItemData cannot stack here and drops through to the
            // empty-slot checks.
            UtilityItemData utility = targetSlot.item as UtilityItemData;

            if (utility != null && targetSlot.amount < utility.maxStackSize)
            {
                targetSlot.amount++;
                return true;
            }
        }

        if (utilitySlot1.IsEmpty)
        {
            utilitySlot1.item = item;
            utilitySlot1.amount = 1;
            return true;
        }

        if (utilitySlot2.IsEmpty)
        {
            utilitySlot2.item = item;
            utilitySlot2.amount = 1;
            return true;
        }

        Debug.Log("No empty utility slots available!");
        isUtilityFull = true;
        return false;
    }
}

[System.Serializable]
public class InventorySlot
{
    public ItemData item;
    public int amount;

    public bool IsEmpty => item == null;

    public bool IsWeapon => item is WeaponData;
    public bool IsUtility => item is UtilityItemData;

    /// <summary>
    /// Decided by the item's type alone; the isStackable field on UtilityItemData is not read.
    /// </summary>
    public bool IsStackable => item is UtilityItemData;

    public int MaxStackSize
    {
        get
        {
            UtilityItemData utility = item as UtilityItemData;
            // Non-utility items count as a stack of at most 1.
            return utility != null ? utility.maxStackSize : 1;
        }
    }

    /// <summary>
    /// Always false for weapons, since only utility items are stackable.
    /// </summary>
    public bool IsFull => IsStackable && amount >= MaxStackSize;

    public void Clear()
    {
        item = null;
        amount = 0;
    }
}
