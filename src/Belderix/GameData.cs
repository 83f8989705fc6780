/*
 * Holds the game's shared settings and progress as a ScriptableObject asset, reached through
 * Generic.Instance.gameData. Most properties are thin pass-throughs to the serialized
 * MainMenuDetails in detail, so reading or writing either side touches the same value. Of the
 * values here, only the unlocked mission count is written to PlayerPrefs: MissionCompleted saves
 * it and SetUnlockedMission reads it back. The tutorial and heli flags are stored by
 * GameController.
 */
using Belderix.Inventory;
using UnityEngine;
using Belderix.Enum;
using System.Collections.Generic;

namespace Belderix
{
    [CreateAssetMenu(menuName = "GameData", fileName = "GameData")]
    public class GameData : ScriptableObject
    {
        [SerializeField] private MinMapData minMap;
        [SerializeField] private Mission _mission;

        #region minMap
        /// <summary>
        /// Pass-through to the nested MinMapData, whose height defaults to 100.
        /// </summary>
        public float minMapHeight { get { return minMap.height; } set { minMap.height = value; } }
        #endregion

        public bool IsHeliMissionCompleted;
        public bool IsTutorialCompleted;
        public PlayerType playerType;

        #region Statistics
        [Header("---Statistic----"), Space]
        public List<Statistics.StatsData> gameStats;
        #endregion


        #region  serializable classes

        [System.Serializable]
        private class MinMapData
        {
            public float height = 100;
        }

        [System.Serializable]
        private class Mission
        {
            public List<Sprite> icons;
        }

        #endregion

        public Sprite getMissionIcon(int id)
        {
            // id is used directly as a 0-based index; values outside the icon list throw.
            return _mission.icons[id];
        }

        public List<Vehicle.Detail> vehicleList = new List<Vehicle.Detail>();

        /// <summary>
        /// Adds to the first stats entry whose type matches, then stops. A type with no entry is
        /// silently ignored, and later duplicate entries of that type never change.
        /// </summary>
        public void UpdateStatistics(Statistics.Type _dataType, int addValue)
        {
            foreach (var item in gameStats)
            {
                if (item.type == _dataType)
                {
                    item.AddValue(addValue);
                    return;
                }
            }
        }

        public GraphicsSettings GetGraphicsSettingsLevel()
        {
            return detail.graphicsSettings;
        }

        public void SetGraphicsSettingsLevel(GraphicsSettings _graphicsSettings)
        {
            detail.graphicsSettings = _graphicsSettings;
        }



        public int UnlockedMission { get { return detail.unlockedMission; } }

        public void MissionCompleted(int no)
        {
            // Advances by one only when the finished mission is at or past the unlocked count and
            // is not the last. For example, with 2 of 5 unlocked, finishing mission 2 unlocks 3
            // and finishing mission 1 changes nothing. Finishing mission 5 never raises the count
            // past 5.
            if (no >= UnlockedMission && no < TotalMissions)
            {
                detail.unlockedMission++;
                PlayerPrefs.SetInt("UnlockedMission", detail.unlockedMission);
            }

        }

        public void SetUnlockedMission()
        {
            // Restores the count saved by MissionCompleted, defaulting to 1 so the first mission
            // is open when nothing has been saved.
            detail.unlockedMission = PlayerPrefs.GetInt("UnlockedMission", 1);
        }

        public int TotalMissions { get { return detail.totalMissions; } }
        /// <summary>
        /// Read by GameController.Awake to choose the mission handler, and by the mission-complete
        /// screen for rewards.
        /// </summary>
        public MissionDetail.Mission SelectedMission { get { return detail.selectedMission; } set { detail.selectedMission = value; } }
        public float SensitivityValue { get { return detail.sensitivityValue; } set { detail.sensitivityValue = value; } }
        public bool IsSoundOn { get { return detail.isSoundsON; } set { detail.isSoundsON = value; } }
        public bool IsMusicOn { get { return detail.isMusicON; } set { detail.isMusicON = value; } }

        public float SoundVolume { get { return detail.soundsVolume; } set { detail.soundsVolume = value; } }
        public float MusicVolume { get { return detail.musicVolume; } set { detail.musicVolume = value; } }

        public MainMenuDetails detail;

        [System.Serializable]
        public class MainMenuDetails////Main Menu details
        {
            public Sprite SoundOnIcon, SoundOffIcon;
            public MissionDetail.Mission selectedMission;

            [Header("---Menu---"), Space(3)]
            public bool isCollectedStartCash;

            [Header("---Settings---"), Space(3)]
            public GraphicsSettings graphicsSettings = GraphicsSettings.Medium;
            [Range(0, 1)] public float soundsVolume = 1f;
            [Range(0, 1)] public float sensitivityValue = 1f;
            [Range(0, 1)] public float musicVolume = 1f;

            public bool isSoundsON = true;
            public bool isMusicON = true;

            [Header("---Missions---"), Space(3)]
            public int totalMissions = 1;
            public int unlockedMission = 1;
        }

        public Sprite getSoundIcon(bool isOn)
        {
            // A true argument returns SoundOffIcon and false returns SoundOnIcon.
            if (isOn)
                return detail.SoundOffIcon;

            return detail.SoundOnIcon;
        }
    }

}
