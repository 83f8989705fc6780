/*
 * Drives the player's current weapon every frame: Update runs fire detection unless BlockedAim is
 * set, then places the weapon model and the IK hand targets for the current pose, then writes the
 * recoil offset into the aim and blind-fire anchors. SwitchWeapon picks the active entry of
 * weaponList; Awake calls it, InventoryAction calls it, and it is also exposed as a Photon RPC. A
 * shot takes one of two paths: firing, used when no PhotonView is attached, spawns local effects
 * and damages hits directly, while firingPhoton runs only on the owning client and spawns its
 * effects over the network. Per-weapon state such as ammo, fire cooldown and recoil lives on
 * CurrentWeapon.weaponInfo, and a grenade throw sets IsThrow for one second, which GunPositioning
 * reads.
 */
using Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Belderix;
using Belderix.Enum;
using Belderix.Inventory;

/// <summary>
/// weapon control
/// </summary>

public class WeaponControl : Photon.MonoBehaviour
{

    /// <summary>
    /// Index of the active entry in weaponList. SwitchWeapon replaces any value at or past the
    /// list's end with 0.
    /// </summary>
    [Range(0, 10)]
    public int WeaponIndex;
    /// <summary>
    /// Must be set before the first Update, because GunPositioning and FireDetect read it without a
    /// null check; Awake sets it through SwitchWeapon.
    /// </summary>
    public WeaponDetail CurrentWeapon;
    [SerializeField]
    private List<WeaponDetail> weaponList;
    public GameObject[] FistDamage;
    public Transform WeaponParent;

    /// <summary>
    /// When true, Update skips fire detection, and an aimed weapon eases toward BlockedPos or
    /// BlockedPosLHS instead of its aim anchors.
    /// </summary>
    public bool BlockedAim;

    [Header("Block Pose")]
    public Transform BlockedPos;
    public Transform BlockedPosLHS;

    [Header("FiringSetting")]
    public LayerMask hitLayer;
    public GameObject hitEffect;
    public float hitEffectDestroyTime = 1f;
    public string hitEffectTag = "HitBox";
    /// <summary>
    /// Reassigned from weaponInfo.Damage before each hit is applied, so it carries nothing from one
    /// shot to the next.
    /// </summary>
    private float damage;

    // effects
    public GameObject missEffect;
    /// <summary>
    /// firing uses this as the lifetime for non-RPG muzzle flashes, hit particles and every surface
    /// and miss effect.
    /// </summary>
    public float missEffectDestroyTime = 1f;
    public float timeToDestroyAfterHitting = 0.5f;

    /// <summary>
    /// Impact prefabs chosen by SurfaceType.TypeOfSurface, with Surface.Default mapped to
    /// MetalEffect. firingPhoton spawns them by prefab name through PhotonNetwork.Instantiate.
    /// </summary>
    public GameObject BrickEffect;
    public GameObject MetalEffect;
    public GameObject woodEffect;
    public GameObject waterEffect;
    public GameObject glassEffect;
    public GameObject dirtEffect;

    IKControl IK_Script;
    AnimStates AS_Script;
    InputControl Input_Script;
    Animator anim;
    CamReposition cameraPosition;

    [SerializeField]
    ThrowGrenade throwGrenade;
    /// <summary>
    /// True for the second a grenade throw runs. During that time GunPositioning turns IK off, and
    /// OnGrenadeButton ignores further presses.
    /// </summary>
    internal bool IsThrow = false;

    /// <summary>
    /// Components are cached before the starting weapon is selected, because SwitchWeapon uses
    /// anim, and when CurrentWeapon is already assigned it also uses AS_Script and Input_Script.
    /// </summary>
    void Awake()
    {
        AS_Script = GetComponent<AnimStates>();
        IK_Script = GetComponent<IKControl>();
        Input_Script = GetComponent<InputControl>();
        anim = GetComponent<Animator>();
        // Taken from the scene rather than from this GameObject, so it can be null; SwitchWeapon
        // checks for that.
        cameraPosition = FindObjectOfType<CamReposition>();


        // weaponList needs at least one entry, or the index lookup in SwitchWeapon fails.
        SwitchWeapon(WeaponIndex);
    }

