using UnityEngine;

/// <summary>
/// Hand IK targets for the held weapon.
/// </summary>
public class IKControl : MonoBehaviour
{
    public bool ikActive;
    public Transform leftHandObj;
    public Transform rightHandObj;
}
