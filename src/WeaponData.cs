/*
 * Weapon asset holding a rarity, traits and the projectile settings that PlayerCombat reads when
 * firing.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "WeaponData", menuName = "Scriptable Objects/WeaponData")]
public class WeaponData : ItemData
{
    [Header("UI")]
    public Sprite inventoryIcon;
    public WeaponRarity rarity;
    public WeaponTrait[] traits;
    [Header("Weapon Stats")]
    public GameObject projectilePrefab;
    public float projectileSpeed = 15f;
    public int damage = 1;
}
