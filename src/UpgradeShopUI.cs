/*
 * Pauses the game and hides the HUD while the shop object is active, and restores both when it is
 * disabled. Each buy method spends coins through PlayerCurrency and, only when that succeeds,
 * applies one upgrade and refreshes the coin label.
 */
using UnityEngine;
using TMPro;

public class UpgradeShopUI : MonoBehaviour
{
    public int damageCost = 100;
    public int healthCost = 75;
    public int speedCost = 50;

    public TextMeshProUGUI coinsText;

    [SerializeField] private GameObject hud;

    private void OnEnable()
    {
        UpdateCurrencyText();
        // A time scale of zero freezes time-scaled updates, such as physics and animation, while
        // the shop is open.
        Time.timeScale = 0f;
        if (hud != null)
        {
            hud.SetActive(false);
        }
    }

    private void OnDisable()
    {
        Time.timeScale = 1f;
        if (hud != null)
        {
            hud.SetActive(true);
        }
    }

    public void BuyDamage()
    {
        if (PlayerCurrency.Instance.SpendCurrency(damageCost))
        {
            PlayerCombat.Instance.IncreaseMeeleDamage(1);
            UpdateCurrencyText();
        }
    }

    public void BuyHealth()
    {
        if (PlayerCurrency.Instance.SpendCurrency(healthCost))
        {
            // Both values rise by one, so the purchase also restores the new point right away.
            PlayerHealth.Instance.MaxHealth += 1;
            PlayerHealth.Instance.Health += 1;
            UpdateCurrencyText();
        }
    }

    public void BuySpeed()
    {
        if (PlayerCurrency.Instance.SpendCurrency(speedCost))
        {
            PlayerController.Instance.IncreaseSpeed(0.25f);
            UpdateCurrencyText();
        }
    }

    public void CloseShop()
    {
        Time.timeScale = 1f;
        if (hud != null)
        {
            hud.SetActive(true);
        }
        // Deactivating the object also runs OnDisable, which restores the time scale and the HUD a
        // second time.
        gameObject.SetActive(false);
    }

    private void UpdateCurrencyText()
    {
        if (coinsText != null)
        {
            coinsText.text = "Coins: " + PlayerCurrency.Instance.currency;
        }
    }
}
