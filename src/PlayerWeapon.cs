/*
 * Each frame shows or hides the Weapon object to match WeaponInHand, which PlayerController1
 * toggles with action mode.
 */
using UnityEngine;

public class PlayerWeapon : MonoBehaviour
{
    public bool WeaponInHand;
    [SerializeField] GameObject Weapon;

    private void Update()
    {
        if (WeaponInHand)
        {
            Weapon.SetActive(true);
        }
        else
        {
            Weapon.SetActive(false);
        }
    }

}
