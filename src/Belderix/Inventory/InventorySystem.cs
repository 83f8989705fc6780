/*
 * Builds the player's inventory UI from the shared inventory detail data and keeps it in step with
 * game events. Pick, drop and use travel as multicast calls on the static ItemPick, ItemDrop and
 * ItemUse delegates: OnInventoryItemPick and its siblings raise them, and this component,
 * PickUpItem and PlayerInventoryAction subscribe while enabled. Awake must run first, since it
 * takes inventoryDetail from Generic and then creates one UI entry per non-gift detail, seeds the
 * quick bar and lists purchased vehicles. A pick adds an entry for a type not yet listed, updates
 * counts, refreshes the selected panel and flies the item's icon toward the inventory button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Belderix.Achievements;
using Belderix.Enum;
using Belderix.Store;
using GameBox;
using UnityEngine;
using UnityEngine.UI;
using Vehicle;

namespace Belderix.Inventory
{
    /// <summary>
    /// Owns the player inventory screen, the quick-access bar, pickup panels and the pickup icon
    /// animation, and routes pick, drop and use events through the static ItemPick, ItemDrop and
    /// ItemUse delegates.
    /// </summary>
    public class InventorySystem : MonoBehaviour
    {
        /// <summary>
        /// Static, so every subscriber in the scene shares them; handlers run in the order they
        /// were added, and a delegate becomes null once its last handler is removed.
        /// </summary>
        public static ivItem ItemPick, ItemDrop, ItemUse;
        private static InventorySystem _instance;

        /// <summary>
        /// Looks the component up lazily and caches it; Unity's overloaded bool test treats a
        /// destroyed object as false, so a destroyed instance triggers a fresh search, which
        /// returns null if none is in the scene.
        /// </summary>
        public static InventorySystem Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<InventorySystem>();
                }

                return _instance;
            }
        }

        #region Player Inventoty

        [Space]
        [Header("-----------------------------Player Inventory----------------------")]
        [SerializeField]
        private GameObject playerInventoryObj;

        /// <summary>
        /// Each entry pairs an InventoryGroup with the prefab and UI parent that getItem uses;
        /// getCurrentivGroup takes the first entry whose type matches.
        /// </summary>
        [SerializeField] private List<ivGroup> ivGroups; //Contains inventory items group 

        /// <summary>
        /// Filled by CheckPurchased and AddItem with the result of getItem, which can be null, so
        /// readers such as isAvailableInList skip null entries.
        /// </summary>
        [SerializeField] private List<InventoryItem> playerInventoryItems; //Player Inventory items List 
        [SerializeField] private Image ivSelector;
        /// <summary>
        /// Added to the world position passed to SetSelector.
        /// </summary>
        [SerializeField] private Vector3 selectorOffset;
        private InventoryDetail inventoryDetail;


        private GameData gameData;
        [SerializeField] private Transform quickCanvasTransform;
        [SerializeField] private GameObject quickItemPrefab;
        /// <summary>
        /// Ordered oldest first; SetQuickInventory evicts index 0 once Count reaches
        /// maxQuickLenght.
        /// </summary>
        [SerializeField] private List<InventoryItem> quickItemList; //For quickly to access some inventory 
        private UIControl playerUI;

        [Space]
        [Header("-----------------------------Player Quick Inventory----------------------")]
        [Range(1, 5)] [SerializeField] private int maxQuickLenght = 2;

        [Space]
        [Header("-----------------------------Player Selected Inventory----------------------")]
        [SerializeField]
        private InventoryType selectedType = InventoryType.Pistol;

        [SerializeField] private InventorySelected selectedItem;

        #endregion

        #region Pick Up Inventory

        [Space]
        [Header("-----------------------------PickUp Inventory----------------------")]
        [SerializeField]
        private GameObject pickUpInventoryObj;

        /// <summary>
        /// Template cloned by getPickItem; each clone starts inactive until PickUpItem shows it.
        /// </summary>
        [SerializeField] private GameObject pickObject; //Pick Up Item object must be on pick up panel as disabled
        [SerializeField] private List<InventoryItem> pickUpInventoryItems; //Contains pickup object lists

        #endregion

        #region Animation

        [Space]
        [Header("-----------------------------Animation----------------------")]
        [SerializeField]
        private Button ivButton; //Target button for the animation Moveimage

        /// <summary>
        /// Multiplies elapsed time into the Lerp factor, so at 5 the icon arrives after 0.2 seconds
        /// of scaled time; at 0 it never moves.
        /// </summary>
        [SerializeField] [Range(0, 10)] private float moveSpeed = 5f;
        [SerializeField] private Image moveImage; //Object for moving animation

        private Vector3 startPos;
        private Vector3 endPos;
        /// <summary>
        /// Scaled time accumulated since PlayAnimation reset it to 0; shared by the whole chain of
        /// IconAnimation coroutines.
        /// </summary>
        private float animTempTime;
        /// <summary>
        /// Latest coroutine in the icon chain, kept so PlayAnimation can stop it before starting
        /// over.
        /// </summary>
        private IEnumerator iconAnimation;

        #endregion

        #region Vehicle Inventory

        [Space]
        [Header("-----------------------------Player Vehicle Inventory----------------------")]
        [SerializeField]
        private CanvasRenderer vCanvasTransform;

        [SerializeField] private vItem vItemPrefab;

        /// <summary>
        /// Rebuilt as a new list by CreateVehicleInventory, one entry per purchased vehicle.
        /// </summary>
        [SerializeField] private List<vItem> vItemList;

        [Serializable]
        public class ivGroup
        {
            [SerializeField] private string name;
            public InventoryGroup type;
            public GameObject InstantiateObj;
            public Transform uiParrent;


            private ivGroup()
            {
                name = type.ToString();
            }
        }

        #endregion

        #region global functions

        /// <summary>
        /// Method calls when we pick a PickUpItem Object
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ammount"></param>
        public void OnInventoryItemPick(InventoryType type, float ammount)
        {
            // Without subscribers the delegate is null, so this check prevents a
            // NullReferenceException.
            if (ItemPick != null)
            {
                ItemPick(type, ammount);
            }
        }

        /// <summary>
        /// Method calls when we drop from our inventory
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ammount"></param>
        public void OnInventoryItemDrop(InventoryType type, float ammount)
        {
            if (ItemDrop != null)
            {
                ItemDrop.Invoke(type, ammount);
            }
        }

        public void OnInventoryItemUse(InventoryType type, float ammount)
        {
            if (ItemUse != null)
            {
                ItemUse.Invoke(type, ammount);
            }
        }

        /// <summary>
        /// Signature shared by ItemPick, ItemDrop and ItemUse; the amount is a float and handlers
        /// that need a count cast it to int, truncating 2.7 to 2.
        /// </summary>
        public delegate void ivItem(InventoryType type, float ammout);

        /// <summary>
        /// Method calls when we want to show our player inventory
        /// </summary>
        public void ShowPlayerInventory()
        {
            // Acts as a toggle: opening switches the gameplay UI to the inventory view and then
            // pauses with timeScale 0; closing restores timeScale 1 and the player UI. While
            // paused, scaled-time work such as IconAnimation and DirectApply's wait does not
            // advance.
            if (playerInventoryObj.activeInHierarchy)
            {
                Time.timeScale = 1;
                GameController.Instance.gameplayUI.ActiveUI(GamePlayUI.Type.Player);
                playerInventoryObj.SetActive(false);
            }
            else
            {
                GameController.Instance.gameplayUI.ActiveUI(GamePlayUI.Type.Inventory);
                playerInventoryObj.SetActive(true);
                Time.timeScale = 0;
            }
        }

        /// <summary>
        /// Method calls when we want to hide our player Inventory
        /// </summary>
        public void HidePlayerInventory()
        {
            // Only deactivates the panel; Time.timeScale and the gameplay UI are left as they are.
            if (playerInventoryObj.activeInHierarchy)
            {
                playerInventoryObj.SetActive(false);
            }
        }

        /// <summary>
        /// bypass way to access the inventory and use it
        /// </summary>
        /// <param name="type"></param>
        /// <param name="amount"></param>
        /// <param name="onlyUpdate"></param>
        public void DirectUse(InventoryType type, float amount, bool onlyUpdate = false)
        {
            StopCoroutine("DirectApply");
            StartCoroutine(DirectApply(type, amount, onlyUpdate));
        }

        IEnumerator DirectApply(InventoryType _type, float ammount, bool isUpdate)
        {
            // WaitForSeconds counts scaled time, so with the inventory open (timeScale 0) the use
            // waits until it closes.
            yield return new WaitForSeconds(1);
            // With isUpdate true the handlers receive an amount of 0, so InventoryItemUse still
            // refreshes the quick bar for weapons while UseItem is asked to use nothing.
            Instance.OnInventoryItemUse(_type, isUpdate ? 0 : ammount);
            StopCoroutine("DirectApply");
        }

        #endregion

        private ivGroup getCurrentivGroup(InventoryGroup _type)
        {
            // Linear scan returning the first group whose type matches.
            foreach (ivGroup group in ivGroups)
            {
                if (group.type == _type) //check current type of group available in list
                {
                    return group;
                }
            }

            // A missing group is logged and null returned; getItem reads InstantiateObj from the
            // result directly.
            Debug.LogError("Add Canvas Group Item Of :" + _type.ToString());
            return null;
        }

        /// <summary>
        /// Looks up the type's detail, clones its group's prefab under the group's UI parent and
        /// binds the detail both ways (detail.inventoryItem and SetDetail). Returns null when no
        /// detail exists or the clone lacks an InventoryItem; each successful call for the Weapon
        /// group also adds 1 to the WeaponPick achievement.
        /// </summary>
        public InventoryItem getItem(InventoryType type)
        {
            Details detail = inventoryDetail.getCurrentDetail(type);
            InventoryItem ivItem = null;
            if (detail != null)
            {
                ivGroup group = getCurrentivGroup(detail.uiGroup);
                GameObject ivObj = Instantiate(group.InstantiateObj);
                ivObj.name = type.ToString();
                ivItem = ivObj.GetComponent<InventoryItem>();
                if (ivItem)
                {
                    // SetParent with true keeps the world position, so the scale is reset to one
                    // afterwards and the entry goes last among its siblings.
                    ivObj.transform.SetParent(group.uiParrent, true);
                    ivObj.transform.localScale = Vector3.one;
                    ivObj.transform.SetAsLastSibling();
                    ivObj.SetActive(true);
                    detail.inventoryItem = ivItem;
                    ivItem.SetDetail(detail);
                    if (group.type.Equals(InventoryGroup.Weapon))
                    {
                        if (AchievementsManager.Instance)
                            AchievementsManager.Instance.UpdateAchievements(Achievements.Type.WeaponPick, 1);
                    }
                }
            }

            return ivItem;
        }

        /// <summary>
        /// True if any non-null entry has the given type; the loop runs through the whole list
        /// rather than stopping at the first match.
        /// </summary>
        private bool isAvailableInList(InventoryType type)
        {
            bool result = false;
            foreach (InventoryItem item in playerInventoryItems)
            {
                if (item)
                {
                    if (item.getType().Equals(type))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        public void SetSelector(Vector3 pos)
        {
            // For example, pos (100, 200, 0) with offset (0, 30, 0) places the selector at (100,
            // 230, 0).
            ivSelector.transform.position = pos + selectorOffset;
        }

        #region Player_Inventory_Management

        /// <summary>
        /// purchase Generic ivDetail in inventory
        /// </summary>
        private void CheckPurchased()
        {
            // Adds an entry for every detail outside the Gift group, then opens the quick bar on
            // GameController's iv_Type, which is where playerUI is first fetched.
            foreach (Details detail in inventoryDetail.ivList)
            {
                if (!detail.uiGroup.Equals(InventoryGroup.Gift))
                {
                    playerInventoryItems.Add(getItem(detail.type)); //instantiate the object with detail
                }
            }

            SetQuickInventory(GameController.Instance.iv_Type);
        }

        /// <summary>
        /// Lazily cached from Generic on first read.
        /// </summary>
        public GameData getGameData
        {
            get
            {
                if (gameData == null)
                {
                    gameData = Generic.Instance.gameData;
                }

                return gameData;
            }
        }

        #endregion

        private void OnEnable()
        {
            // Paired with OnDisable so a disabled component gets no events; Unity calls OnEnable
            // after Awake, so handlers attach only once the UI is built.
            ItemPick += AddItem;
            ItemDrop += InventoryItemDrop;
            ItemUse += InventoryItemUse;
        }

        private void OnDisable()
        {
            ItemPick -= AddItem;
            ItemDrop -= InventoryItemDrop;
            ItemUse -= InventoryItemUse;
        }

        private void Awake()
        {
            // Clears listeners first so the button toggles the inventory once per click.
            ivButton.onClick.RemoveAllListeners();
            ivButton.onClick.AddListener(() =>
            {
                ShowPlayerInventory();
            });
            // inventoryDetail stays null if Generic is missing, and CheckPurchased reads it right
            // after.
            if (Generic.Instance)
            {
                inventoryDetail = Generic.Instance.ivDetail;
            }

            // Must follow the inventoryDetail assignment; both calls read Generic's data.
            CheckPurchased();
            CreateVehicleInventory();
        }

        #region Player Inventory Management

        private void AddItem(InventoryType _type, float ammount)
        {
            // An entry is created only the first time a type is picked; later picks only change
            // counts in inventoryDetail.
            if (!isAvailableInList(_type))
            {
                playerInventoryItems.Add(getItem(_type)); //instantiate the object with detail
            }


            inventoryDetail.PickItem(_type, ammount); //just update the amount count in inventory detail
            // Flies the icon from the mouse position to the inventory button.
            IconAnimation(Input.mousePosition, _type);
            GameController.Instance.inputControl.AS_Script.Pick(); //Play ui pick sound 
            if (AdsManager.Instance) //Analytic event
            {
                // The int cast truncates, so an amount of 2.7 is reported as 2.
                AdsManager.Instance.SetEventWithParam("Ineventory Pick ", _type.ToString(), (int) ammount);
            }


            // Keeps the detail panel current when the picked type is the one on show.
            if (_type == selectedType)
            {
                selectedItem.SetDetail();
            }
        }

        private void InventoryItemDrop(InventoryType type, float ammount)
        {
            // Only the type is forwarded; the amount is not used.
            inventoryDetail.DropItem(type);
        }

        private void InventoryItemUse(InventoryType type, float ammount)
        {
            inventoryDetail.UseItem(type, ammount);
            if (AdsManager.Instance) //Analytic event
            {
                AdsManager.Instance.SetEventWithParam("Ineventory Use ", type.ToString(), (int) ammount);
            }

            // Weapon types also bring their entry onto the quick bar and rebind the ammo texts;
            // other types only change counts.
            switch (type)
            {
                case InventoryType.Pistol:
                case InventoryType.SMG:
                case InventoryType.CM901H:
                case InventoryType.ACR62:
                case InventoryType.UMP42:
                case InventoryType.AWP48:
                case InventoryType.AR9:
                case InventoryType.RPG:
                case InventoryType.Knife:
                    SetQuickInventory(type);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// An item already on the bar just rebinds playerUI's Ammo and Magazine texts, and does
        /// nothing if playerUI has not been fetched yet. Otherwise a new entry is made from the
        /// prefab, evicting the oldest when the bar is full.
        /// </summary>
        private void SetQuickInventory(InventoryType type)
        {
            foreach (InventoryItem item in quickItemList)
            {
                if (item.getType() == type)
                {
                    if (playerUI != null)
                    {
                        playerUI.Ammo = item.GetAmountText;
                        playerUI.Magazine = item.GetAmountTitleText;
                    }

                    return;
                }
            }

            // With maxQuickLenght 2 and a list of [A, B], the oldest, A, is destroyed, then the new
            // item is added at the end of the list but shown first in the hierarchy.
            if (quickItemList.Count >= maxQuickLenght)
            {
                print("i am here");
                InventoryItem rItem = quickItemList[0];
                quickItemList.Remove(rItem);
                Destroy(rItem.gameObject);
            }


            GameObject obje = Instantiate(quickItemPrefab, quickCanvasTransform);

            InventoryItem ivItem = obje.GetComponent<InventoryItem>();
            if (ivItem)
            {
                ivItem.SetDetail(inventoryDetail.getCurrentDetail(type));
                // First sibling shows the newest entry first, while quickItemList keeps it last.
                ivItem.transform.SetAsFirstSibling();
                quickItemList.Add(ivItem);
                if (playerUI == null)
                {
                    // Fetched lazily from the main player; the early-return branch above relies on
                    // this having happened once.
                    playerUI = GameController.Instance.mainPlayer.GetComponent<UIControl>();
                }

                playerUI.Ammo = ivItem.GetAmountText;
                playerUI.Magazine = ivItem.GetAmountTitleText;
            }
        }

        /// <summary>
        /// Records the type so that later picks of it refresh the panel in AddItem.
        /// </summary>
        public void SelectedItem(Details _Detail)
        {
            selectedItem.Select(_Detail);
            selectedType = _Detail.type;
        }

        #endregion

        #region Pickup inventory management

        /// <summary>
        /// Method return the pickup object( Gameobject) on need
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public GameObject getPickItem(InventoryType type)
        {
            // Creates a new inactive clone under the pickup panel on every call; PickUpItem caches
            // the results so this runs once per listed type. The detail is set only when the type
            // has one.
            GameObject pickItem = Instantiate(pickObject, pickUpInventoryObj.transform);
            pickItem.name = type.ToString();
            pickItem.SetActive(false);
            //Instantiate it and set the detail
            InventoryItem inventoryItem = pickItem.GetComponent<InventoryItem>();
            if (inventoryItem && inventoryDetail.getCurrentDetail(type) != null)
            {
                inventoryItem.SetPickDetail(inventoryDetail.getCurrentDetail(type));
            }

            return pickItem;
        }

        #endregion

        #region Animation

        /// <summary>
        /// for animation calling from pickup item
        /// </summary>
        /// <param name="_startPos"></param>
        /// <param name="_endPos"></param>
        /// <param name="type"></param>
        public void IconAnimation(Vector3 _startPos, Vector3 _endPos, InventoryType type)
        {
            startPos = _startPos;
            endPos = _endPos;
            // Unlike the overload below, this reads ivSprite without checking the detail for null.
            moveImage.sprite = inventoryDetail.getCurrentDetail(type).ivSprite;
            PlayAnimation();
        }

        /// <summary>
        /// for animation calling from pickup item
        /// </summary>
        /// <param name="_startPos"></param>
        /// <param name="type"></param>
        public void IconAnimation(Vector3 _startPos, InventoryType type)
        {
            startPos = _startPos;
            endPos = ivButton.transform.position;
            // Without a detail no sprite is set and no animation plays.
            if (inventoryDetail.getCurrentDetail(type) != null)
            {
                moveImage.sprite = inventoryDetail.getCurrentDetail(type).ivSprite;
                PlayAnimation();
            }
        }


        /// <summary>
        /// Shows the image, resets the timer and stops any running chain, so a new pickup restarts
        /// from its own start position.
        /// </summary>
        private void PlayAnimation()
        {
            moveImage.gameObject.SetActive(true);

            animTempTime = 0;
            if (iconAnimation != null)
                StopCoroutine(iconAnimation);
            iconAnimation = IconAnimation();
            StartCoroutine(iconAnimation);
        }


        IEnumerator IconAnimation()
        {
            animTempTime += Time.deltaTime;
            // Lerp clamps its factor to 1, so once animTempTime * moveSpeed reaches 1 the position
            // equals endPos exactly and the exact Equals check below ends the chain; with
            // moveSpeed 5 at 60 frames per second that takes about 12 frames. Under timeScale 0,
            // deltaTime is 0 and the icon stays put.
            moveImage.transform.position = Vector3.Lerp(startPos, endPos, animTempTime * moveSpeed);
            yield return null;
            // Each frame starts a fresh coroutine instead of looping, kept in iconAnimation so
            // that a new pickup stops the running one.
            if (!moveImage.transform.position.Equals(endPos))
            {
                iconAnimation = IconAnimation();
                StartCoroutine(iconAnimation);
            }
            else
            {
                // Hides the icon once it has arrived.
                moveImage.gameObject.SetActive(false);
                StopCoroutine(IconAnimation());
            }
        }

        #endregion

        #region Vehicle Inventory

        /// <summary>
        /// To purchase all the veehicle at the start that are purchased
        /// </summary>
        private void CreateVehicleInventory()
        {
            // Replaces any list set in the Inspector; reads Generic.Instance directly, so Generic
            // must exist by Awake.
            vItemList = new List<vItem>();
            foreach (Detail vehicleDetail in Generic.Instance.gameData.vehicleList)
            {
                if (vehicleDetail.Purchased)
                {
                    // One entry per purchased vehicle, with scale reset to one after parenting.
                    vItem item = Instantiate(vItemPrefab, vCanvasTransform.transform);
                    item.SetVehicle(vehicleDetail);
                    item.transform.localScale = Vector3.one;
                    vItemList.Add(item);
                }
            }
        }

        #endregion
    }
}
