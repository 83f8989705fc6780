/*
 * Drives the HUD's shared button for bomb actions. Planting only shows the plant icon, while
 * defusing also hooks the HUD click, so the next click marks the offered bomb defused and hides
 * the button.
 */
using UnityEngine;

namespace Belderix.Bomb
{
    /// <summary>
    /// Offers planting and defusing through the HUD's generic button; a click while a bomb is
    /// offered defuses it.
    /// </summary>
    public class BombPlantingController : MonoBehaviour
    {
        public static BombPlantingController Instance;

        [SerializeField] private Sprite plantIcon;
        [SerializeField] private Sprite defuseIcon;
        private PlantedBombBehaviour currentBomb;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDisable()
        {
            // Drops the click hook so a disabled controller no longer defuses.
            GamePlayUI.onClick -= DefuseBomb;
        }

        public void ShowBomb(BombPlantingPoint point, bool isShow)
        {
            GameController.Instance.gameplayUI.ShowButton(plantIcon, isShow);
        }

        public void ShowDefueBomb(PlantedBombBehaviour bomb, bool isShow)
        {
            currentBomb = bomb;
            // Removing before adding keeps at most one subscription, so repeated show calls never
            // make one click defuse twice. A hide call leaves the hook removed.
            GamePlayUI.onClick -= DefuseBomb;
            if (isShow)
                GamePlayUI.onClick += DefuseBomb;
            GameController.Instance.gameplayUI.ShowButton(defuseIcon, isShow);
        }

        private void DefuseBomb()
        {
            // Unsubscribes first so that each offer defuses only once. currentBomb is the bomb
            // from the last ShowDefueBomb call.
            GamePlayUI.onClick -= DefuseBomb;
            currentBomb.isDefuse = true;
            GameController.Instance.gameplayUI.ShowButton(null, false);
        }
    }
}
