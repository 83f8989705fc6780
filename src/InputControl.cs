/*
 * On Awake, gathers the player's animation, weapon and health scripts from the same object and
 * registers itself with GameController. Other code then calls it to switch shoulder, toggle zoom,
 * add stamina or pause controls.
 */
using Belderix;
using Belderix.Controller;
using UnityEngine;

/// <summary>
/// Player input hub: holds the player's scripts and handles shoulder, zoom, stamina and pausing.
/// </summary>
public class InputControl : MonoBehaviour
{
    [HideInInspector] public AnimStates AS_Script;
    [HideInInspector] public WeaponControl Weap_Script;
    [HideInInspector] public Health Health_Script;

    [SerializeField] private float stamina;
    [SerializeField] private float maxStamina = 100f;

    private void Awake()
    {
        AS_Script = GetComponent<AnimStates>();
        Weap_Script = GetComponent<WeaponControl>();
        Health_Script = GetComponent<Health>();
        GameController.Instance.inputControl = this;
    }

    public void ControlsPaused()
    {
        Weap_Script.enabled = false;
        enabled = false;
    }

    public void SwitchShoulder(CameraRig.Shoulder shoulder)
    {
        // The animation flag and the camera's shoulder are set together, so the weapon pose
        // matches the view side.
        AS_Script.RHS = shoulder == CameraRig.Shoulder.Right;
        GameController.Instance.mainCamera.GetComponent<CameraRig>().shoulder = shoulder;
    }

    public void Zoom()
    {
        AS_Script.Zooming = !AS_Script.Zooming;
    }

    public void StaminaAdd(float value)
    {
        // Stamina is capped at maxStamina, so 95 plus 10 gives 100.
        stamina = Mathf.Min(stamina + value, maxStamina);
    }
}
