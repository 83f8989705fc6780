using UnityEngine;

namespace Belderix.Missions
{
    /// <summary>
    /// Rescue vehicle: reaching it completes the mission.
    /// </summary>
    public class MissionRescueVehicle : MonoBehaviour
    {
        public void MissionComplete()
        {
            GameController.Instance.OnMissionCompleted();
        }
    }
}
