/*
 * Tracks a character's health. Networked hits lower it and UpdateHealth raises it up to maxHealth.
 * Dropping to zero or below marks the character dead, and for the main player it also fails the
 * mission.
 */
using UnityEngine;

namespace Belderix.Controller
{
    /// <summary>
    /// A character's health; the main player's death fails the mission.
    /// </summary>
    public class Health : MonoBehaviour
    {
        public float health = 100f;
        [SerializeField] private float maxHealth = 100f;
        public bool alive = true;

        [PunRPC]
        public void Takedamage(float damage)
        {
            health -= damage;
            if (health <= 0)
            {
                alive = false;
                if (gameObject == GameController.Instance.mainPlayer)
                    GameController.Instance.OnMissionFailed();
            }
        }

        public void UpdateHealth(float value)
        {
            // Healing is capped, so 90 of 100 plus 25 gives 100.
            health = Mathf.Min(health + value, maxHealth);
        }
    }
}
