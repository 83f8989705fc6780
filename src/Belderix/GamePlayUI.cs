/*
 * Owns the in-game canvas. It switches groups of UI elements by a Type, shows messages, reload
 * state, kill progress and a generic action button, and runs a countdown timer. On Awake it
 * registers itself as GameController.Instance.gameplayUI so the controller can call ActiveUI. The
 * countdown runs from StartTimer into the TimeCounter coroutine, which polls Counter each frame
 * until time runs out or StopTimer sets its flag, then reports through the static TimerEvent. The
 * generic button reports clicks through the static onClick event, so listeners need no reference
 * to this component.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using Belderix.Controller;
using Belderix.Enum;
using System;


namespace Belderix
{
    public class GamePlayUI : MonoBehaviour
    {
        public delegate void Timer(TimerState type);
        public static event Timer TimerEvent;
        /// <summary>
        /// Continue is raised when a countdown starts, Next when a new one replaces a running one,
        /// and Stop or Completed when one ends.
        /// </summary>
        public enum TimerState { Normal, Stop, Continue, Completed, Next };

        public delegate void ButtonClick();
        public static event ButtonClick onClick;

        public enum Type
        {
            Player,
            SkyDiver,
            Intro,
            BombPlant,
            GamePaused,
            MissionComplete,
            MissionFail,
            Inventory
        }

        [Header("------------Generic----------"), Space]
        [SerializeField] private Button genericButton;
        [SerializeField] private Image iconImage;

        [Header("------------Controller UI----------"), Space]

        [SerializeField] private List<UIGroup> _UIList;

        /// <summary>
        /// One screen state: entering its type hides deactiveList, then shows activeList.
        /// </summary>
        [System.Serializable, SerializeField]
        private class UIGroup
        {
            [SerializeField] private string name;
            public Type type;
            public List<CanvasRenderer> activeList;
            public List<CanvasRenderer> deactiveList;
        }

        [SerializeField] private CanvasRenderer controlsDialog;

        [SerializeField] private CanvasRenderer reloading;
        [SerializeField] private GameObject reloadHints;


        [Header(".........Enemy Kill.........")]
        [SerializeField] private ProgressUI enemyKill;

        [Header(".........Message.........")]
        [SerializeField] private GameObject msgBox;
        [SerializeField] private Text msgTitle;
        [SerializeField] private Text msgText;

        [Header("------------Timer----------"), Space]
        [SerializeField] private GameObject TimerObject;
        [SerializeField] private Text timerText;
        TimeSpan timeSpan;

        [Header("------------Time Counter----------"), Space]
        [SerializeField] private TimerDetail _timerDetail;

        [System.Serializable]
        [SerializeField]
        private class TimerDetail
        {
            public float currentTime;
            /// <summary>
            /// Time.time at which the current countdown began; maxTime is its length in seconds.
            /// </summary>
            public float tempTime;
            public float maxTime = 10;
        }

        private float currentTime;
        private bool isTimerStoped;

        /// <summary>
        /// Only updated when TimerEvent has subscribers.
        /// </summary>
        [SerializeField] private TimerState currentState;

        #region Show Button

        public void ShowButton(Sprite sprite, bool isShow)
        {
            // Falls back to the button's own image when none is assigned. A null sprite keeps the
            // current icon, while isShow still toggles the button.
            if (!iconImage)
                iconImage = genericButton.image;
            iconImage.sprite = (sprite != null) ? sprite : iconImage.sprite;
            genericButton.gameObject.SetActive(isShow);

        }

        public void OnGenericButtonClick()
        {
            if (onClick != null)
                onClick();
        }
        #endregion

        private void Awake()
        {
            // Goes through Instance's lazy lookup, so this works whichever Awake runs first.
            GameController.Instance.gameplayUI = this;

            if (AdsManager.Instance)
                AdsManager.Instance.SetCanvas(gameObject);
        }

        public void ActiveUI(Type _type)
        {
            if (AdsManager.Instance)
                AdsManager.Instance.SetEventWithParam("ActiveUI", _type.ToString(), 0);

            // Only the first group with a matching type is applied, and no match leaves the UI
            // unchanged. Deactivation runs before activation, so an element in both lists ends up
            // active.
            foreach (var item in _UIList)
            {
                if (item.type.Equals(_type))
                {
                    foreach (var uicanvas in item.deactiveList)
                    {
                        if (uicanvas.gameObject)
                        {
                            uicanvas.gameObject.SetActive(false);
                        }
                    }
                    foreach (var uicanvas in item.activeList)
                    {
                        if (uicanvas.gameObject)
                        {
                            uicanvas.gameObject.SetActive(true);
                        }
                    }

                    return;
                }
            }
        }

        public void SwitchShoulder(bool value)
        {
            GameController.Instance.inputControl.SwitchShoulder(value ? CameraRig.Shoulder.Right : CameraRig.Shoulder.Left);
            controlsDialog.gameObject.SetActive(false);
            GameController.Instance.TutorialCompleted(GameTutorial.StepType.Controls);
        }

        public void WeaponReload(bool isActive)
        {
            reloading.gameObject.SetActive(isActive);
        }

        public void OnPausedButtonClick()
        {
            ActiveUI(Type.GamePaused);
        }

        public void ShowReloadHint(bool value)
        {
            if (reloadHints)
                reloadHints.SetActive(value);
        }

        public void ShowEnemyKill(int current, int max)
        {
            if (enemyKill != null)
                enemyKill.Show(current, max, true);
        }

        public void ShowMessage(string title, string detail, bool isHide = true)
        {
            // Cancels any pending auto-hide so a new message gets its full 10 s, or stays up when
            // isHide is false. title and detail must be non-null because Trim is called on them.
            CancelInvoke("HideMessageBox");

            if (msgBox)
            {
                msgTitle.text = title.Trim();
                msgText.text = detail.Trim();
                msgBox.SetActive(true);

                if (isHide)
                    Invoke(nameof(HideMessageBox), 10);
            }

        }
        void HideMessageBox()
        {
            if (msgBox)
                msgBox.SetActive(false);
        }

        public void ShowTimerText(float timeSec)
        {

            timeSpan = TimeSpan.FromSeconds(timeSec);
            // For example, 75.4 s shows "01 : 15"; a zero or negative time hides the timer object.
            timerText.text = timeSpan.Minutes.ToString("00") + " : " + timeSpan.Seconds.ToString("00");

            if (timeSec > 0)
                TimerObject.SetActive(true);
            else
                TimerObject.SetActive(false);

        }

        IEnumerator TimeCounter()
        {
            // Waits for a frame with a running clock before taking the start time.
            yield return new WaitUntil(() => Time.time > 0);

            _timerDetail.tempTime = Time.time;
            // Counter is evaluated first on each poll, so the display still refreshes once on the
            // frame a stop is noticed.
            yield return new WaitUntil(() => Counter() || isTimerStoped);

            if (TimerEvent != null)
            {
                // The end state and event are skipped when there are no subscribers.
                currentState = isTimerStoped ? TimerState.Stop : TimerState.Completed;
                TimerEvent(currentState);
            }

            // Clears the text to 00 : 00 and hides the timer object.
            ShowTimerText(0);
            StopCoroutine(TimeCounter());
        }

        bool Counter()
        {
            // Remaining time is maxTime minus elapsed time; e.g. StartTimer(30) started at
            // Time.time 100 reads 17.5 at Time.time 112.5.
            currentTime = _timerDetail.maxTime - (Time.time - _timerDetail.tempTime);
            ShowTimerText(currentTime);
            if (currentTime <= 0)
                return true;

            return false;
        }

        public void StartTimer(float totalTime)
        {
            // A countdown still in Continue is being replaced, so listeners are told Next before
            // the new one starts.
            if (currentState == TimerState.Continue && TimerEvent != null)
                TimerEvent(TimerState.Next);

            isTimerStoped = false;
            _timerDetail.maxTime = totalTime;

            if (TimerEvent != null)
            {
                currentState = TimerState.Continue;
                TimerEvent(currentState);
            }

            // Cancels the running TimeCounter before starting another; this also stops any other
            // coroutine on this component.
            StopAllCoroutines();
            StartCoroutine(TimeCounter());

        }

        public void StopTimer()
        {
            // Only sets a flag; TimeCounter sees it on its next poll and raises Stop.
            isTimerStoped = true;
        }
    }
}
