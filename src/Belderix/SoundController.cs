/*
 * Persistent player of music and one-shot effects. Each sound type maps to a clip in the
 * serialized list. Music loops on its own source, and effects play over each other on a second
 * source. Each plays only when GameData has it switched on, at its saved volume.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belderix
{
    /// <summary>
    /// Persistent music and sound player; follows the on/off and volume settings of GameData.
    /// </summary>
    public class SoundController : MonoBehaviour
    {
        public enum SoundType { GamePlay, MissionSuccess, Coins, Click, ItemPick, PopUp }

        /// <summary>
        /// The clip played for one sound type.
        /// </summary>
        [System.Serializable]
        private class Sound
        {
            public SoundType type;
            public AudioClip clip;
        }

        public static SoundController Instance;

        [SerializeField] private List<Sound> sounds;
        [SerializeField] private AudioSource musicSource;
        [SerializeField] private AudioSource soundSource;

        private void Awake()
        {
            // A later copy destroys itself, so the first instance and its sources carry on across
            // scene loads.
            if (Instance)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private AudioClip GetClip(SoundType type)
        {
            // Takes the first entry of that type. For a type with no entry, Find returns null, so
            // reading clip throws.
            return sounds.Find(sound => sound.type == type).clip;
        }

        public void PlayMusic(SoundType type)
        {
            GameData gameData = Generic.Instance.gameData;
            if (!gameData.IsMusicOn)
                return;

            musicSource.clip = GetClip(type);
            musicSource.loop = true;
            musicSource.volume = gameData.MusicVolume;
            musicSource.Play();
        }

        public void PlaySound(SoundType type)
        {
            GameData gameData = Generic.Instance.gameData;
            if (!gameData.IsSoundOn)
                return;

            // Volume is read on every call, so a changed setting applies to the next effect.
            soundSource.volume = gameData.SoundVolume;
            soundSource.PlayOneShot(GetClip(type));
        }
    }
}
