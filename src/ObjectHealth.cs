using UnityEngine;

/// <summary>
/// A breakable object, destroyed when its health runs out.
/// </summary>
public class ObjectHealth : MonoBehaviour
{
    [SerializeField] private float health = 100f;

    public void TakeDamage(Damage damage)
    {
        health -= damage.value;
        if (health <= 0)
            Destroy(gameObject);
    }
}
