using UnityEngine;

/// <summary>
/// A vehicle's health, lowered by networked hits.
/// </summary>
public class CarHealth : MonoBehaviour
{
    [SerializeField] private float health = 100f;

    [PunRPC]
    public void Takedamage(float damage)
    {
        health -= damage;
    }
}
