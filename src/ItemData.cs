using UnityEngine;
/// <summary>
/// itemType, not the concrete class, decides which slot pair Inventory.AddItem tries.
/// </summary>
public enum ItemType {
    rangedWeapon,
    Utility
}
[System.Serializable]
public abstract class ItemData : ScriptableObject {
    public string itemID;
    public string itemName;
    public Sprite icon;
    public ItemType itemType;
}