    void Update()
    {
        if (!BlockedAim)
        {
            FireDetect();
        }
        GunPositioning();
        GunRecoil();
    }

    /// <summary>
    /// Picks one pose per frame. Throwing, or either BZWep or ParkourState above 0.1, parks the
    /// weapon in the reload hand with IK off. Otherwise IK is on and the aim, hip or cover
    /// placement applies. When Firing is true and the player is not aiming, no placement branch
    /// runs, so the weapon keeps last frame's transform.
    /// </summary>
    void GunPositioning()
    {
        if (IsThrow || anim.GetFloat ("BZWep") > 0.1 || anim.GetFloat("ParkourState") > 0.1)
        {
            IK_Script.ikActive = false;
            CurrentWeapon.MyTransform.position = CurrentWeapon.ReloadHandTransform.position;
            CurrentWeapon.MyTransform.rotation = CurrentWeapon.ReloadHandTransform.rotation;

            if (AS_Script.Zooming)
                Input_Script.Zoom();
        }
        else
        {
            IK_Script.ikActive = true;

            // The aim side chooses the hand targets and anchors: RHS uses the _R hand objects and
            // right-hand anchors, otherwise the _L ones. Pistols snap to the aim anchor. Other
            // weapons and the blocked pose are eased with Lerp factors of deltaTime*14 for
            // position and *10 for rotation, so at 60 fps each frame closes about 23% and 17% of
            // the remaining gap.
            if (AS_Script.Aiming)
            {
                if (AS_Script.RHS)
                {
                    if (BlockedAim)
                    {
                        IK_Script.leftHandObj = CurrentWeapon.weaponInfo.LeftHand_R;
                        IK_Script.rightHandObj = CurrentWeapon.weaponInfo.RightHand_R;
                        CurrentWeapon.MyTransform.position = Vector3.Lerp(CurrentWeapon.MyTransform.position, BlockedPos.position, Time.deltaTime * 14);
                        CurrentWeapon.MyTransform.rotation = Quaternion.Lerp(CurrentWeapon.MyTransform.rotation, BlockedPos.rotation, Time.deltaTime * 10);
                    }
                    else
                    {
                        IK_Script.leftHandObj = CurrentWeapon.weaponInfo.LeftHand_R;
                        IK_Script.rightHandObj = CurrentWeapon.weaponInfo.RightHand_R;
                        if (CurrentWeapon.IsPistol)
                        {
                            CurrentWeapon.MyTransform.position = CurrentWeapon.PlaceAimRHSTransform.position;
                            CurrentWeapon.MyTransform.rotation = CurrentWeapon.PlaceAimRHSTransform.rotation;
                        }
                        else
                        {
                            CurrentWeapon.MyTransform.position = Vector3.Lerp(CurrentWeapon.MyTransform.position, CurrentWeapon.PlaceAimRHSTransform.position, Time.deltaTime * 14);
                            CurrentWeapon.MyTransform.rotation = Quaternion.Lerp(CurrentWeapon.MyTransform.rotation, CurrentWeapon.PlaceAimRHSTransform.rotation, Time.deltaTime * 10);
                        }
                    }
                }
                else
                {
                    if (BlockedAim)
                    {
                        IK_Script.leftHandObj = CurrentWeapon.weaponInfo.LeftHand_L;
                        IK_Script.rightHandObj = CurrentWeapon.weaponInfo.RightHand_L;

                        CurrentWeapon.MyTransform.position = Vector3.Lerp(CurrentWeapon.MyTransform.position, BlockedPosLHS.position, Time.deltaTime * 14);
                        CurrentWeapon.MyTransform.rotation = Quaternion.Lerp(CurrentWeapon.MyTransform.rotation, BlockedPosLHS.rotation, Time.deltaTime * 10);
                    }
                    else
                    {
                        IK_Script.leftHandObj = CurrentWeapon.weaponInfo.LeftHand_L;
                        IK_Script.rightHandObj = CurrentWeapon.weaponInfo.RightHand_L;
                        if (CurrentWeapon.IsPistol)
                        {
                            CurrentWeapon.MyTransform.position = CurrentWeapon.PlaceAimLHSTransform.position;
                            CurrentWeapon.MyTransform.rotation = CurrentWeapon.PlaceAimLHSTransform.rotation;
                        }
                        else
                        {
                            CurrentWeapon.MyTransform.position = Vector3.Lerp(CurrentWeapon.MyTransform.position, CurrentWeapon.PlaceAimLHSTransform.position, Time.deltaTime * 14);
                            CurrentWeapon.MyTransform.rotation = Quaternion.Lerp(CurrentWeapon.MyTransform.rotation, CurrentWeapon.PlaceAimLHSTransform.rotation, Time.deltaTime * 10);
                        }
                    }
                }
                // Returning here stops the hip and cover placements below from overriding the aim
                // pose in the same frame.
                return;
            }

            if ((!AS_Script.InCover && !AS_Script.Firing))
            {
                IK_Script.rightHandObj = CurrentWeapon.weaponInfo.RightHand_R;
                // A pistol is held one-handed at the hip, so its left-hand IK target is cleared.
                IK_Script.leftHandObj = CurrentWeapon.IsPistol == true ? null : CurrentWeapon.weaponInfo.LeftHand_R;

                CurrentWeapon.MyTransform.position = CurrentWeapon.PlaceHipTransform.position;
                CurrentWeapon.MyTransform.rotation = CurrentWeapon.PlaceHipTransform.rotation;
            }

            if ((AS_Script.InCover && !AS_Script.Firing))
            {
                IK_Script.rightHandObj = CurrentWeapon.weaponInfo.RightHand_R;
                IK_Script.leftHandObj = CurrentWeapon.weaponInfo.LeftHand_R;
                // In cover only pistols use PlaceCoverTransform; other weapons ease toward the hip
                // anchor instead, with a position factor of deltaTime*15.
                CurrentWeapon.MyTransform.position = Vector3.Lerp(CurrentWeapon.MyTransform.position, CurrentWeapon.IsPistol == true ? CurrentWeapon.PlaceCoverTransform.position : CurrentWeapon.PlaceHipTransform.position, Time.deltaTime * 15);
                CurrentWeapon.MyTransform.rotation = Quaternion.Lerp(CurrentWeapon.MyTransform.rotation, CurrentWeapon.IsPistol == true ? CurrentWeapon.PlaceCoverTransform.rotation : CurrentWeapon.PlaceHipTransform.rotation, Time.deltaTime * 10);
            }
        }
    }

