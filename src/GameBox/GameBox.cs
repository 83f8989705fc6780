/*
 * Shared dialog filled from a Parameters object. Show writes every text and the icon, then
 * activates the dialog. The three buttons raise static events, so whichever caller subscribed
 * handles the choice.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameBox
{
    /// <summary>
    /// Shared dialog; its buttons raise static events that the caller subscribes to while it is
    /// open.
    /// </summary>
    public class GameBox : MonoBehaviour
    {
        /// <summary>
        /// These events are static, so a handler stays attached for later dialogs until it is
        /// removed.
        /// </summary>
        public static event System.Action PositiveClick, NegativeClick, ExitClick;

        [SerializeField] private Text title, topBar, positive, negative, detail;
        [SerializeField] private Image icon;
        [SerializeField] private Button positiveButton, negativeButton, exitButton;

        private void Awake()
        {
            // The null-conditional invoke makes a click with no subscriber do nothing.
            positiveButton.onClick.AddListener(() => { PositiveClick?.Invoke(); });
            negativeButton.onClick.AddListener(() => { NegativeClick?.Invoke(); });
            exitButton.onClick.AddListener(() => { ExitClick?.Invoke(); });
        }

        public void Show(Parameters parameters)
        {
            title.text = parameters.Title;
            topBar.text = parameters.TopBar;
            positive.text = parameters.Positive;
            negative.text = parameters.Negative;
            detail.text = parameters.Detail;
            icon.sprite = parameters.Icon;
            gameObject.SetActive(true);
        }
    }
}
