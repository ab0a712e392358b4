/*
 * A component that only holds a weapon's name, set on each placeholder weapon.
 */
using UnityEngine;

public class WeaponBasic : MonoBehaviour
{
    public string weaponName;
}