    /// <summary>
    /// Hides the previous weapon and leaves zoom, then activates the new weapon. It then sets the
    /// animator's RIFLE flag and copies the weapon's aim offset, zoom offset and zoom field of view
    /// to the camera, if a camera was found.
    /// </summary>
    [PunRPC]
    public void SwitchWeapon(int tempIndex)
    {
        if (CurrentWeapon != null)
        {
            CurrentWeapon.gameObject.SetActive(false);

            if (AS_Script.Zooming)
                Input_Script.Zoom();
        }

        // With four weapons, an index of 4 or 7 falls back to weapon 0, while 2 selects weapon 2.
        WeaponIndex = tempIndex >= weaponList.Count ? 0 : tempIndex;
        CurrentWeapon = weaponList[WeaponIndex];

        CurrentWeapon.gameObject.SetActive(true);

        // The trigger fires on every call, including the first selection made in Awake.
        anim.SetTrigger("SwitchWeapon");
        anim.SetBool("RIFLE", CurrentWeapon.IsPistol == false ? true : false);

        if (cameraPosition != null)
        {
            cameraPosition.aimPostion = CurrentWeapon.AimOffset;
            cameraPosition.zoomPostion = CurrentWeapon.ZoomOffset;
            // This expects the CamReposition object to carry a CameraRig as well.
            cameraPosition.GetComponent<CameraRig>().cameraSettings.zoomFieldOfView = CurrentWeapon.ZoomFOV;
        }
    }

