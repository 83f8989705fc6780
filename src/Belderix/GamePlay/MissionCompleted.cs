/*
 * Drives the mission-complete screen each time it is enabled. It hooks up the home and replay
 * buttons and grants the unlock and rewards at once. It then counts the result numbers up one
 * after another, while a second coroutine reveals decorative objects on their delays. The count-up
 * runs through one shared set of fields (showText, minNumber, maxNumber): AnimatedData loads a
 * target and IsNumberCompleted is polled each frame until it reaches it, so only one number counts
 * at a time. After the last count and five more seconds the game is frozen with timeScale 0, and
 * either button restores timeScale before loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Belderix.Achievements;

namespace Belderix.GamePlay
{
    public class MissionCompleted : MonoBehaviour
    {
        [SerializeField] private Button homeButton, replayButton;
        [SerializeField] private Animator stars;


        #region detail
        [Header(".....Detail.........")]
        [SerializeField] private Text missionNO;
        [SerializeField] private Text missionDetail;
        [SerializeField] private Text totalEnemies;
        [SerializeField] private Text xp;
        [SerializeField] private Text cash;
        [SerializeField] private Text bonusCash;
        [SerializeField] private Text time;
        [SerializeField] private Text completionTime;
        [SerializeField] private List<AnimatedObject> animatedList;
        #endregion

        float minNumber;
        private Text showText;
        private float maxNumber = 10;

        [Serializable]
        public class AnimatedObject
        {
            [SerializeField] private string name;
            public GameObject Obj;
            public float timeDelay;
        }



        private void OnEnable()
        {
            if (homeButton)
                homeButton.onClick.AddListener(() => { OnHomeButtonClick(); });

            if (replayButton)
                replayButton.onClick.AddListener(() => { OnReplayButtonClick(); });

            //---------------Set Data---------------------->
            StopCoroutine(SetDetail());
            StartCoroutine(SetDetail());
            StartCoroutine(ObjectAnimation());
            AdsManager.Instance.OnGameComplete();
            SoundController.Instance.PlayMusic(SoundController.SoundType.MissionSuccess);
        }

        IEnumerator ObjectAnimation()
        {
            // Hides every object first, then reveals them in list order. Each delay is measured
            // from the previous reveal, so delays of 0.5 and 1 show the items at 0.5 s and 1.5 s.
            foreach (var item in animatedList)
            {
                item.Obj.SetActive(false);
            }
            foreach (var item in animatedList)
            {
                // WaitForSeconds uses scaled time, so reveals still pending when SetDetail sets
                // timeScale to 0 wait until it is restored.
                yield return new WaitForSeconds(item.timeDelay);
                item.Obj.SetActive(true);
            }
            yield return null;
            StopCoroutine(ObjectAnimation());
        }

        IEnumerator SetDetail()
        {
            if (AchievementsManager.Instance)
                AchievementsManager.Instance.UpdateAchievements(Achievements.Type.Survive, 1);

            MissionDetail.Mission mission = Generic.Instance.gameData.SelectedMission;
            // Unlocking and the rewards are done as soon as the screen opens, before the counting
            // animation, so leaving the screen early keeps them.
            Generic.Instance.gameData.MissionCompleted(mission.No);
            // For example, Xp 100 and Cash 200 on mission 3 give a bonus of 100, so Cash is
            // assigned 300. Higher mission numbers divide by a larger number.
            float bonus = (mission.Xp + mission.Cash) / mission.No;
            Generic.Instance.Cash = mission.Cash + (int)bonus;
            Generic.Instance.Xp = mission.Xp;

            missionNO.text = mission.No.ToString("00");
            missionDetail.text = mission.Detail;
            AdsManager.Instance.SetEventLogLevelComplete(Generic.Instance.gameData.SelectedMission.No);
            AdsManager.Instance.SetEvent("Mission Complete NO :" + mission.No);
            yield return new WaitForSeconds(2f);
            AnimatedData(totalEnemies, 0, mission.Enemy);
            // Each poll of IsNumberCompleted advances the count, so this WaitUntil both animates
            // and waits. One target must finish before AnimatedData loads the next.
            yield return new WaitUntil(() => IsNumberCompleted);

            AnimatedData(xp, 0, mission.Xp);
            yield return new WaitUntil(() => IsNumberCompleted);

            // Only the minutes and seconds parts are shown, e.g. 95 s gives 01:35; whole hours do
            // not appear.
            TimeSpan time = TimeSpan.FromSeconds(mission.Time);
            this.time.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);////////timer

            // endTime is set in GameController.MissionOver when the mission ends; startTime is
            // taken in its Awake.
            time = TimeSpan.FromSeconds(GameController.Instance.endTime - GameController.Instance.startTime);
            completionTime.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);////////timer

            SoundController.Instance.PlaySound(SoundController.SoundType.Coins);
            AnimatedData(cash, 0, mission.Cash);
            yield return new WaitUntil(() => IsNumberCompleted);

            AnimatedData(bonusCash, 0, bonus);
            yield return new WaitUntil(() => IsNumberCompleted);

            yield return new WaitForSeconds(5f);
            // Freezes the game behind the screen; DeActive sets timeScale back to 1 before any
            // scene load.
            Time.timeScale = 0;

            StopCoroutine(SetDetail());
        }

        /// <summary>
        /// Only loads the target; counting happens as IsNumberCompleted is polled.
        /// </summary>
        private void AnimatedData(Text tempTex, float _min, float _max)
        {
            showText = tempTex;
            minNumber = _min;
            maxNumber = _max;
        }

        /// <summary>
        /// A getter with side effects: each read adds 300 per second of frame time and updates the
        /// text. For example, counting to 600 takes about 2 s, then the text snaps to the exact
        /// target. A target at or below the start finishes on the first read.
        /// </summary>
        bool IsNumberCompleted
        {
            get
            {
                minNumber += Time.deltaTime * 300;
                showText.text = minNumber.ToString("00");
                if (minNumber >= maxNumber)
                {
                    showText.text = maxNumber.ToString("00");
                    return true;
                }
                return false;
            }
        }

        void OnReplayButtonClick()
        {
            DeActive();

            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEventLog("Replay", 1);
                AdsManager.Instance.OnReplayButton();
                // The scene loads only when AdsManager exists; without it the screen just closes.
                AdsManager.Instance.LoadScene("Gameplay");
            }
        }

        void OnHomeButtonClick()
        {
            DeActive();
            if (AdsManager.Instance)
            {

                AdsManager.Instance.OnHomeButton();
                AdsManager.Instance.SetEventLog("Next", 1);
                AdsManager.Instance.LoadScene("MainMenu");
            }
        }

        /// <summary>
        /// Shared by both buttons: undoes the timeScale 0 set at the end of SetDetail, plays the
        /// click and hides this screen.
        /// </summary>
        void DeActive()
        {
            Time.timeScale = 1f;
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            gameObject.SetActive(false);
        }
    }
}
