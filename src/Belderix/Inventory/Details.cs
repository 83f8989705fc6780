/*
 * Holds the serializable data of one inventory entry: its type, store SKUs, cash price, ownership
 * flags, stock amount and a list of stat upgrades. getUpgardeValue returns the Value of the first
 * upgrade whose type matches, or 0 when none does. Each Upgrade keeps its level in PlayerPrefs
 * under the inventory type name joined with the upgrade type name, and derives its next value and
 * price from that level.
 */
namespace Belderix.Inventory
{
    using Belderix.Enum;
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class Details
    {
        [SerializeField] private string name;
        public InventoryType type;
        [HideInInspector] public bool IsShowDetail;

        [Tooltip("In App Sku")]
        public string inappSKU;
        [Tooltip("Discount off sku")]
        public string discountSKU;
        public bool hasDiscountOffer;

        [Tooltip("Inventory item type.")]
        public string weaponShortDetails;
        public int priceInCash;

        [Tooltip("Inventory item  group :means yeh kis group ka item hai like :survival or Weapon  ")]
        public InventoryGroup uiGroup;

        [Tooltip("Inventory item  Picked :means yeh  us wakt true ho ga jub weapon purchase hai ya pick kia hai.. ")]
        public bool picked;

        [Tooltip("Inventory item  Purchased :means jb hum is ko true krain ge is yeh inventory men automatic add ho jae ga.. ")]
        public bool purchased;
        public bool isReuse;
        public bool isDirectApply;

        [HideInInspector] public bool isAmount = false;
        public string amountTitle;
        /// <summary>
        /// Current stock, raised by InventoryDetail.PickItem and lowered by UseItem, which floors
        /// it at 0; it is saved to PlayerPrefs as an int.
        /// </summary>
        [Range(0, 100)]
        public float amount;
        /// <summary>
        /// Amount granted per pick or purchase, and the most one InventoryItem use consumes.
        /// </summary>
        [Range(0, 100)]
        public float pickAmount;
        [HideInInspector] public InventoryItem inventoryItem;

        public Sprite ivSprite;

        [HideInInspector] public bool IsUpgrade;
        public List<Upgrade> upgradeList;

        /// <summary>
        /// With duplicate types the first match wins, and an empty list yields 0.
        /// </summary>
        public float getUpgardeValue(InventoryUpgradeType ugType)
        {

            foreach (Upgrade _upgrade in upgradeList)
            {
                if (_upgrade.type.Equals(ugType))
                {
                    return _upgrade.Value;
                }
            }
            return 0;
        }

        [System.Serializable]
        public class Upgrade
        {
            public float Value;
            public InventoryUpgradeType type;
            public Sprite Icon;
            public float StartValue;
            public int Index;
            public int InitialPrice = 100;
            public float Factor = 1;

            public void SetValue(InventoryType ivType)
            {

                // A key never written gives level 0.
                Index = PlayerPrefs.GetInt(ivType.ToString() + type.ToString(), 0);
                // Adds to Value instead of replacing it, so repeated calls accumulate: StartValue
                // 2, Factor 1 and Index 3 add 6.
                Value += StartValue * Index * Factor;
            }

            public void Next(InventoryType ivType)
            {
                // The raised level is saved before SetValue, which reads it back from PlayerPrefs.
                Index += 1;
                PlayerPrefs.SetInt(ivType.ToString() + type.ToString(), Index);
                SetValue(ivType);
            }

            public float NextValue
            {
                get
                {
                    // Preview of Value after Next: Value 10, StartValue 2, Index 1, Factor 1 gives
                    // 10 + 2×2×1 = 14.
                    return Value + (StartValue) * (Index + 1) * Factor;
                }
            }


            public int getUpgradePrice
            {
                get
                {

                    // Price grows linearly with the level: InitialPrice 100, Factor 1, Index 2
                    // gives 100 + 2×100 = 300. The cast drops fractions.
                    return (int)(this.InitialPrice + (Index * (this.InitialPrice * Factor)));

                }

            }

        }
    }
}
