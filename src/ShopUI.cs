/*
 * Holds the shop and upgrade-shop panels behind a static Instance and switches which of them is
 * visible. Awake hides both panels. OpenShop and OpenUpgradeShop close everything before showing
 * their one panel, while OpenBoth shows both without closing first. A missing panel is logged when
 * opening and skipped silently when closing.
 */
using UnityEngine;

public class ShopUI : MonoBehaviour
{
    public static ShopUI Instance;

    [Header("Panels")]
    [SerializeField] private GameObject shopPanel;
    [SerializeField] private GameObject upgradeShopPanel;

    private void Awake()
    {
        
        // A duplicate destroys its own GameObject. Unlike SceneTransitionManager, this object is
        // not kept across scene loads.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        CloseAll();

    }
    public void OpenShop()
    {
        CloseAll();
        if (shopPanel != null)
        {
            shopPanel.SetActive(true);
        }
        else
        {
            Debug.LogError("ShopPanel is not assigned in ShopUIManager.");
        }
    }
    public void OpenUpgradeShop()
    {
        CloseAll();
        if (upgradeShopPanel != null)
        {
            upgradeShopPanel.SetActive(true);
        }
        else
        {
            Debug.LogError("UpgradeShopPanel is not assigned in ShopUIManager.");
        }
    }

    public void OpenBoth()
    {
        if (shopPanel != null)
        {
            shopPanel.SetActive(true);
        }
        else
        {
            Debug.LogError("ShopPanel is not assigned in ShopUIManager.");
        }

        if (upgradeShopPanel != null)
        {
            upgradeShopPanel.SetActive(true);
        }
        else
        {
            Debug.LogError("UpgradeShopPanel is not assigned in ShopUIManager.");
        }
    }
    /// <summary>
    /// The null checks let Awake and the open methods call this even when a panel is unassigned,
    /// and the callers report the error themselves.
    /// </summary>
    public void CloseAll()
    {
        if (shopPanel != null)
        {
            shopPanel.SetActive(false);
        }

        if (upgradeShopPanel != null)
        {
            upgradeShopPanel.SetActive(false);
        }
    }
}
