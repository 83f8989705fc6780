/*
 * Shows one upgrade of an inventory item as a title, value text, fill bar and icon, and runs its
 * purchase dialog. A click subscribes to the static GameBox events, hides the store model and
 * opens the dialog; each outcome that ends the dialog goes through EventRegistor(false), which
 * unsubscribes, restores the model and hides the dialog. A successful purchase spends cash,
 * advances the upgrade and redraws the row.
 */
using Belderix.Enum;
using Belderix.Store;
using GameBox;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    public class InventoryUpgrade : MonoBehaviour
    {
        [SerializeField] private CanvasRenderer Item;
        [SerializeField] private Text _TiteText;
        [SerializeField] private Text _ValueText;
        [SerializeField] private Image _Filler;
        [SerializeField] private Image _Icon;
        private Details.Upgrade upgradeItem;
        private InventoryType ivType;
        private StoreItem storeItem;
        private Parameters parameters;

        private void SetDetail()
        {
            if (upgradeItem != null)
            {
                _TiteText.text = upgradeItem.type.ToString();
                _ValueText.text = upgradeItem.Value.ToString();
                // Value is read on a 0 to 100 scale, so 40 gives a fill of 0.4.
                _Filler.fillAmount = upgradeItem.Value / 100f;
                _Icon.sprite = upgradeItem.Icon;
            }
        }

        /// <summary>
        /// Store variant: keeps the type and store item that the purchase path needs.
        /// </summary>
        public void SetItem(Details.Upgrade _item, InventoryType type, StoreItem p_Item)
        {
            upgradeItem = _item;
            storeItem = p_Item;
            ivType = type;
            SetDetail();
        }

        /// <summary>
        /// Display-only variant that leaves ivType and storeItem untouched; MissionClaimInventory
        /// uses this one.
        /// </summary>
        public void SetItem(Details.Upgrade _item)
        {
            upgradeItem = _item;
            SetDetail();
        }

        public void OnItemClick()
        {
            // Subscribes before showing so the dialog's buttons reach this row; since the events
            // are static, the handlers stay attached until EventRegistor(false).
            EventRegistor(true);
            storeItem.itemModel.SetActive(false);
            parameters = new Parameters
            {
                Title = upgradeItem.type.ToString(),
                TopBar = "upgrade item",
                Positive = "purchase",
                Negative = "watch video",
                Icon = upgradeItem.Icon,
                Detail = "upgrade item by click on purchase through cash or watch video to get advance feature "
            };
            MainMenuController.Instance.gameBox.Show(parameters);
        }

        private void GameBox_NegativeClick()
        {
            // The watch-video button only closes the dialog here; no upgrade is granted.
            EventRegistor(false);
        }

        private void GameBox_PositiveClick()
        {
            // With 500 cash and a price of 300 the upgrade is bought; with 200 the dialog is
            // reshown with the shortfall text and the handlers stay attached.
            if (Generic.Instance.Cash >= upgradeItem.getUpgradePrice)
            {
                Generic.Instance.Cash = -upgradeItem.getUpgradePrice;
                // Next receives ivType, which only the three-argument SetItem sets.
                upgradeItem.Next(ivType);
                SetDetail();
                EventRegistor(false);
            }
            else
            {
                parameters.Detail = "You have not enough cash . watch video to upgrade  your cash =" + Generic.Instance.Cash + "  and upgrade price is :" + upgradeItem.getUpgradePrice;
                MainMenuController.Instance.gameBox.Show(parameters);
            }
        }

        private void GameBox_ExitClick()
        {
            EventRegistor(false);
        }

        void EventRegistor(bool value)
        {
            if (value)
            {
                GameBox.GameBox.ExitClick += GameBox_ExitClick;
                GameBox.GameBox.PositiveClick += GameBox_PositiveClick;
                GameBox.GameBox.NegativeClick += GameBox_NegativeClick;
            }
            else
            {
                GameBox.GameBox.ExitClick -= GameBox_ExitClick;
                GameBox.GameBox.PositiveClick -= GameBox_PositiveClick;
                GameBox.GameBox.NegativeClick -= GameBox_NegativeClick;
                // Brings back the model hidden in OnItemClick.
                storeItem.itemModel.SetActive(true);
                MainMenuController.Instance.gameBox.gameObject.SetActive(false);
            }
        }
    }
}
