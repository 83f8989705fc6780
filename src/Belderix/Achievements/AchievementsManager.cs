/*
 * Keeps one persistent instance that adds progress to a saved running total for each achievement
 * type in PlayerPrefs.
 */
using UnityEngine;

namespace Belderix.Achievements
{
    /// <summary>
    /// Persistent counter of achievement progress, saved in PlayerPrefs.
    /// </summary>
    public class AchievementsManager : MonoBehaviour
    {
        public static AchievementsManager Instance;

        private void Awake()
        {
            // A later copy, such as one in a reloaded scene, destroys itself, so the first
            // instance stays the only one.
            if (Instance)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void UpdateAchievements(Type type, int value)
        {
            // The key is "Achievement" plus the enum name, so Survive uses "AchievementSurvive". A
            // missing key counts as 0, and adding 3 to a stored 5 saves 8.
            string key = "Achievement" + type;
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + value);
        }
    }
}
