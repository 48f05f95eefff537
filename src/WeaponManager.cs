/*
 * Component holding a private WeaponGenerator field, with an empty Start method.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    private WeaponGenerator generator = new WeaponGenerator();

    void Start()
    {
    }
}
