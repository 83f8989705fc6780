using Belderix.Inventory;
using UnityEngine;

namespace Belderix
{
    /// <summary>
    /// Main menu root: holds the shared GameBox dialog and offers the mission reward on start.
    /// </summary>
    public class MainMenuController : MonoBehaviour
    {
        public static MainMenuController Instance;

        public GameBox.GameBox gameBox;
        [SerializeField] private MissionClaimInventory claimInventory;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            claimInventory.CheckClaimInventory();
        }
    }
}
