/*
 * Detail panel for the entry chosen on the inventory screen. Select(Details) binds an entry, and
 * SetDetail fills the texts, icon, buy and select buttons and the upgrade rows. Start wires both
 * buttons and opens the panel on the Pistol entry, shown as already selected. Buy opens the
 * InstantPurchase offer for the bound entry. The select button passes the entry's full amount to
 * InventorySystem.OnInventoryItemUse and swaps itself for the selected label.
 */
namespace Belderix.Inventory
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class InventorySelected : MonoBehaviour
    {
        [Header("....Detail...")]
        [SerializeField] Text title;
        [SerializeField] Text description;
        [SerializeField] Text amountName;
        [SerializeField] Text amount;
        [SerializeField] Image icon;

        [SerializeField] Button selectButton;
        [SerializeField] Button buyButton;
        [SerializeField] GameObject selectedText;

        [SerializeField] List<InventoryUpgrade> upgradeList;
        [SerializeField] Details itemDetail;

        // Start is called before the first frame update
        void Start()
        {
            // RemoveAllListeners clears only listeners added from script; persistent ones set in
            // the inspector remain.
            selectButton.onClick.RemoveAllListeners();
            selectButton.onClick.AddListener(() => { Select(); });

            buyButton.onClick.RemoveAllListeners();
            buyButton.onClick.AddListener(() => { Buy(); });

            Select(Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Pistol));
            // Must follow Select, which hides the selected label, so the Pistol starts out
            // selected.
            selectedText.gameObject.SetActive(true);
            selectButton.gameObject.SetActive(false);
        }

        public void SetDetail()
        {
            if (itemDetail != null)
            {
                title.text = itemDetail.type.ToString();
                description.text = itemDetail.weaponShortDetails;
                amountName.text = itemDetail.amountTitle;
                amount.text = itemDetail.amount.ToString("00");
                icon.sprite = itemDetail.ivSprite;
                // Picked or purchased entries show the select button and others show buy; the
                // selected label is hidden on every rebind.
                buyButton.gameObject.SetActive(itemDetail.purchased || itemDetail.picked ? false : true);
                selectButton.gameObject.SetActive(itemDetail.purchased || itemDetail.picked ? true : false);
                selectedText.SetActive(false);
                if (itemDetail.IsUpgrade)
                {
                    // Rows are filled in order; rows beyond the entry's upgrade count are hidden.
                    // With 3 rows and 2 upgrades, rows 0 and 1 are set and row 2 is hidden.
                    for (int i = 0; i < upgradeList.Count; i++)
                    {
                        if (itemDetail.upgradeList.Count > i)
                        {
                            upgradeList[i].gameObject.SetActive(true);
                            upgradeList[i].SetItem(itemDetail.upgradeList[i]);
                        }
                        else
                        {
                            upgradeList[i].gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    foreach (InventoryUpgrade upgrade in upgradeList)
                        upgrade.gameObject.SetActive(false);
                }
            }
        }


        public void Select(Details tempDetail)
        {


            itemDetail = tempDetail;
            SetDetail();
        }

        void Buy()
        {
            InstantPurchase.Instance.Show(itemDetail);
        }
        void Select()
        {
            selectedText.gameObject.SetActive(true);
            selectButton.gameObject.SetActive(false);
            // The whole amount is passed as the use amount, not pickAmount.
            InventorySystem.Instance.OnInventoryItemUse(itemDetail.type, itemDetail.amount);
        }

        public void PlayButton()
        {
            InventorySystem.Instance.ShowPlayerInventory();
        }
    }
}
