/*
 * Fills one discount card from its Details. A buy click asks AdsManager to purchase the discount
 * product, and a successful result for that product marks the item purchased and reports it to
 * DiscountOffer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    /// <summary>
    /// One discount offer card; its buy button purchases the item's discount product.
    /// </summary>
    public class DiscountItem : MonoBehaviour
    {
        public Details myDetail;
        [SerializeField] private Text typeText;
        [SerializeField] private Text priceText;
        [SerializeField] private Image icon;
        [SerializeField] private Button buyButton;

        private void Awake()
        {
            // Clearing first leaves Buy as the only listener on the button.
            buyButton.onClick.RemoveAllListeners();
            buyButton.onClick.AddListener(() => { Buy(); });
        }

        public void SetDetail()
        {
            typeText.text = myDetail.type.ToString();
            priceText.text = myDetail.priceInCash.ToString();
            icon.sprite = myDetail.ivSprite;
        }

        private void Buy()
        {
            // The handler unsubscribes itself, so each click listens for one purchase result.
            AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased;
            AdsManager.Instance.PurchaseProduct(myDetail.discountSKU);
        }

        private void AdsManager_Instance_OnItemPurchased(bool _result, string _productID)
        {
            AdsManager.Instance.OnItemPurchased -= AdsManager_Instance_OnItemPurchased;
            // Any purchase result removes the handler. Only a success for this card's own SKU
            // counts, so a failed purchase or another product's result leaves the card
            // unpurchased.
            if (_result && _productID == myDetail.discountSKU)
            {
                myDetail.purchased = true;
                DiscountOffer.Instance.PurchasedItem(this);
            }
        }
    }
}
