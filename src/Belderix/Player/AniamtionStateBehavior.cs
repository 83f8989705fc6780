/*
 * Animator state behaviour that reports entering and leaving its state. For the Drink type it
 * calls OnPlayerDrinkModel with true on enter and false on exit, when GameController has an
 * ivAction set. Any other animationType does nothing.
 */
namespace Belderix.Player
{
    using Belderix.Enum;
    using UnityEngine;

    public class AniamtionStateBehavior : StateMachineBehaviour
    {
        [SerializeField] string animationType = "Drink";

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

            AnimationAction(true);

        }


        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            AnimationAction(false);
        }


        void AnimationAction(bool has)
        {
            switch (animationType)
            {
                case ("Drink"):
                    Debug.Log("I am here");
                    // Skipped while no ivAction is assigned.
                    if (GameController.Instance.ivAction)
                    {
                        GameController.Instance.ivAction.OnPlayerDrinkModel(has);
                    }
                    break;


            }
        }
    }
}
