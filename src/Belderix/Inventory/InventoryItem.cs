/*
 * UI button for one inventory entry, bound to a Details object through SetDetail or SetPickDetail,
 * which copy its name, icon and amount into the nested Text and Image fields. Use consumes the
 * entry through InventorySystem when it is owned and has stock or is reusable, and opens the
 * InstantPurchase offer when it is owned but empty. QuickUse checks stock only. Select marks the
 * entry selected and opens the offer when it is unowned, or empty and not reusable. Add grants
 * pickAmount from a pickup, applies it at once for direct-apply entries, and destroys this object.
 */
namespace Belderix.Inventory
{
    using UnityEngine;
    using UnityEngine.UI;
    using Belderix.Enum;

    public class InventoryItem : MonoBehaviour
    {
        /// <summary>
        /// Every getter below reads the Details bound here.
        /// </summary>
        [SerializeField] ItemDetail itemDetail;

        [System.Serializable]
        [SerializeField]
        class ItemDetail
        {
            public Text titleText, ammountText, ammountTitleText;
            public Image iconImage;
            public Details detail;

            public void SetDetail()
            {

                titleText.text = detail.type.ToString();
                // The "00" format pads to two digits and rounds: 5 shows as 05, 7.6 as 08, 100 as
                // 100.
                ammountText.text = detail.amount.ToString("00");
                ammountTitleText.text = detail.amountTitle;
                iconImage.sprite = detail.ivSprite;

                // Only a negative amount hides the count; zero is still shown.
                if (detail.amount < 0)
                {
                    ammountText.gameObject.SetActive(false);
                    ammountTitleText.gameObject.SetActive(false);
                }
                else
                {
                    ammountText.gameObject.SetActive(true);
                    ammountTitleText.gameObject.SetActive(true);
                }
            }

            public void SetPickUpDetail()
            {
                titleText.text = detail.type.ToString();
                ammountText.text = detail.pickAmount.ToString("00");
                ammountTitleText.text = detail.amountTitle;
                iconImage.sprite = detail.ivSprite;

                // Unlike SetDetail, the pickup view also hides the count when pickAmount is zero.
                if (detail.pickAmount <= 0)
                {
                    ammountText.gameObject.SetActive(false);
                    ammountTitleText.gameObject.SetActive(false);
                }
                else
                {
                    ammountText.gameObject.SetActive(true);
                    ammountTitleText.gameObject.SetActive(true);
                }
            }

        }

        public InventoryItem() { }

        public void Use()
        {
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            if (IsAvailable())
            {
                // Reusable entries pass even with zero stock.
                if (getTotalAmount() > 0 || isReuse())
                {
                    InventorySystem.Instance.OnInventoryItemUse(getType(), getUseAmount());
                }
                else
                {
                    // An owned entry with no stock opens the offer; an unowned one does nothing
                    // here.
                    InstantPurchase.Instance.Show(itemDetail.detail);
                }
            }
        }
        public void QuickUse()
        {
            // Ownership and reuse are not checked; any positive stock is enough.
            if (getTotalAmount() > 0)
            {
                InventorySystem.Instance.OnInventoryItemUse(getType(), getUseAmount());
            }
            else
            {
                InstantPurchase.Instance.Show(itemDetail.detail);
            }
        }

        public void Select()
        {
            InventorySystem.Instance.SelectedItem(itemDetail.detail);
            InventorySystem.Instance.SetSelector(transform.position);
            // Selection happens in every case; the offer opens only when the entry is unowned, or
            // empty and not reusable.
            if (!IsAvailable() || (getTotalAmount() <= 0 && !isReuse()))
            {
                InstantPurchase.Instance.Show(itemDetail.detail);
            }

        }

        public Text GetAmountText
        {
            get
            {
                return itemDetail.ammountText;
            }
        }

        public Text GetAmountTitleText
        {
            get
            {
                return itemDetail.ammountTitleText;
            }
        }

        
        public void Add()
        {
            SoundController.Instance.PlaySound(SoundController.SoundType.ItemPick);
            InventorySystem.Instance.OnInventoryItemPick(getType(), itemDetail.detail.pickAmount);
            if (isDirectApply())
            {
                InventorySystem.Instance.DirectUse(getType(), itemDetail.detail.pickAmount,false);
            }
            Destroy(this.gameObject);
        }

        public InventoryType getType()
        {
            return itemDetail.detail.type;
        }
        public void SetDetail(Details parameter)
        {
            itemDetail.detail = parameter;
            itemDetail.SetDetail();
        }
        public void SetPickDetail(Details parameter)
        {
            itemDetail.detail = parameter;
            itemDetail.SetPickUpDetail();
        }
        bool IsAvailable()
        {
            // Purchased entries count as available even when not picked.
            if (itemDetail.detail.purchased)
            {
                return true;
            }
            else
            {
                return itemDetail.detail.picked;
            }
        }

        bool isReuse()
        {
            return itemDetail.detail.isReuse;
        }

        bool isDirectApply()
        {
            return itemDetail.detail.isDirectApply;
        }

        float getUseAmount()
        {
            // One use takes pickAmount but no more than is held: pickAmount 25 with 10 left uses
            // 10.
            if (getTotalAmount() < itemDetail.detail.pickAmount)
            {
                return getTotalAmount();
            }
            return itemDetail.detail.pickAmount;
        }

        float getTotalAmount()
        {
            return itemDetail.detail.amount;
        }

        string getSKU()
        {
            return itemDetail.detail.inappSKU;
        }
    }
}
