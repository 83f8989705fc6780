/*
 * Shows one unpurchased discount offer at a time, picked at random from the inventory entries
 * flagged for a discount. On Start it creates a hidden DiscountItem under the canvas for each such
 * entry and then starts rotating them. Every 10 seconds the current item is hidden and a random
 * one slides in. PurchasedItem removes a bought item from the rotation and disables the whole
 * panel once none remain.
 */
namespace Belderix.Inventory
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class DiscountOffer : MonoBehaviour
    {
        public static DiscountOffer Instance;
        [SerializeField] private DiscountItem discountItemPrefab;
        [SerializeField] private CanvasRenderer canvasParent;

        private InventoryDetail ivDetail;

        private List<DiscountItem> itemsList;
        private DiscountItem currentItem;
        private bool hasItem;
        // Start is called before the first frame update
        void Start()
        {
            Instance = this;
            // Generic.Instance must already exist when Start runs.
            ivDetail = Generic.Instance.ivDetail;
            Create();
        }

        private void Create()
        {
            itemsList = new List<DiscountItem>();
            foreach (Details _detail in ivDetail.ivList)
            {
                if (!_detail.purchased && _detail.hasDiscountOffer)
                {
                    currentItem = Instantiate(discountItemPrefab, canvasParent.transform);
                    currentItem.transform.localScale = Vector3.one;
                    itemsList.Add(currentItem);
                    currentItem.myDetail = _detail;
                    currentItem.SetDetail();
                    currentItem.gameObject.SetActive(false);
                    // Set only when at least one offer was created. Without it ShowItems never
                    // starts the rotation, so ShowItem never picks from an empty list.
                    hasItem = true;
                }
            }
            ShowItems();
        }

        private void ShowItems()
        {
            if (hasItem)
            {
                // Stops the running rotation so that only one loop switches the offers.
                StopAllCoroutines();
                StartCoroutine(ShowItem());
            }
        }

        private IEnumerator ShowItem()
        {
            if (currentItem)
                currentItem.gameObject.SetActive(false);

            // The int overload of Random.Range excludes the upper bound, so the index stays in
            // range; the same item can be picked twice in a row.
            currentItem = itemsList[Random.Range(0, itemsList.Count)];

            if (currentItem)
            {
                currentItem.gameObject.SetActive(true);
                // Placed 500 units to the left, then tweened to Vector3.zero over 0.5 s with an
                // ease-out cubic curve.
                currentItem.transform.localPosition = new Vector3(-500, 0, 0);
                LeanTween.move(currentItem.gameObject.GetComponent<RectTransform>(), Vector3.zero, 0.5f)
                    .setEase(LeanTweenType.easeOutCubic);
            }

            yield return new WaitForSeconds(10);
            StopCoroutine("ShowItem");
            StartCoroutine(ShowItem());
        }

        /// <summary>
        /// OnEnable runs before Start on first activation, while hasItem is still false, so nothing
        /// starts; Create then starts the rotation itself.
        /// </summary>
        private void OnEnable()
        {
            ShowItems();
        }

        public void PurchasedItem(DiscountItem _item)
        {
            _item.gameObject.SetActive(false);
            // Removing the item keeps it out of future random picks; the instance stays under the
            // canvas, hidden.
            itemsList.Remove(_item);
            if (itemsList.Count.Equals(0))
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                ShowItems();
            }
        }
    }
}
