using UnityEngine;

namespace Belderix.Mission
{
    /// <summary>
    /// Hostage: reaching it frees the hostage and completes the mission.
    /// </summary>
    public class HostageRescue : MonoBehaviour
    {
        public void Rescue()
        {
            GameController.Instance.OnMissionCompleted();
        }
    }
}
