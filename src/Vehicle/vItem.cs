using UnityEngine;
using UnityEngine.UI;

namespace Vehicle
{
    /// <summary>
    /// One owned vehicle in the player's vehicle inventory.
    /// </summary>
    public class vItem : MonoBehaviour
    {
        [SerializeField] private Text nameText;

        public void SetVehicle(Detail detail)
        {
            nameText.text = detail.Name;
        }
    }
}
