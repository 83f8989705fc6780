/*
 * Offers a one-time reward item for the currently unlocked mission. CheckClaimInventory finds the
 * first unclaimed entry for that mission, opens the panel and fills it from the item's shared
 * detail, including a display-only row per upgrade. OnClaimButton marks the detail purchased and
 * stores the claim in PlayerPrefs so it is not offered again.
 */
using System;
using System.Collections.Generic;
using Belderix.Enum;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    public class MissionClaimInventory : MonoBehaviour
    {
        [SerializeField] private List<ClaimInventory> claimInventories;
        private ClaimInventory currentInventory;
        private Details currentDetail;
        [Header(".....Detail...")] [SerializeField]
        private Text name;

        [SerializeField] private Text detail;
        [SerializeField] private Text price;
        [SerializeField] private Text amountTitle;
        [SerializeField] private Text amount;
        [SerializeField] private Image icon;

        [Header("...Upgrade....")] [SerializeField]
        private CanvasRenderer upgradeGroup;

        [SerializeField] private InventoryUpgrade upgradePrefab;


        [Serializable]
        public class ClaimInventory
        {
            /// <summary>
            /// Only labels the entry in the Inspector.
            /// </summary>
            [SerializeField] private string name = "ivClaim";
            public InventoryType type;
            /// <summary>
            /// Compared with GameData.UnlockedMission in CheckClaimInventory.
            /// </summary>
            public int missionNo = 1;

            /// <summary>
            /// Persisted in PlayerPrefs under the type name followed by the mission number, such as
            /// "Pistol1" for Pistol at mission 1; 1 means claimed, and a missing key reads as 0.
            /// </summary>
            public bool Claimed
            {
                get { return PlayerPrefs.GetInt(type.ToString() + missionNo, 0) == 0 ? false : true; }
                set { PlayerPrefs.SetInt(type.ToString() + missionNo, value ? 1 : 0); }
            }
        }


        /// <summary>
        /// Shows the first matching entry only; with no match the panel's active state is left
        /// unchanged.
        /// </summary>
        public void CheckClaimInventory()
        {
            int missionNo = Generic.Instance.gameData.UnlockedMission;
            foreach (ClaimInventory vClaimInventory in claimInventories)
            {
                if (vClaimInventory.missionNo.Equals(missionNo) && !vClaimInventory.Claimed)
                {
                    currentInventory = vClaimInventory;
                    gameObject.SetActive(true);
                    ShowItem();
                    return;
                }
            }
        }

        void ShowItem()
        {
            if (currentInventory != null)
            {
                currentDetail = Generic.Instance.ivDetail.getCurrentDetail(currentInventory.type);
                if (currentDetail != null)
                {
                    ShowText();
                    ShowUpgradeItem();
                }
            }
        }

        void ShowText()
        {
            name.text = currentDetail.type.ToString();
            detail.text = currentDetail.weaponShortDetails;
            price.text = currentDetail.priceInCash.ToString();
            amountTitle.text = currentDetail.amountTitle;
            // The "00" format pads to two digits, so 5 shows as "05".
            amount.text = currentDetail.pickAmount.ToString("00");
            icon.sprite = currentDetail.ivSprite;
            SoundController.Instance.PlaySound(SoundController.SoundType.PopUp);
        }

        /// <summary>
        /// Earlier rows are removed before the item's rows are added, so showing the popup twice
        /// does not duplicate them.
        /// </summary>
        void ShowUpgradeItem()
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during
            // this loop and every old child is removed.
            for (int i = 0; i < upgradeGroup.transform.childCount; i++)
                Destroy(upgradeGroup.transform.GetChild(i).gameObject);
            if (currentDetail.IsUpgrade)
            {
                foreach (Details.Upgrade item in currentDetail.upgradeList)
                {
                    InventoryUpgrade g =
                        Instantiate(upgradePrefab, upgradeGroup.transform);
                    if (g)
                    {
                        g.gameObject.SetActive(true);
                        g.transform.localScale = Vector3.one;
                        // The one-argument SetItem leaves the row without a store item or type.
                        g.SetItem(item);
                    }
                }
            }
        }

        public void OnClaimButton()
        {
            // Sets the shared detail's purchased flag; the claim is saved right after.
            currentDetail.purchased = true;
            currentInventory.Claimed = true;
            gameObject.SetActive(false);
        }

    }
}
