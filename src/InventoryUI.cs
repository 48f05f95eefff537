using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The menu's inventory panel: icon, name and amount of each of the four inventory slots.
/// </summary>
public class InventoryUI : MonoBehaviour
{
    [SerializeField] private Inventory inventory;

    // Weapon slot 1, weapon slot 2, utility slot 1, utility slot 2.
    [SerializeField] private Image[] slotIcons;
    [SerializeField] private TextMeshProUGUI[] slotNames;
    [SerializeField] private TextMeshProUGUI[] slotAmounts;

    public void UpdateInventory()
    {
        InventorySlot[] slots = { inventory.weaponSlot1, inventory.weaponSlot2, inventory.utilitySlot1, inventory.utilitySlot2 };

        for (int i = 0; i < slots.Length; i++)
        {
            // Empty slots are blank.
            bool empty = slots[i].IsEmpty;
            slotIcons[i].sprite = empty ? null : slots[i].item.icon;
            slotNames[i].text = empty ? "" : slots[i].item.itemName;
            slotAmounts[i].text = empty ? "" : slots[i].amount.ToString();
        }
    }
}
