/*
 * Base asset shared by all items; Inventory.AddItem picks the slot kind from itemType, not from
 * the subclass.
 */
using UnityEngine;
[System.Serializable]
public abstract class ItemData : ScriptableObject {
    public string itemID;
    public string itemName;
    public Sprite icon;
    public ItemType itemType;
}
