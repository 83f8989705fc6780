// Stand-in for Unity's Debug, Input, PlayerPrefs, Resources, Animator, AudioSource, assets, CanvasRenderer and inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Console logging.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// Pointer input; the host sets the mouse position.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
    }

    /// <summary>
    /// Saved integer settings, kept in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly SortedDictionary<string, int> ints = new SortedDictionary<string, int>(StringComparer.Ordinal);

        public static IEnumerable<KeyValuePair<string, int>> All
        {
            get { return ints; }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static bool HasKey(string key)
        {
            return ints.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    /// <summary>
    /// Assets the host registers by name. A registered GameObject becomes a prefab: out of the
    /// scene, never woken, kept over scene loads and Engine.Reset; its clones are live.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string name, Object obj)
        {
            assets[name] = obj;
            if (obj is GameObject g && !g.asset)
                Engine.MakeAsset(g);
        }

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object obj) ? obj : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    /// <summary>
    /// Animation parameters; every SetTrigger name is recorded in Triggers.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly List<string> Triggers = new List<string>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float value) ? value : 0f;
        }
    }

    /// <summary>
    /// State of an animator layer, passed to StateMachineBehaviour hooks.
    /// </summary>
    public struct AnimatorStateInfo
    {
    }

    /// <summary>
    /// Script on an animator state; the host calls its enter and exit hooks.
    /// </summary>
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>
    /// Sound player; records every clip it plays in Played, and PlayClipAtPoint's in PlayedAtPoint.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> PlayedAtPoint = new List<AudioClip>();
        public readonly List<AudioClip> Played = new List<AudioClip>();
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public void Play()
        {
            Played.Add(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Played.Add(clip);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayedAtPoint.Add(clip);
        }
    }

    /// <summary>
    /// A sound asset (no samples).
    /// </summary>
    public sealed class AudioClip : Object
    {
    }

    /// <summary>
    /// An image asset (no pixels).
    /// </summary>
    public sealed class Sprite : Object
    {
    }

    /// <summary>
    /// Marks a UI object drawn by a canvas; nothing is drawn here.
    /// </summary>
    public sealed class CanvasRenderer : Component
    {
    }

    /// <summary>
    /// Saves a private field with its object (Instantiate copies it). Allowed on any member.
    /// </summary>
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Hides a saved field from the inspector. Allowed on any member.
    /// </summary>
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Inspector heading above a field.
    /// </summary>
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    /// <summary>
    /// Inspector gap above a field.
    /// </summary>
    public sealed class SpaceAttribute : Attribute
    {
        public readonly float height;

        public SpaceAttribute(float height = 8f)
        {
            this.height = height;
        }
    }

    /// <summary>
    /// Inspector slider limits of a number field.
    /// </summary>
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>
    /// Inspector hint of a field.
    /// </summary>
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    /// <summary>
    /// Editor menu entry that creates an asset of the class.
    /// </summary>
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    /// <summary>
    /// Components that AddComponent adds first when they are missing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type[] types;

        public RequireComponent(params Type[] types)
        {
            this.types = types;
        }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>
    /// Earlier name of a saved field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAs : Attribute
    {
        public readonly string oldName;

        public FormerlySerializedAs(string oldName)
        {
            this.oldName = oldName;
        }
    }
}
