using UnityEngine;

/// <summary>
/// Camera offsets of the current weapon for aiming and zooming, and the scoped-shot kick.
/// </summary>
public class CamReposition : MonoBehaviour
{
    public Vector3 aimPostion;
    public Vector3 zoomPostion;

    [SerializeField] private float zoomKick = 0.05f;

    public void ZoomFire()
    {
        transform.position = transform.position - transform.forward * zoomKick;
    }
}
