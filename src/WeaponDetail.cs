/*
 * A data-only component with public fields and no methods, so other scripts or the Inspector
 * supply every value; the firing, recoil and ammo values sit in the linked WeaponInfo component.
 */
using Belderix.Enum;
using UnityEngine;

/// <summary>
/// One weapon slot: its model, pose anchors, camera offsets and weapon stats.
/// </summary>
public class WeaponDetail : MonoBehaviour
{
    public Transform MyTransform;
    public Transform ReloadHandTransform;
    public Transform PlaceAimRHSTransform;
    public Transform PlaceAimLHSTransform;
    public Transform PlaceHipTransform;
    public Transform PlaceCoverTransform;
    public Transform PlaceBlindFireTransform;
    public Transform PlaceBlindFireLHSTransform;

    public bool IsPistol;
    public bool HasUIScope;
    public Vector3 AimOffset;
    public Vector3 ZoomOffset;
    public float ZoomFOV;
    public InventoryType ivType;
    public GameObject MuzzleFlash;
    public WeaponInfo weaponInfo;
}
