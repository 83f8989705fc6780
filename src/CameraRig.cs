using UnityEngine;

/// <summary>
/// Third-person camera rig: which shoulder it looks over and its zoom settings.
/// </summary>
public class CameraRig : MonoBehaviour
{
    public enum Shoulder { Left, Right }

    /// <summary>
    /// Lens settings of the rig.
    /// </summary>
    [System.Serializable]
    public class CameraSettings
    {
        public float zoomFieldOfView;
    }

    public Shoulder shoulder;
    public CameraSettings cameraSettings;
}
