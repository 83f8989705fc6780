/*
 * A world pickup holding a list of inventory types, shown as one of several models. On enable it
 * drops onto the surface below and shows the model for modelType. When the player comes in range,
 * PickUpItemUI builds one pickup UI entry per type once and listens on InventorySystem.ItemPick;
 * each pick of a listed type removes it and plays a particle effect, and the object disables
 * itself when the list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using Belderix.Enum;
using UnityEngine;

namespace Belderix.Inventory
{
    public class PickUpItem : MonoBehaviour
    {
        public enum ModelType
        {
            Box = 0,
            Bag,
            MysteryBox,
            None
        }

        [SerializeField] private ModelType modelType;
        [SerializeField] private List<GameObject> models;
        [SerializeField] private GameObject particle;
        [SerializeField] private List<InventoryType> pickUpItems;
        private bool isCreated;
        private Ray ray;
        private RaycastHit hit;
        /// <summary>
        /// Parallel to pickUpItems: entry i is the UI clone for pickUpItems[i], so both are removed
        /// at the same index.
        /// </summary>
        private List<GameObject> pickUpList = new List<GameObject>();

        private void OnEnable()
        {
            // Casts straight down from the current position; on a hit only y moves to the hit
            // point, otherwise the position is kept.
            ray = new Ray(transform.position, -transform.up);
            if (Physics.Raycast(ray, out hit))
            {
                transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
            }

            for (int i = 0; i < models.Count; i++)
            {
                models[i].SetActive(false);
            }

            // An int-based enum's GetHashCode returns its numeric value, so Box selects models[0]
            // and MysteryBox models[2]; models needs an entry for whichever value is set.
            models[modelType.GetHashCode()].SetActive(true);
        }

        /// <summary>
        /// isCreated guards the list so repeated range checks reuse the same clones until Effect
        /// resets it.
        /// </summary>
        private void CreatList() //it maintain the single instance for the object
        {
            if (isCreated)
            {
                return;
            }

            isCreated = true;
            pickUpList.Clear();
            for (int i = 0; i < pickUpItems.Count; i++) //List lenght
            {
                pickUpList.Add(InventorySystem.Instance.getPickItem(pickUpItems[i]));
            }
        }

        /// <summary>
        /// Detail and canvas on ui will show when player come in range of the object
        /// </summary>
        /// <param name="isActive"></param>
        public void PickUpItemUI(bool isActive)
        {
            CreatList();
            for (int i = 0; i < pickUpList.Count; i++)
            {
                if (pickUpList[i])
                {
                    pickUpList[i].SetActive(isActive);
                }
            }

            // Each call with true adds another subscription and each false removes one, so calls
            // need to alternate for Picked to run once per pick.
            if (isActive)
            {
                InventorySystem.ItemPick += Picked;
            }
            else
            {
                InventorySystem.ItemPick -= Picked;
            }
        }

        /// <summary>
        /// method called when player Picked that specific item in parameter
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ammount"></param>
        void Picked(InventoryType type, float ammount)
        {
            for (int i = 0; i < pickUpItems.Count; i++) //For finding that item and remove it from list
            {
                // Removes only the first entry of the picked type; a second copy of the same type
                // stays for a later pick.
                if (pickUpItems[i].Equals(type))
                {
                    pickUpItems.RemoveAt(i);
                    pickUpList.RemoveAt(i);
                    // Stops an earlier effect so the one-second timer restarts.
                    StopAllCoroutines();
                    StartCoroutine(Effect());
                    return;
                }
            }
        }

        IEnumerator Effect()
        {
            particle.SetActive(true);
            yield return new WaitForSeconds(1);
            particle.SetActive(false);
            // Once the last type is taken, resetting isCreated lets a reused object build a fresh
            // list.
            if (pickUpItems.Count < 1)
            {
                isCreated = false;
                gameObject.SetActive(false);
            }

            StopCoroutine(Effect());
        }

        /// <summary>
        /// Show the random pickup object
        /// </summary>
        /// <param name="inventoryList"></param>
        public void SetPickUpItem(List<InventoryType> inventoryList, ModelType _modelType = ModelType.None)
        {
            // Disabling first makes the activation below rerun OnEnable, which snaps to ground and
            // shows the newly chosen model.
            gameObject.SetActive(false);
            // Stores the caller's list itself, so Picked removes entries from that same list.
            pickUpItems = inventoryList;
            // None picks at random from 0 up to but not including None, that is Box, Bag or
            // MysteryBox.
            modelType = _modelType.Equals(ModelType.None) ? (ModelType) Random.Range(0, (int) ModelType.None) : _modelType;
            gameObject.SetActive(true);
        }

    }
}
