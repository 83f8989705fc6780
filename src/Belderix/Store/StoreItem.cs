using Belderix.Enum;
using Belderix.Inventory;
using UnityEngine;

namespace Belderix.Store
{
    /// <summary>
    /// One item of the menu's store: shows its model and one upgrade row for each of its upgrades.
    /// </summary>
    public class StoreItem : MonoBehaviour
    {
        public GameObject itemModel;
        [SerializeField] private InventoryType type;
        [SerializeField] private InventoryUpgrade upgradePrefab;
        [SerializeField] private CanvasRenderer upgradeGroup;

        private void Start()
        {
            foreach (Details.Upgrade upgrade in Generic.Instance.ivDetail.getCurrentDetail(type).upgradeList)
            {
                InventoryUpgrade row = Instantiate(upgradePrefab, upgradeGroup.transform);
                row.gameObject.SetActive(true);
                row.transform.localScale = Vector3.one;
                row.SetItem(upgrade, type, this);
            }
        }
    }
}
