/*
 * Runs a single gameplay session. Awake picks the mission handler from the selected mission
 * number, binds it to the player and camera, and syncs the tutorial and heli flags from
 * PlayerPrefs. Start then activates that handler and starts it. Other components reach the
 * controller through the lazily found Instance and end the session through OnMissionFailed or
 * OnMissionCompleted, whichever is called first. Ending pauses input, records endTime and survival
 * time, and shows the intro UI, then after a short wait the complete or fail screen.
 * MissionCompleted later reads startTime and endTime to show the completion time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Belderix.Missions;
using UnityEngine.SceneManagement;
using Belderix.Inventory;
using Belderix.Enum;

namespace Belderix
{
    public class GameController : MonoBehaviour
    {

        /// <summary>
        /// Filled by the Instance getter on first access, not by Awake.
        /// </summary>
        private static GameController _instance;


        public GameType gameType = GameType.TPS;
        public PathType pathType = PathType.Free;
        public InventoryType iv_Type = InventoryType.None;

        [HideInInspector]
        public PlayerInventoryAction ivAction;

        [HideInInspector]
        public bool IsPaused = false;

        public GameObject mainPlayer;
        public GameObject mainCamera;

        public PlayerType playerType;
        public InputType inputType;
        public bool testGame;
        public float startTime;
        public float endTime;

        /// <summary>
        /// Set by whichever of OnMissionFailed or OnMissionCompleted runs first, so the other
        /// becomes a no-op; nothing here clears it.
        /// </summary>
        internal bool IsGameEnd = false;
        internal InputControl inputControl;
        /// <summary>
        /// Filled in by GamePlayUI.Awake; MissionOver and StartGame rely on it being set before
        /// they run.
        /// </summary>
        internal GamePlayUI gameplayUI;
        internal GameTutorial gameTutorial;
        internal Greyman.OffScreenIndicator offScreenIndicator;

        [Header("--------Missions-------")]

        [SerializeField] private List<MissionHandler> missions;

        /// <summary>
        /// 1-based; Awake always overwrites it from the selected mission, so the Inspector value is
        /// not used at runtime.
        /// </summary>
        [SerializeField] private int missionNo = 1;
        internal MissionHandler missionHandler;
        public GameBox.GameBox gameBox;

        #region events for Kama Mission

        public delegate void Wave(int index);
        public static event Wave WaveIndex;

        /// <summary>
        /// The null check skips the call when nobody has subscribed. Because the event is static,
        /// subscribers stay referenced beyond this instance unless they unsubscribe.
        /// </summary>
        public void OnWaveIndex(int index)
        {
            if (WaveIndex != null)
                WaveIndex(index);
        }

        #endregion



        public static GameController Instance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed controller as missing, so
                // a new scene's controller is found again. This lazy lookup lets GamePlayUI.Awake
                // use Instance even before this Awake has run.
                if (!_instance)
                    _instance = FindObjectOfType<GameController>();
                return _instance;
            }
        }

        [HideInInspector]
        public bool IsTutorialCompleted
        {
            get
            {
                return Generic.Instance.gameData.IsTutorialCompleted;
            }
            set
            {
                // Writes to both PlayerPrefs and the shared GameData so the two stay in step; the
                // getter reads only GameData.
                PlayerPrefs.SetInt("Tutorial", value ? 1 : 0);
                Generic.Instance.gameData.IsTutorialCompleted = value;
            }
        }

        [HideInInspector]
        public bool IsHeliMissionCompleted
        {
            get
            {
                return Generic.Instance.gameData.IsHeliMissionCompleted;
            }
            set
            {
                // Same pattern as IsTutorialCompleted: saved to PlayerPrefs and mirrored into
                // GameData.
                PlayerPrefs.SetInt("StartHeliMission", value ? 1 : 0);
                Generic.Instance.gameData.IsHeliMissionCompleted = value;
            }
        }
        void Awake()
        {
            startTime = Time.time;
            missionNo = Generic.Instance.gameData.SelectedMission.No;
            // Mission numbers start at 1, so mission 1 maps to missions[0]; a number of 0 or above
            // the list count throws.
            missionHandler = missions[missionNo - 1];
            missionHandler.SetPlayer(mainPlayer.transform, mainCamera.transform);
            // Reads the saved flag and passes it through the setter, which copies it into
            // GameData; a missing key reads as 0, meaning not done.
            IsTutorialCompleted = PlayerPrefs.GetInt("Tutorial", 0) == 0 ? false : true;////////////first time tutorial
            IsHeliMissionCompleted = PlayerPrefs.GetInt("StartHeliMission", 0) == 0 ? false : true;
            startTime = Time.time;
        }

        private void Start()
        {

            // The handler is enabled before StartGame is called on it.
            missionHandler.gameObject.SetActive(true);
            missionHandler.StartGame();

            SoundController.Instance.PlayMusic(SoundController.SoundType.GamePlay);
            AdsManager.Instance.SetEventLogGameStart(Generic.Instance.gameData.SelectedMission.No);

            if (AdsManager.Instance)
                StartCoroutine(HideBannerForefully());
        }

        IEnumerator HideBannerForefully()
        {
            if (AdsManager.Instance)
            {
                // Retries HideBanner every 0.25 s until the banner reports hidden; a banner that
                // never hides keeps this loop running.
                while (AdsManager.Instance.isBannerShowing)
                {
                    AdsManager.Instance.HideBanner();
                    yield return new WaitForSeconds(0.25f);
                    print("Banner Hiding");
                }
                print("Banner Hided");
            }
        }

        public void OnMissionFailed()
        {
            if (IsGameEnd)
                return;

            IsGameEnd = true;
            StartCoroutine(MissionOver(false));
        }

        public void OnMissionCompleted()
        {
            if (IsGameEnd)
                return;

            IsGameEnd = true;
            StartCoroutine(MissionOver(true));
        }


        /// <summary>
        /// Shared ending path. isComplete only chooses the wait (1 s versus 1.5 s) and which final
        /// screen is shown.
        /// </summary>
        IEnumerator MissionOver(bool isComplete)
        {
            if (AdsManager.Instance)
                AdsManager.Instance.ShowBanner();

            inputControl.ControlsPaused();
            endTime = Time.time;

            // Survival time is truncated to whole seconds, e.g. startTime 12.3 and Time.time 95.9
            // give (int)83.6 = 83.
            Generic.Instance.gameData.UpdateStatistics(Statistics.Type.SurvivalTime, (int)(Time.time - startTime));

            gameplayUI.ActiveUI(GamePlayUI.Type.Intro);
            yield return new WaitForSeconds(isComplete ? 1f : 1.5f);
            if (isComplete)
            {
                gameplayUI.ActiveUI(GamePlayUI.Type.MissionComplete);
            }
            else
                gameplayUI.ActiveUI(GamePlayUI.Type.MissionFail);
            StopCoroutine("MissionOver");


        }
        public void StartGame()
        {
            gameplayUI.ActiveUI(GamePlayUI.Type.Player);
            // The tutorial starts only while the saved flag says it has not been finished.
            if (!IsTutorialCompleted)
                gameTutorial.StartTutorial();
        }

        public void TutorialCompleted(GameTutorial.StepType type)
        {
            // Steps are forwarded only while the tutorial is still running; after completion,
            // calls are ignored.
            if (!IsTutorialCompleted)
                gameTutorial.CompleteStep(type);
        }

    }
}
