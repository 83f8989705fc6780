/*
 * ScriptableObject holding every inventory entry. Purchase flags and amounts are loaded from
 * PlayerPrefs when the asset is enabled and written back when it is disabled. Lookups go by
 * InventoryType and return the first match. PickItem, DropItem and UseItem change an entry's flags
 * or amount and refresh its linked InventoryItem UI.
 */
namespace Belderix.Inventory
{
    using Belderix.Enum;
    using System.Collections.Generic;
    using UnityEngine;
    [CreateAssetMenu(fileName = "InventoryDetail", menuName = "InventoryDetail", order = 5)]
    public class InventoryDetail : ScriptableObject
    {
        public List<Details> ivList;

        private void OnEnable()
        {
            GetPlayerPref();
        }

        private void OnDisable()
        {
            SetPlayerPref();
        }

        public void PickItem(InventoryType type, float ammount)
        {
            Details temp = getCurrentDetail(type);
            // Types missing from ivList are ignored.
            if (temp != null)
            {
                temp.picked = true;
                // Amounts add up across picks: 20 picked with 30 gives 50. The Range(0, 100)
                // inspector limit is not applied here.
                temp.amount += ammount;
                if (temp.inventoryItem)
                {
                    var button = temp.inventoryItem.GetComponent<UnityEngine.UI.Button>();
                    if (button)
                    {
                        // picked is true here, so the UI item is shown, enabled and moved to the
                        // top of its parent's child order.
                        temp.inventoryItem.gameObject.SetActive(temp.picked);
                        button.interactable = temp.picked;
                        button.gameObject.transform.SetAsFirstSibling();
                    }
                    temp.inventoryItem.SetDetail(temp);
                }
            }
        }
        public void DropItem(InventoryType type)
        {
            Details temp = getCurrentDetail(type);
            if (temp != null)
            {
                temp.picked = false;
                if (temp.inventoryItem)
                {
                    temp.inventoryItem.gameObject.SetActive(false);
                }
            }
        }

        public void UseItem(InventoryType type, float ammount)
        {
            Details temp = getCurrentDetail(type);
            if (temp != null)
            {
                temp.amount -= ammount;
                // Using more than is held stores 0: 10 minus 25 gives 0, not -15.
                if (temp.amount < 0)
                {
                    temp.amount = 0;
                }

                if (temp.inventoryItem)
                {
                    temp.inventoryItem.SetDetail(temp);
                }
            }
        }

        public Details getCurrentDetail(InventoryType _type)
        {
            // If two entries share a type, only the first is ever returned.
            for (int i = 0; i < (ivList.Count); i++)
            {
                if (ivList[i].type == _type)
                {
                    return ivList[i];
                }
            }
            return null;
        }

        private void SetPlayerPref()
        {
            foreach (Details _details in ivList)
            {
                PlayerPrefs.SetInt(_details.type.ToString() + "Purcahsed", _details.purchased ? 1 : 0);
                // Amounts are saved as ints, so 12.7 is stored as 12.
                PlayerPrefs.SetInt(_details.type.ToString() + _details.amountTitle, (int)_details.amount);
            }
        }

        private void GetPlayerPref()
        {
            foreach (Details _details in ivList)
            {
                // A true flag set in the asset is kept; PlayerPrefs can only turn it on.
                if (!_details.purchased)
                {
                    _details.purchased = PlayerPrefs.GetInt(_details.type.ToString() + "Purcahsed", 0) == 1 ? true : false;
                }

                // The asset amount is replaced only when a saved key exists, so a first run keeps
                // the inspector value.
                if (PlayerPrefs.HasKey(_details.type.ToString() + _details.amountTitle))
                {
                    _details.amount = PlayerPrefs.GetInt(_details.type.ToString() + _details.amountTitle, 0);
                }

                // Unpurchased entries with no stock lose picked, so they load as unavailable.
                if (_details.amount <= 0 && !_details.purchased)
                {
                    _details.picked = false;
                }
            }
        }
    }
}
