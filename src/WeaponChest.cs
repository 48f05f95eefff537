/*
 * Chest the player opens by interacting while inside its trigger. Each opening rolls a random
 * weapon from WeaponGenerator and offers it to the first Inventory found in the scene.
 */
using UnityEngine;

public class WeaponChest : MonoBehaviour, IInteractable
{
    [SerializeField] private WeaponGenerator generator;
    [SerializeField] private SpriteRenderer Chest;
    [SerializeField] private Sprite openedChest;
    private bool playerInRange = false;
    private bool opened = false;

    public void Interact()
    {
        if (!playerInRange || opened)
            return;

        OpenChest();
    }

    private void OpenChest()
    {
        // Set first so a repeated Interact during opening returns early; it is reset below on any
        // failure so the chest can be tried again.
        opened = true;

        if (generator == null)
        {
            generator = FindAnyObjectByType<WeaponGenerator>();
        }

        if (generator == null)
        {
            opened = false;
            return;
        }

        WeaponData generatedWeapon = generator.GenerateRandom();

        Debug.Log("Chest opened!");
        Debug.Log(
            "Got weapon: " + generatedWeapon.itemName +
            " | " + generatedWeapon.rarity +
            " | Damage: " + generatedWeapon.damage +
            " | Speed: " + generatedWeapon.projectileSpeed
        );

        // A refused weapon is discarded, and the next attempt rolls a new one.
        bool added = GiveToPlayer(generatedWeapon);

        if (added)
        {
            // The opened sprite is shown only after the weapon was stored.
            Chest.sprite = openedChest;
        }
        else
        {
            opened = false;
        }
    }

    private bool GiveToPlayer(WeaponData weapon)
    {
        // Takes any Inventory in the scene, not the one on the triggering player.
        Inventory inventory = FindAnyObjectByType<Inventory>();
        if (inventory == null)
        {
            return false;
        }

        return inventory.AddItem(weapon);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (other.TryGetComponent(out PlayerController player))
            {
                Debug.Log("PLAYER FOUND");
                player.SetInteractable(this); 
            }
            // Range is tracked even if the collider has no PlayerController.
            playerInRange = true;
        }
        
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (other.TryGetComponent(out PlayerController player))
            {
                player.ClearInteractable(this);
            }
            playerInRange = false;
        }
    }
}
