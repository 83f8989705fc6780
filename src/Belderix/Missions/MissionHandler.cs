using UnityEngine;

namespace Belderix.Missions
{
    /// <summary>
    /// One mission's root, inactive until GameController picks and starts it.
    /// </summary>
    public class MissionHandler : MonoBehaviour
    {
        [SerializeField] private Transform startPoint;
        private Transform player;
        private Transform playerCamera;

        public void SetPlayer(Transform _player, Transform _camera)
        {
            player = _player;
            playerCamera = _camera;
            player.position = startPoint.position;
        }

        public void StartGame()
        {
            GameController.Instance.StartGame();
        }
    }
}
