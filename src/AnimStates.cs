using UnityEngine;

/// <summary>
/// The player's animation state flags read by the weapon poses.
/// </summary>
public class AnimStates : MonoBehaviour
{
    public bool Zooming, Aiming, RHS, InCover, Firing;

    public void Pick()
    {
        GetComponent<Animator>().SetTrigger("Pick");
    }
}
