/*
 * Fills the pop-up's title, name, detail, icon and button labels from an ItemDetail, and sends an
 * analytics event with the title and name when AdsManager exists. Its two button methods forward
 * clicks to InstantPurchase.Instance, which decides what each does from the offer type it set when
 * opening the dialog.
 */
namespace Belderix.Inventory
{
    using UnityEngine;
    using UnityEngine.UI;

    public class InstantPurchaseItem : MonoBehaviour
    {
        [SerializeField] private Text title;
        [SerializeField] private Text name;
        [SerializeField] private Text detail;

        [SerializeField] private Image icon;

        [SerializeField] private Text postiveButtonText;
        [SerializeField] private Text negativeButtonText;


        /// <summary>
        /// Built by InstantPurchase for each offer; each field is copied into the matching UI
        /// element.
        /// </summary>
        public class ItemDetail
        {
            public string title;
            public string name;
            public string detail;
            public Sprite icon;
            public string postiveButtonText;
            public string negativeButtonText;
        }

        public void Show(ItemDetail item)
        {
            title.text = item.title;
            name.text = item.name;
            detail.text = item.detail;
            icon.sprite = item.icon;
            postiveButtonText.text = item.postiveButtonText;
            negativeButtonText.text = item.negativeButtonText;

            if (AdsManager.Instance != null)
            {
                AdsManager.Instance.SetEventWithParam(item.title, item.name, 0);
            }
        }

        public void PositveButtonClick()
        {
            InstantPurchase.Instance.PostiveButtonClick();
        }
        public void NegativeButtonClick()
        {
            InstantPurchase.Instance.NegativeButtonClick();
        }
    }
}
