/*
 * Pairs one weapon rarity with a sprite array; marked serializable so Unity can store it in
 * serialized fields.
 */
using UnityEngine;

[System.Serializable]
public struct RaritySpritePool
{
    public WeaponRarity rarity;
    public Sprite[] sprites;
}
