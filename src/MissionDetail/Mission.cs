using Belderix.Enum;
using UnityEngine;

namespace MissionDetail
{
    /// <summary>
    /// One mission's menu data and rewards; unlocked once its number is reached.
    /// </summary>
    [CreateAssetMenu(menuName = "Mission", fileName = "Mission")]
    public class Mission : ScriptableObject
    {
        public int No;
        public string Title, Detail;
        public int Cash, Xp, Enemy;
        public float Time;
        public InventoryType Gun;

        public bool IsUnLocked
        {
            get { return No <= Generic.Instance.gameData.UnlockedMission; }
        }
    }
}
