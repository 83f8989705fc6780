using UnityEngine;

namespace Belderix.Bomb
{
    /// <summary>
    /// Marks a place where the player can plant a bomb.
    /// </summary>
    public class BombPlantingPoint : MonoBehaviour
    {
    }
}
