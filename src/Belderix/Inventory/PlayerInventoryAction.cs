/*
 * Turns inventory use events into effects on the player. While enabled it listens on
 * InventorySystem.ItemUse; weapon types pass a fixed slot index and the amount to the weapon
 * script, grenades go to ThrowGrenade, drinks to stamina and health to the health script, and
 * several types have no effect here. It also registers itself with GameController and can show or
 * hide a drink model.
 */
using Belderix.Enum;
using UnityEngine;

namespace Belderix.Inventory
{
    public class PlayerInventoryAction : MonoBehaviour
    {
        [SerializeField] private GameObject drinkModel;

        private void OnEnable()
        {
            // Only the first instance to be enabled is recorded; later ones still subscribe to
            // ItemUse.
            if (GameController.Instance.ivAction == null)
            {
                GameController.Instance.ivAction = this;
            }
            InventorySystem.ItemUse += InventoryAction;
        }

        private void OnDisable()
        {
            InventorySystem.ItemUse -= InventoryAction;
        }

        /// <summary>
        /// Slot indices are fixed per type: Pistol 0, SMG 1, UMP42 2, ACR62 3, AWP48 4, CM901H 5,
        /// AR9 6, RPG 7. Weapon amounts are cast to int, truncating 12.9 to 12, while grenade,
        /// stamina and health keep the float.
        /// </summary>
        void InventoryAction(InventoryType type, float amout)
        {
            print("Action :" + type.ToString() + " / " + amout.ToString());
            switch (type)
            {
                case InventoryType.Punch:
                    // Punch switches to weapon 0 rather than adding ammo, and ignores the amount.
                    GameController.Instance.inputControl.Weap_Script.SwitchWeapon(0);
                    break;

                // Knife, Foods, Shield, Bomb, DefuseKit and Cash reach no player effect in this
                // handler.
                case InventoryType.Knife:
                    break;

                case InventoryType.Pistol:
                    GameController.Instance.inputControl.Weap_Script.InventoryAction(0, (int) amout);
                    break;

                case InventoryType.UMP42:
                    GameController.Instance.inputControl.Weap_Script.InventoryAction(2, (int) amout);
                    break;
                case InventoryType.RPG:
                    GameController.Instance.inputControl.Weap_Script.InventoryAction(7, (int) amout);
                    break;
                case InventoryType.AR9:
                    GameController.Instance.inputControl.Weap_Script.InventoryAction(6, (int) amout);
                    break;
                case InventoryType.CM901H:
                    GameController.Instance.inputControl.Weap_Script.InventoryAction(5, (int) amout);
                    break;
                case InventoryType.AWP48:
                    GameController.Instance.inputControl.Weap_Script.InventoryAction(4, (int) amout);
                    break;
                case InventoryType.ACR62:
                    GameController.Instance.inputControl.Weap_Script.InventoryAction(3, (int) amout);
                    break;

                case InventoryType.SMG:
                    GameController.Instance.inputControl.Weap_Script.InventoryAction(1, (int) amout);
                    break;

                case InventoryType.Grenade:

                    // The grenade component is searched for among inputControl's children on every
                    // use.
                    GameController.Instance.inputControl.GetComponentInChildren<ThrowGrenade>().AddItem(amout);
                    break;

                case InventoryType.Drinks: //for Stamina increment
                    GameController.Instance.inputControl.StaminaAdd(amout);
                    break;

                case InventoryType.Foods:
                    break;

                case InventoryType.Shield:
                    break;

                case InventoryType.Health: //player health add
                    GameController.Instance.inputControl.Health_Script.UpdateHealth(amout);
                    break;

                case InventoryType.Bomb:

                    break;

                case InventoryType.DefuseKit:

                    break;
                case InventoryType.Cash:
                    
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Null-guarded, so a missing drink model is ignored.
        /// </summary>
        public void OnPlayerDrinkModel(bool isActive)
        {
            if (drinkModel)
            {
                drinkModel.SetActive(isActive);
            }
        }
    }
}
