/*
 * Opens and closes the in-game menu and switches which of its three panels is visible. ToggleMenu
 * flips the isOpen flag and derives the rest from it: while open, the menu root is shown, the HUD
 * is hidden, player movement is blocked and the music is lowered, and closing reverses each of
 * these. Each toggle resets the view to the inventory tab and refreshes the inventory list.
 * ShowMap and ShowSettings then swap the active panel and the navigation bar sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Steuert das Haupt-Menü, zeigt/versteckt Panels,
/// deaktiviert die Spieler-Bewegung und aktualisiert die Inventar-UI.
/// Öffnet/Schließt das HUD.
/// </summary>

public class MenuScript : MonoBehaviour
{
    [SerializeField] private GameObject menuRoot;
    [SerializeField] private GameObject inventoryPanel;
    [SerializeField] private GameObject mapPanel;
    [SerializeField] private GameObject settingsPanel;
    [SerializeField] private GameObject navigationBarImage;
    [SerializeField] private GameObject HUD;
    [SerializeField] private InventoryUI inventoryUI;

    [Header("Sprites")]
    [SerializeField] private Sprite inventorySprite;
    [SerializeField] private Sprite mapSprite;
    [SerializeField] private Sprite settingsSprite;

    [SerializeField] private PlayerMovement playerMovement;

    /// <summary>
    /// Holds the menu state that every ToggleMenu step reads; it starts closed, so the first call
    /// opens the menu.
    /// </summary>
    private bool isOpen = false;

    /// <summary>
    /// While timeScale is 0 the menu can be closed but not opened, and the early return leaves
    /// every other object untouched.
    /// </summary>
    public void ToggleMenu()
    {
        // Verhindert das Öffnen des Menüs wenn das Spiel pausiert ist
        if (!isOpen && Time.timeScale == 0f)
        {
            return;
        }

        isOpen = !isOpen;

        // Musik runter, wenn das Menü offen ist
        if (isOpen)
        {
           
            AudioManager.Instance?.PlayMenuClick();
            MusicManager.Instance?.LowerVolume();
        }
        else
        {
            
            AudioManager.Instance?.PlayMenuClick();
            MusicManager.Instance?.RestoreVolume();
        }

        // Each missing reference is logged and skipped on its own, so one unassigned field does
        // not stop the remaining steps of the toggle.
        if (menuRoot == null)
        {
            Debug.LogError("Menu Root fehlt im MenuScript!");
        }
        else
        {
            menuRoot.SetActive(isOpen);
        }

        if (playerMovement == null)
        {
            Debug.LogError("Player Movement fehlt im MenuScript!");
        }
        else
        {
            playerMovement.canMove = !isOpen;
        }

        if (HUD == null)
        {
            Debug.LogError("HUD fehlt im MenuScript!");
        }
        else
        {
            HUD.SetActive(!isOpen);
        }
        
        // This runs on both opening and closing, so the menu reopens on the inventory tab and the
        // inventory panel stays active inside the hidden root after closing.
        ShowInventory();

        if (inventoryUI == null)
        {
            Debug.LogError("Inventory UI fehlt im MenuScript!");
            return;
        }

        // The refresh comes last, so the early return for a missing inventoryUI skips only this
        // step.
        inventoryUI.UpdateInventory();
    }

    public void ShowInventory()
    {
        // Menü-Geräusch abspielen
        AudioManager.Instance?.PlayMenuClick();
        // Inventar anzeigen
        if (inventoryPanel == null)
        {
            Debug.LogError("Inventory Panel fehlt!");
        }
        else
        {
            inventoryPanel.SetActive(true);
        }
        // Map verstecken
        if (mapPanel == null)
        {
            Debug.LogError("Map Panel fehlt!");
        }
        else
        {
            mapPanel.SetActive(false);
        }

        // Settings verstecken
        if (settingsPanel == null)
        {
            Debug.LogError("Settings Panel fehlt!");
        }
        else
        {
            settingsPanel.SetActive(false);
        }

        // Navigation Sprite Bild ändern
        if (navigationBarImage == null)
        {
            Debug.LogError("Navigation Bar Image fehlt!");
            return;
        }

        // Unlike the three panel checks, a missing navigation bar returns before this line, and
        // GetComponent expects an Image on that object.
        navigationBarImage.GetComponent<Image>().sprite = inventorySprite;
    }

    /// <summary>
    /// ShowMap and ShowSettings repeat ShowInventory's switch for the other two tabs: one panel is
    /// active, the other two are hidden, and the bar sprite matches the tab.
    /// </summary>
    public void ShowMap()
    {
        AudioManager.Instance?.PlayMenuClick();

        inventoryPanel.SetActive(false);
        mapPanel.SetActive(true);
        settingsPanel.SetActive(false);
        navigationBarImage.GetComponent<Image>().sprite = mapSprite;
    }

    public void ShowSettings()
    {
        AudioManager.Instance?.PlayMenuClick();

        inventoryPanel.SetActive(false);
        mapPanel.SetActive(false);
        settingsPanel.SetActive(true);
        navigationBarImage.GetComponent<Image>().sprite = settingsSprite;
    }
}
