/*
 * World pickup that shows its item's icon. When a Player-tagged collider that carries an Inventory
 * enters, it hands the item to AddItem and destroys itself only if the item was accepted.
 */
using UnityEngine;

public class ItemPickkup : MonoBehaviour
{
    [SerializeField] private ItemData item;

    private SpriteRenderer sprite;

    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    // happens before update on first frame
    void Start()
    {
        if (item != null && sprite != null)
        {
            sprite.sprite = item.icon;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // The Inventory must be on the collider's own GameObject.
            Inventory inventory = collision.GetComponent<Inventory>();
            if (inventory != null)
            {
                if (inventory.AddItem(item))
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
