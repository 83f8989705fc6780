using UnityEngine;

namespace Belderix.Mission
{
    /// <summary>
    /// A key in the world: offers the HUD's generic button with the key icon while in range.
    /// </summary>
    public class KeySystem : MonoBehaviour
    {
        [SerializeField] private Sprite keyIcon;

        public void ShowButton(bool isShow)
        {
            GameController.Instance.gameplayUI.ShowButton(keyIcon, isShow);
        }
    }
}
