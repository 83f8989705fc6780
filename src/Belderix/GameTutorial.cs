using System.Collections.Generic;
using UnityEngine;

namespace Belderix
{
    /// <summary>
    /// First-play tutorial: shows one step panel at a time and marks the tutorial completed after
    /// the last step.
    /// </summary>
    public class GameTutorial : MonoBehaviour
    {
        public enum StepType { Controls }

        /// <summary>
        /// A step and the panel shown while it is pending.
        /// </summary>
        [System.Serializable]
        private class Step
        {
            public StepType type;
            public GameObject panel;
        }

        [SerializeField] private List<Step> steps;
        private int current;

        private void Awake()
        {
            GameController.Instance.gameTutorial = this;
        }

        public void StartTutorial()
        {
            current = 0;
            steps[current].panel.SetActive(true);
        }

        public void CompleteStep(StepType type)
        {
            if (steps[current].type != type)
                return;

            steps[current].panel.SetActive(false);
            current++;
            if (current < steps.Count)
                steps[current].panel.SetActive(true);
            else
                GameController.Instance.IsTutorialCompleted = true;
        }
    }
}
