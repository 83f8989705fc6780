using Belderix.Enum;
using UnityEngine;

/// <summary>
/// A stationary enemy target, dead and hidden when its health runs out.
/// </summary>
public class StaticEnemy : MonoBehaviour
{
    [SerializeField] private float health = 100f;

    public void TakeDamage(float damage, InventoryType weapon)
    {
        health -= damage;
        if (health <= 0)
            gameObject.SetActive(false);
    }
}
