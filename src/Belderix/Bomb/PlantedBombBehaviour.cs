using UnityEngine;

namespace Belderix.Bomb
{
    /// <summary>
    /// An enemy bomb that the player can defuse.
    /// </summary>
    public class PlantedBombBehaviour : MonoBehaviour
    {
        public bool isDefuse;
    }
}
