/*
 * Keeps the player's currency in a static instance; SpendCurrency deducts only when the balance
 * covers the amount and returns whether it did.
 */
using UnityEngine;

public class PlayerCurrency : MonoBehaviour
{
    public static PlayerCurrency Instance;
    public int currency = 500;

    void Awake()
    {
        Instance = this; // Singleton
    }

    public bool SpendCurrency(int amount)
    {
        if (currency >= amount)
        {
            currency -= amount;
            return true; // success
        }
        return false; // not enough
    }

    public void AddCurrency(int amount)
    {
        currency += amount;
    }
}
