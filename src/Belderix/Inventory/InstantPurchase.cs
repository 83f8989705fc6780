/*
 * Runs the pop-up that offers an inventory item as an in-app purchase or as a rewarded video. A
 * Show overload stores the item's Details and, after an optional delay, opens the dialog. It uses
 * in-app mode when the item has a discount offer and fewer than maxInappCancel in-app offers were
 * declined, and video mode otherwise. The dialog's buttons call PostiveButtonClick and
 * NegativeButtonClick; declining the in-app offer switches the same dialog to the video offer.
 * Result handlers subscribe to AdsManager events just before each request and unsubscribe on their
 * first callback, then grant the item through InventorySystem and close the dialog.
 */
namespace Belderix.Inventory
{
    using Belderix.Player;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class InstantPurchase : MonoBehaviour
    {
        public enum PurchaseType
        {
            Inapp,
            WatchVideo,
            Cash,
            Dialog
        }
        [Range(1, 20)]
        [SerializeField] int maxInappCancel = 5;

        /// <summary>
        /// When true, time is frozen (timeScale 0) once the dialog opens; closing it restores 1 and
        /// clears the flag.
        /// </summary>
        [SerializeField] bool IsGamePaused = false;

        [Space]
        [Header(".........Dialog..........")]
        [Range(0, 2)]
        [SerializeField] float animationSpeed = 0.5f;
        public static InstantPurchase Instance;

        [SerializeField] InstantPurchaseItem instantItem;
        [SerializeField] PurchaseType purchaseType;
        InventoryDetail ivDetail;
        int inappCancel = 0;

        Details ivItemDetail;
        Animator PopUpAnimator;
        // Start is called before the first frame update
        void Start()
        {
            Instance = this;
            // DialogBox sends the In and Out triggers to this Animator, which must sit on the
            // instantItem object.
            PopUpAnimator = instantItem.GetComponent<Animator>();
            ivDetail = Generic.Instance.ivDetail;
        }

        public void Purchase()
        {
            if (ivItemDetail != null)
            {

                InstantPurchaseItem.ItemDetail detail = new InstantPurchaseItem.ItemDetail
                {
                    title = "Purcahse " + ivItemDetail.type.ToString(),
                    name = ivItemDetail.type.ToString(),
                    detail = ivItemDetail.weaponShortDetails,
                    icon = ivItemDetail.ivSprite,
                    postiveButtonText = "BUY",
                    negativeButtonText = "No"
                };

                // Set before the dialog opens, so the button handlers know which offer is on
                // screen.
                purchaseType = PurchaseType.Inapp;
                StartCoroutine(DialogBox(true));
                instantItem.Show(detail);
            }
        }

        void WatchVideo()
        {
            if (ivItemDetail != null)
            {

                InstantPurchaseItem.ItemDetail detail = new InstantPurchaseItem.ItemDetail
                {
                    title = "Collect " + ivItemDetail.type.ToString(),
                    name = ivItemDetail.type.ToString(),
                    detail = ivItemDetail.weaponShortDetails,
                    icon = ivItemDetail.ivSprite,
                    postiveButtonText = "Watch Video",
                    negativeButtonText = "No"
                };

                purchaseType = PurchaseType.WatchVideo;
                StartCoroutine(DialogBox(true));
                instantItem.Show(detail);
            }
        }

        public void Show(Details _detail)
        {
            // Cancels any pending delayed Show, so only the latest request opens the dialog.
            StopAllCoroutines();
            ivItemDetail = _detail;
            if (ivItemDetail != null)
            {
                StartCoroutine(Show(0));
            }
            if (AdsManager.Instance != null && ivItemDetail != null)
            {
                AdsManager.Instance.SetEventWithParam("Instant Purchase", ivItemDetail.type.ToString(), 0);
            }
        }

        public void Show(Belderix.Enum.InventoryType type, float wait)
        {
            StopAllCoroutines();
            // A type missing from the list gives null: no dialog opens, but the analytics event is
            // still sent.
            ivItemDetail = ivDetail.getCurrentDetail(type);
            if (ivItemDetail != null)
                StartCoroutine(Show(wait));

            if (AdsManager.Instance != null)
            {
                AdsManager.Instance.SetEventWithParam("Instant Purchase", type.ToString(), 0);
            }
        }
        public void Show(Belderix.Enum.InventoryType type, float wait, bool isPause)
        {
            // Unlike the two-argument overload, this one sets IsGamePaused, which Show(float)
            // reads after opening.
            IsGamePaused = isPause;
            StopAllCoroutines();
            ivItemDetail = ivDetail.getCurrentDetail(type);
            if (ivItemDetail != null)
                StartCoroutine(Show(wait));

            if (AdsManager.Instance != null)
            {
                AdsManager.Instance.SetEventWithParam("Instant Purchase", type.ToString(), 0);
            }
        }

        IEnumerator Show(float wait)
        {
            yield return new WaitForSeconds(wait);
            // With maxInappCancel 5, discounted items get the in-app offer until the fifth in-app
            // decline; after that every offer is a video.
            if (ivItemDetail.hasDiscountOffer && inappCancel < maxInappCancel)
            {
                Purchase();

            }
            else
            {
                WatchVideo();
            }
            if (IsGamePaused)
            {
                // Time is frozen only after the dialog has been activated; DialogBox(false) sets
                // it back to 1.
                Time.timeScale = 0;
            }
            StopCoroutine("Show");
        }

        IEnumerator DialogBox(bool isActive)
        {
            if (isActive)
            {
                instantItem.gameObject.SetActive(isActive);
                PopUpAnimator.SetTrigger("In");
            }
            else
            {

                if (IsGamePaused)
                {
                    IsGamePaused = false;
                    Time.timeScale = 1;
                }
                PopUpAnimator.SetTrigger("Out");
                instantItem.gameObject.SetActive(isActive);
            }

            yield return new WaitForSeconds(animationSpeed);
            StopCoroutine("DialogBox");
        }

        public void NegativeButtonClick()
        {

            switch (purchaseType)
            {
                case PurchaseType.Inapp:
                    // Each decline counts toward maxInappCancel. The same item is then offered as
                    // a video, which reactivates the dialog.
                    inappCancel++;
                    instantItem.gameObject.SetActive(false);
                    AdsManager.Instance.SetEventPurchase(ivItemDetail.inappSKU, false);
                    WatchVideo();
                    break;

                case PurchaseType.WatchVideo:
                case PurchaseType.Cash:
                    // Closing through DialogBox(false) also unpauses the game if this dialog
                    // paused it.
                    StopAllCoroutines();
                    StartCoroutine(DialogBox(false));

                    AdsManager.Instance.SetEventPurchase(ivItemDetail.inappSKU, false);


                    break;
            }
        }

        public void PostiveButtonClick()
        {
            switch (purchaseType)
            {
                case PurchaseType.Inapp:
                    // The handler is attached before the request and detaches itself on its first
                    // call, whatever the result.
                    AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased;
                    AdsManager.Instance.PurchaseProduct(ivItemDetail.inappSKU);
                    AdsManager.Instance.SetEventPurchase(ivItemDetail.inappSKU, true);
                    AdsManager.Instance.SetEventWithParam("Instant Purchase", "Inapp Click", 0);
                    break;

                case PurchaseType.WatchVideo:
                    AdsManager.Instance.OnRewardedVideoCallBack += AdsManager_Instance_OnRewardedVideoCallBack;
                    AdsManager.Instance.ShowRewardedVideo(RewardType.InventoryItem, 100);
                    AdsManager.Instance.SetEventWithParam("Instant Purchase", "Watch Video Click", 0);
                    AdsManager.Instance.SetEventPurchase(ivItemDetail.inappSKU, true);
                    break;

                case PurchaseType.Cash:

                    break;
            }
        }

        private void AdsManager_Instance_OnItemPurchased(bool _result, string _productID)
        {
            AdsManager.Instance.OnItemPurchased -= AdsManager_Instance_OnItemPurchased;
            // A failed result or another product ID leaves the item unchanged and the dialog open.
            // The handler has already detached, so retrying needs another click.
            if (_result && _productID == this.ivItemDetail.inappSKU)
            {

                // A purchase sets purchased, while a video reward below sets only picked. Both add
                // pickAmount and, for direct-apply entries, use it at once.
                ivItemDetail.purchased = true;

                InventorySystem.Instance.OnInventoryItemPick(ivItemDetail.type, ivItemDetail.pickAmount);
                StartCoroutine(DialogBox(false));
                AdsManager.Instance.SetEventWithParam("Instant Purchase", "Inapp Success " + ivItemDetail.type.ToString(), 0);
                if (ivItemDetail.isDirectApply)
                {
                    InventorySystem.Instance.DirectUse(ivItemDetail.type, ivItemDetail.pickAmount, true);
                }

            }
        }


        #region Watch Video Intrgration

        private void AdsManager_Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
        {
            AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
            // Only a completed video for RewardType.InventoryItem grants the item; any other
            // result keeps the dialog open.
            if (_result.Equals(RewardVideoResults.Completed) && _rewardType.Equals(RewardType.InventoryItem))
            {
                ivItemDetail.picked = true;
                InventorySystem.Instance.OnInventoryItemPick(ivItemDetail.type, ivItemDetail.pickAmount);
                if (ivItemDetail.isDirectApply)
                {
                    InventorySystem.Instance.DirectUse(ivItemDetail.type, ivItemDetail.pickAmount, true);
                }

                AdsManager.Instance.SetEventWithParam("Instant Purchase", "Watch Video Success " + ivItemDetail.type.ToString(), 0);
                StartCoroutine(DialogBox(false));
            }
            // Sent on every callback, completed or not, with pickAmount truncated to int.
            AdsManager.Instance.SetEventWithParam("Watch Video", ivItemDetail.type.ToString(), (int)ivItemDetail.pickAmount);
        }
        #endregion


    }
}
