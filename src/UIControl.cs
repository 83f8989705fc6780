using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes the current weapon's ammo and magazines into the HUD texts the quick bar binds.
/// </summary>
public class UIControl : MonoBehaviour
{
    public Text Ammo, Magazine;

    private WeaponControl weaponControl;

    private void Awake()
    {
        weaponControl = GetComponent<WeaponControl>();
    }

    private void Update()
    {
        // Unbound until the quick bar holds a weapon, and gone when that entry is evicted.
        if (Ammo)
        {
            Ammo.text = weaponControl.CurrentWeapon.weaponInfo.AmmoLeft.ToString();
            Magazine.text = weaponControl.CurrentWeapon.weaponInfo.megazine.ToString();
        }
    }
}