    /// <summary>
    /// Enables every FistDamage object together; FistOff disables the same set.
    /// </summary>
    public void FistOn()
    {
        foreach (var item in FistDamage)
        {
            item.SetActive(true);
        }
    }

    public void FistOff()
    {
        foreach (var item in FistDamage)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// A shot is attempted when the animator float FireFree is above 0.5, or above 0.1 while
    /// zoomed, and Time.time has passed nextFire. With ammo, the shot is fired, recoil is pushed
    /// back by recoilAmount, BulletSpray runs, gunShot plays and one round is used. An empty weapon
    /// plays EmptyShot on the same cooldown. When the trigger is not held, the spray rotations are
    /// zeroed and the reload hint is refreshed.
    /// </summary>
    void FireDetect()
    {
        // fire detect
        if (anim.GetFloat("FireFree") > 0.5f || (AS_Script.Zooming && anim.GetFloat("FireFree") > 0.1f))
        {
            if (Time.time > CurrentWeapon.weaponInfo.nextFire)
            {
                if (CurrentWeapon.weaponInfo.AmmoLeft > 0)
                {
                    // Only the presence of a PhotonView decides the path here. firingPhoton checks
                    // ownership itself, and the recoil, spray, sound and ammo steps run either
                    // way.
                    if (!GetComponent<PhotonView>())
                    {
                        firing();
                        CurrentWeapon.weaponInfo.currentRecoilZPos -= CurrentWeapon.weaponInfo.recoilAmount;
                        CurrentWeapon.weaponInfo.BulletSpray();
                    }
                    else
                    {
                        firingPhoton();
                        CurrentWeapon.weaponInfo.currentRecoilZPos -= CurrentWeapon.weaponInfo.recoilAmount;
                        CurrentWeapon.weaponInfo.BulletSpray();
                    }
                }
                else
                {
                    // With no ammo, recoil is smoothed toward zero here and again at the end of
                    // the method, so it recovers in two steps this frame.
                    CurrentWeapon.weaponInfo.currentRecoilZPos = Mathf.SmoothDamp(CurrentWeapon.weaponInfo.currentRecoilZPos, 0, ref CurrentWeapon.weaponInfo.currentRecoilZPosV, CurrentWeapon.weaponInfo.recoilRecoverTime);
                }

                if (CurrentWeapon.weaponInfo.AmmoLeft > 0)
                {
                    // Example: fireRate 0.1 at Time.time 5.0 sets nextFire to 5.1. Holding fire
                    // then gives about ten shots a second until AmmoLeft reaches 0.
                    CurrentWeapon.weaponInfo.nextFire = Time.time + CurrentWeapon.weaponInfo.fireRate;
                    AudioSource.PlayClipAtPoint(CurrentWeapon.weaponInfo.gunShot, transform.position);
                    CurrentWeapon.weaponInfo.AmmoLeft--;
                }
                else
                {
                    CurrentWeapon.weaponInfo.nextFire = Time.time + CurrentWeapon.weaponInfo.fireRate;
                    AudioSource.PlayClipAtPoint(CurrentWeapon.weaponInfo.EmptyShot, transform.position);
                }
            }
        }
        else
        {
            CurrentWeapon.weaponInfo.XRotation = 0f;
            CurrentWeapon.weaponInfo.YRotation = 0f;

            // Runs on every frame the trigger is not held, and needs GameController.Instance and
            // its gameplayUI to exist.
            GameController.Instance.gameplayUI.ShowReloadHint(CurrentWeapon.weaponInfo.IsReloadHints);
        }
        // Recoil recovers every frame: SmoothDamp pulls currentRecoilZPos toward 0 over about
        // recoilRecoverTime, and keeps its velocity in currentRecoilZPosV between calls.
        CurrentWeapon.weaponInfo.currentRecoilZPos = Mathf.SmoothDamp(CurrentWeapon.weaponInfo.currentRecoilZPos, 0, ref CurrentWeapon.weaponInfo.currentRecoilZPosV, CurrentWeapon.weaponInfo.recoilRecoverTime);
    }

    /// <summary>
    /// Writes the recoil as a local X offset on the four aim and blind-fire anchors, and forces Y
    /// and Z to 0. Example: a recoilAmount of 0.05 sets currentRecoilZPos to -0.05, so the negated
    /// anchors move to just under +0.05 on X once the same frame's SmoothDamp has run.
    /// GunPositioning reads these anchors before this method runs, so the weapon follows them one
    /// frame later.
    /// </summary>
    void GunRecoil()
    {
        if (CurrentWeapon!=null)
        {
            CurrentWeapon.PlaceAimLHSTransform.transform.localPosition = new Vector3(-CurrentWeapon.weaponInfo.currentRecoilZPos, 0, 0);
            CurrentWeapon.PlaceAimRHSTransform.transform.localPosition = new Vector3(-CurrentWeapon.weaponInfo.currentRecoilZPos, 0, 0);
            CurrentWeapon.PlaceBlindFireLHSTransform.transform.localPosition = new Vector3(-CurrentWeapon.weaponInfo.currentRecoilZPos, 0, 0);
            CurrentWeapon.PlaceBlindFireTransform.transform.localPosition = new Vector3(-CurrentWeapon.weaponInfo.currentRecoilZPos, 0, 0);
        }
    }

    /// <summary>
    /// Local shot. A scoped weapon that is zoomed passes the shot to ZoomFire and still raycasts.
    /// An RPG spawns its muzzle object for 10 seconds, calls NormalObjects(false) and returns
    /// before any raycast. Other weapons spawn a short-lived muzzle flash.
    /// </summary>
    void firing()
    {
        if(CurrentWeapon.HasUIScope && AS_Script.Zooming)
        {
            cameraPosition.ZoomFire();
            print("Fire Bullet");
        }
        else
        {
            if(CurrentWeapon.ivType == InventoryType.RPG)
            {
                GameObject MuzzleFlashRPG = Instantiate(CurrentWeapon.MuzzleFlash, CurrentWeapon.weaponInfo.bulletspawn.position, CurrentWeapon.weaponInfo.bulletspawn.rotation);
                CurrentWeapon.weaponInfo.NormalObjects(false);
                Destroy(MuzzleFlashRPG, 10f);
                return;
            }
            else {
                GameObject MuzzleFlash = Instantiate(CurrentWeapon.MuzzleFlash, CurrentWeapon.weaponInfo.bulletspawn.position, CurrentWeapon.weaponInfo.bulletspawn.rotation);
                Destroy(MuzzleFlash, missEffectDestroyTime);
            }
        }

        

        // The ray starts at bulletspawn along its forward axis, with no distance limit and the
        // default layer mask.
        Ray ray = new Ray(CurrentWeapon.weaponInfo.bulletspawn.position, CurrentWeapon.weaponInfo.bulletspawn.forward);
        RaycastHit hit;

        // A collider with Hitmark takes character damage. Otherwise ObjectHealth, StaticEnemy and
        // SurfaceType are checked in that order, only the first match acts, and anything else gets
        // missEffect.
        if (Physics.Raycast(ray, out hit))
        {
            print(" hit.collider.name " + hit.collider.name);
            // check if bullet hit enemy
            if (hit.collider.gameObject.GetComponent<Hitmark>())
            {
                // A hitbox on the shooter's own body is skipped entirely, hit effect included.
                if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject != gameObject)        // do not Damage self
                {
                    GameObject hitParticle = Instantiate(hitEffect, hit.point, transform.rotation);

                    Destroy(hitParticle, missEffectDestroyTime);

                    if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.alive == true)
                    {
                        damage = CurrentWeapon.weaponInfo.Damage;

                        if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>())
                        {
                            // The damage sent is weaponInfo.Damage plus the hitbox's
                            // DamageMultiplier, so Damage 20 with DamageMultiplier 5 sends 25.
                            // With a PhotonView it goes out as an AllBuffered RPC, which players
                            // who join later also receive; without one, Takedamage is called
                            // directly.
                            hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>().RPC("Takedamage", PhotonTargets.AllBuffered, damage + hit.collider.gameObject.GetComponent<Hitmark>().DamageMultiplier);
                        }
                        else
                        {
                            hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.Takedamage(damage + hit.collider.gameObject.GetComponent<Hitmark>().DamageMultiplier);
                        }
                        // A health of 1 or less counts as a kill, and the only result is a log
                        // line.
                        if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.health <= 1)
                        {
                            print("Enemy Kill");
                        }
                    }
                }
            }
            else if (hit.collider)
            {
                if (hit.collider.GetComponent<ObjectHealth>())
                {
                    damage = CurrentWeapon.weaponInfo.Damage;
                    hit.collider.GetComponent<ObjectHealth>().TakeDamage(new Damage()
                    {
                        value = damage,
                        weapon = CurrentWeapon.ivType
                    });
                }
                else if (hit.collider.GetComponent<StaticEnemy>())
                {
                    damage = CurrentWeapon.weaponInfo.Damage;
                    hit.collider.GetComponent<StaticEnemy>().TakeDamage(damage, CurrentWeapon.ivType);
                }
                else if (hit.collider.GetComponent<SurfaceType>())
                {
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.brick)
                    {
                        // Impact prefabs are placed 0.01 along the surface normal and face
                        // outward, so they sit just off the surface. Each branch tests the same
                        // TypeOfSurface, so at most one effect spawns.
                        GameObject bullethole = Instantiate(BrickEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
                        Destroy(bullethole, missEffectDestroyTime);
                    }
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.Default)
                    {
                        GameObject bullethole = Instantiate(MetalEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
                        Destroy(bullethole, missEffectDestroyTime);
                    }
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.wood)
                    {
                        GameObject wood = Instantiate(woodEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
                        Destroy(wood, missEffectDestroyTime);
                    }
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.water)
                    {
                        GameObject water = Instantiate(waterEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
                        Destroy(water, missEffectDestroyTime);
                    }
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.glass)
                    {
                        GameObject glass = Instantiate(glassEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
                        Destroy(glass, missEffectDestroyTime);
                    }
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.dirt)
                    {
                        GameObject dirt = Instantiate(dirtEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
                        Destroy(dirt, missEffectDestroyTime);
                    }
                }
                else
                {
                    GameObject bullethole = Instantiate(missEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
                    Destroy(bullethole, missEffectDestroyTime);
                }
            }
        }
    }

    /// <summary>
    /// Networked shot, run only by the owner of this PhotonView. The muzzle, hit and impact effects
    /// are spawned with PhotonNetwork.Instantiate by prefab name, so each prefab must be loadable
    /// from a Resources folder by that name, and none is destroyed here. Unlike firing, there is no
    /// scope or RPG branch.
    /// </summary>
    void firingPhoton()
    {
        if (GetComponent<PhotonView>().isMine)
        {
            PhotonNetwork.Instantiate(CurrentWeapon.MuzzleFlash.name, CurrentWeapon.weaponInfo.bulletspawn.position, CurrentWeapon.weaponInfo.bulletspawn.rotation, 0);

            Ray ray = new Ray(CurrentWeapon.weaponInfo.bulletspawn.position, CurrentWeapon.weaponInfo.bulletspawn.forward);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                // The RPC goes to the PhotonView on the collider's own GameObject and carries the
                // plain weapon damage. The Hitmark check below runs whether or not this one
                // matched.
                if (hit.collider.GetComponent<CarHealth>())
                {
                    damage = CurrentWeapon.weaponInfo.Damage;

                    hit.collider.GetComponent<PhotonView>().RPC("Takedamage", PhotonTargets.AllBuffered, damage);
                }

                // check if bullet hit enemy
                if (hit.collider.gameObject.GetComponent<Hitmark>())
                {
                    if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject != gameObject)        // do not Damage self
                    {
                        PhotonNetwork.Instantiate(hitEffect.name, hit.point, transform.rotation, 0);

                        if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.alive == true)
                        {
                            damage = CurrentWeapon.weaponInfo.Damage;

                            if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>())
                            {
                                hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>().RPC("Takedamage", PhotonTargets.AllBuffered, damage + hit.collider.gameObject.GetComponent<Hitmark>().DamageMultiplier);
                            }
                            else
                            {
                                hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.Takedamage(damage);
                            }
                        }
                    }
                }
                else
                {
                    // show explosion for nonhit objects
                    if (hit.collider.gameObject.GetComponent<Rigidbody>())
                    {
                        // A Rigidbody is pushed along the normalized direction from this character
                        // to the hit object's transform, scaled by 500, using the default force
                        // mode.
                        Vector3 dir = (hit.transform.position - transform.position);
                        dir = dir.normalized;
                        hit.rigidbody.AddForce(dir * 500);
                    }
                    if (!hit.collider.GetComponent<SurfaceType>())
                    {
                        PhotonNetwork.Instantiate(missEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
                    }
                    else
                    {
                        if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.brick)
                        {
                            PhotonNetwork.Instantiate(BrickEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
                        }
                        if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.Default)
                        {
                            PhotonNetwork.Instantiate(MetalEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
                        }
                        if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.wood)
                        {
                            PhotonNetwork.Instantiate(woodEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
                        }
                        if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.water)
                        {
                            PhotonNetwork.Instantiate(waterEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
                        }
                        if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.glass)
                        {
                            PhotonNetwork.Instantiate(glassEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
                        }
                        if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.dirt)
                        {
                            PhotonNetwork.Instantiate(dirtEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies an inventory pickup. It first switches to the given weapon if it is not the current
    /// one, so the ammo always goes to that weapon's weaponInfo.
    /// </summary>
    public void InventoryAction(int _WeaponIndex,int ammo)
    {
        print("weapon index :" + _WeaponIndex + "/ ammo :" + ammo);

        if (!_WeaponIndex.Equals(WeaponIndex))
        {
            SwitchWeapon(_WeaponIndex);
        }
        if (CurrentWeapon.weaponInfo)
        {
            // A pickup that would exceed Totalammo adds one magazine and changes AmmoLeft by ammo
            // minus Totalammo. Otherwise ammo is added to AmmoLeft.
            CurrentWeapon.weaponInfo.megazine += CurrentWeapon.weaponInfo.AmmoLeft + ammo > CurrentWeapon.weaponInfo.Totalammo ? 1:0;
            // Example: Totalammo 30, AmmoLeft 20 and a pickup of 15 give 35, which exceeds 30, so
            // megazine rises by 1 and AmmoLeft becomes 20 + (15 - 30) = 5. A pickup of 5 gives 25,
            // and AmmoLeft becomes 25.
            CurrentWeapon.weaponInfo.AmmoLeft += CurrentWeapon.weaponInfo.AmmoLeft + ammo > CurrentWeapon.weaponInfo.Totalammo ? ammo - CurrentWeapon.weaponInfo.Totalammo : ammo;
        }
    }

    //--------------------
    // Grenade UI Logic
    //--------------------
    public void OnGrenadeButton()
    {
        // A throw starts only when a grenade is available, no throw is running and IK is active.
        // GunPositioning turns IK off during throws and during the parkour and BZWep states. Only
        // a missing grenade opens the grenade instant-purchase prompt; the other blocked cases
        // return without any feedback.
        if (!throwGrenade.IsAvailable || IsThrow || !IK_Script.ikActive)
        {
            if (!throwGrenade.IsAvailable)
            {
                InstantPurchase.Instance.Show(InventoryType.Grenade, 0f, true);
            }
            return;
        }
        StopCoroutine(_OnGrenadeAction());
        StartCoroutine(_OnGrenadeAction());
    }

    /// <summary>
    /// Fires the ThrowGrenade animator trigger and holds IsThrow true for one second. During that
    /// second the weapon stays at the reload hand and grenade presses are ignored.
    /// </summary>
    IEnumerator _OnGrenadeAction()
    {
        IsThrow = true;
        anim.SetTrigger("ThrowGrenade");
        yield return new WaitForSeconds(1f);
        IsThrow = false;
        StopCoroutine(_OnGrenadeAction());
    }

    /// <summary>
    /// Passes the event string unchanged to throwGrenade.AnimationEvents.
    /// </summary>
    void GrenadeAnimationEvent(string value)
    {
        throwGrenade.AnimationEvents(value);
    }
}
