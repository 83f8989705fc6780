/*
 * Routes trigger enter and exit events to interaction handlers, chosen by the layer of the other
 * object. On enter, the handler component is looked up and cached in a field. On exit, the
 * component cached at the last enter is reused instead of being looked up again. On the pickup
 * layer, components are tried in a fixed priority: pickup item, bomb planting point, undefused
 * planted bomb, then key system. Layer 4 starts a trigger action coroutine on this component, and
 * layer 20 completes a rescue vehicle mission or rescues a hostage; both react on enter only.
 */
namespace Belderix.Inventory
{
    using Belderix.Bomb;
    using UnityEngine;
    using Belderix.Mission;
    public class CollisionDetector : MonoBehaviour
    {
        private PickUpItem pickUpScript;
        private KeySystem keySytem;
        private BombPlantingPoint bombPoint;
        private PlantedBombBehaviour enemyBomb;
        private HostageRescue rescueControl;

        private void OnTriggerEnter(Collider col)
        {

            if (col.gameObject != null)
            {
                // The enter/exit flag is forwarded unchanged to the chosen handler as its
                // argument.
                CollisionAction(col.gameObject, true);
            }
        }
        private void OnTriggerExit(Collider col)
        {

            if (col.gameObject != null)
            {
                CollisionAction(col.gameObject, false);
            }
        }

        private void CollisionAction(GameObject actionObject, bool action)
        {

            print("trigger" + actionObject.layer);
            switch (actionObject.layer)
            {
                case 11: // pickup layer
                    // On enter the component is fetched fresh, which may set the field to null; on
                    // exit the last enter's value is kept. So each later branch runs only when
                    // every earlier cached field is null.
                    pickUpScript = action ? actionObject.GetComponent<PickUpItem>() : pickUpScript;
                    if (pickUpScript)
                    {
                        pickUpScript.PickUpItemUI(action);
                    }
                    else
                    {
                        bombPoint = action ? actionObject.GetComponent<BombPlantingPoint>() : bombPoint;
                        if (bombPoint)
                        {
                            BombPlantingController.Instance.ShowBomb(bombPoint, action);
                        }
                        else
                        {
                            enemyBomb = action ? actionObject.GetComponent<PlantedBombBehaviour>() : enemyBomb;
                            // A bomb already defused falls through to the key system lookup.
                            if (enemyBomb && !enemyBomb.isDefuse)
                            {
                                BombPlantingController.Instance.ShowDefueBomb(enemyBomb, action);
                            }
                            else
                            {
                                keySytem = action ? actionObject.GetComponent<KeySystem>() : keySytem;
                                if (keySytem)
                                {
                                    keySytem.ShowButton(action);
                                }
                            }
                        }
                    }
                    break;

                case 4: // water layer
                    // On exit the lookup is skipped and the script is null, so only enters start
                    // the action. The coroutine runs on this component, so deactivating this
                    // object stops it.
                    Belderix.Missions.TriggerAction actionScript = action ? actionObject.GetComponent<Belderix.Missions.TriggerAction>() : null;
                    if (actionScript)
                    {
                        StartCoroutine(actionScript.Apply(0.5f));
                    }

                    break;

                case 20:

                    // The rescue vehicle is searched on the object and its parents, but the
                    // hostage component only on the object itself.
                    Belderix.Missions.MissionRescueVehicle rescueVehicle = action ? actionObject.GetComponentInParent<Belderix.Missions.MissionRescueVehicle>() : null;
                    if (rescueVehicle)
                    {
                        rescueVehicle.MissionComplete();
                    }
                    else
                    {
                        rescueControl = action ? actionObject.GetComponent<HostageRescue>() : null;
                        if (rescueControl)
                        {
                            rescueControl.Rescue();
                        }
                    }
                    break;
                
                default:
                    print("Default");
                    break;
            }


        }
    }
}
