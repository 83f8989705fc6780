using UnityEngine;

/// <summary>
/// A weapon's hand anchors, fire and recoil values, ammo and sounds.
/// </summary>
public class WeaponInfo : MonoBehaviour
{
    public Transform LeftHand_R, RightHand_R, LeftHand_L, RightHand_L, bulletspawn;

    public float nextFire, fireRate, Damage, recoilAmount, recoilRecoverTime;
    public float XRotation, YRotation, currentRecoilZPos, currentRecoilZPosV;

    public int AmmoLeft, Totalammo, megazine;

    public AudioClip gunShot, EmptyShot;

    [SerializeField] private float spray = 1f;
    [SerializeField] private GameObject[] normalObjects;

    /// <summary>
    /// True when the clip is empty and a magazine is left.
    /// </summary>
    public bool IsReloadHints
    {
        get { return AmmoLeft == 0 && megazine > 0; }
    }

    /// <summary>
    /// Spreads the next shot: the spray angles grow by a small random step and turn bulletspawn.
    /// </summary>
    public void BulletSpray()
    {
        XRotation += Random.Range(-spray, spray);
        YRotation += Random.Range(-spray, spray);
        bulletspawn.localRotation = Quaternion.Euler(XRotation, YRotation, 0f);
    }

    /// <summary>
    /// Shows or hides the loaded-round objects, such as the RPG's rocket.
    /// </summary>
    public void NormalObjects(bool isShow)
    {
        foreach (GameObject item in normalObjects)
        {
            item.SetActive(isShow);
        }
    }
}
