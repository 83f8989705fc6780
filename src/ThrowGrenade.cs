using UnityEngine;

/// <summary>
/// The player's grenades: count, and the throw at the animation's release event.
/// </summary>
public class ThrowGrenade : MonoBehaviour
{
    [SerializeField] private int count;
    [SerializeField] private GameObject grenadePrefab;
    [SerializeField] private Transform hand;
    [SerializeField] private float throwForce = 500f;

    public bool IsAvailable
    {
        get { return count > 0; }
    }

    public void AddItem(float amount)
    {
        count += (int)amount;
    }

    /// <summary>
    /// On "Throw" spawns a grenade at the hand and pushes it forward.
    /// </summary>
    public void AnimationEvents(string value)
    {
        if (value == "Throw")
        {
            GameObject grenade = Instantiate(grenadePrefab, hand.position, hand.rotation);
            grenade.GetComponent<Rigidbody>().AddForce(hand.forward * throwForce);
            count--;
        }
    }
}
