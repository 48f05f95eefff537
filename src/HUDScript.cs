using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// In-game HUD: the icons of the four inventory slots, the amounts of the utility slots and the
/// player's health.
/// </summary>
public class HUDScript : MonoBehaviour
{
    [SerializeField] private Inventory inventory;
    [SerializeField] private PlayerHealth playerHealth;

    [Header("Slots")]
    // Weapon slot 1, weapon slot 2, utility slot 1, utility slot 2.
    [SerializeField] private Image[] slotIcons;
    [SerializeField] private TextMeshProUGUI[] utilityAmounts;

    [Header("Health")]
    [SerializeField] private TextMeshProUGUI healthText;

    /// <summary>
    /// Redraws on every show, so changes made while the HUD was hidden appear when it returns.
    /// </summary>
    private void OnEnable()
    {
        playerHealth.OnHealthChanged += UpdateHealth;
        playerHealth.OnMaxHealthChanged += UpdateHealth;
        UpdateHealth();
        UpdateInventory();
    }

    private void OnDisable()
    {
        playerHealth.OnHealthChanged -= UpdateHealth;
        playerHealth.OnMaxHealthChanged -= UpdateHealth;
    }

    public void UpdateInventory()
    {
        InventorySlot[] slots = { inventory.weaponSlot1, inventory.weaponSlot2, inventory.utilitySlot1, inventory.utilitySlot2 };

        for (int i = 0; i < slots.Length; i++)
        {
            slotIcons[i].sprite = slots[i].IsEmpty ? null : slots[i].item.icon;
        }

        utilityAmounts[0].text = slots[2].IsEmpty ? "" : slots[2].amount.ToString();
        utilityAmounts[1].text = slots[3].IsEmpty ? "" : slots[3].amount.ToString();
    }

    private void UpdateHealth()
    {
        healthText.text = playerHealth.Health + "/" + playerHealth.MaxHealth;
    }
}
