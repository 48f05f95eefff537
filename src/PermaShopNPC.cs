/*
 * Opens shop panels through ShopUI.Instance when interacted with. Its trigger callbacks register
 * it with the player's PlayerController on entry and clear it on exit.
 */
using UnityEngine;

/// <summary>
/// Shop keeper that opens the shop, the upgrade shop or both when the player interacts nearby.
/// </summary>
public class PermaShopNPC : MonoBehaviour, IInteractable
{
    [SerializeField] private ShopOpenType shopOpenType;

    public void Interact()
    {
        // A value outside these three cases opens nothing.
        switch (shopOpenType)
        {
            case ShopOpenType.Shop:
                ShopUI.Instance.OpenShop();
                break;
            case ShopOpenType.UpgradeShop:
                ShopUI.Instance.OpenUpgradeShop();
                break;
            case ShopOpenType.Both:
                ShopUI.Instance.OpenBoth();
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The tag and the PlayerController must both be on the object that owns the entering
        // collider.
        if (other.CompareTag("Player") && other.TryGetComponent(out PlayerController player))
        {
            player.SetInteractable(this);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player") && other.TryGetComponent(out PlayerController player))
        {
            player.ClearInteractable(this);
        }
    }
}
