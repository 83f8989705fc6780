// Stand-in for Unity's UnityEngine.Object and ScriptableObject: identity (a destroyed object equals null), Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; once Destroy has taken effect it compares equal to null and
    /// converts to false.
    /// </summary>
    public class Object
    {
        private static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        private string objectName = "";

        /// <summary>
        /// A component shares the name of its GameObject.
        /// </summary>
        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set
            {
                if (this is Component c)
                    c.gameObject.name = value;
                else
                    objectName = value;
            }
        }

        internal static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !Alive(this);
        }

        public override int GetHashCode()
        {
            return id;
        }

        /// <summary>
        /// Clones at the original's world position and rotation, without a parent.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = Engine.GameObjectOf(original).transform;
            return (T)Engine.Clone(original, null, true, t.position, t.rotation);
        }

        /// <summary>
        /// Clones under parent, keeping the original's local position, rotation and scale.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, null, true, position, rotation);
        }

        /// <summary>
        /// Takes effect at the end of the frame in which t seconds (scaled time) have passed.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (Alive(obj))
                Engine.destroys.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.GameObjectOf(target).keep = true;
        }

        /// <summary>
        /// First component of type T, in creation order, on an object active in the hierarchy.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Engine.all)
            {
                if (c is T found && !c.destroyed && c.gameObject.activeInHierarchy)
                    return found;
            }
            return null;
        }
    }

    /// <summary>
    /// Data asset made with CreateInstance: gets Awake and OnEnable when made, OnDisable and
    /// OnDestroy when destroyed.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            Engine.InitSerialized(asset, 0);
            Engine.Send(asset, "Awake");
            Engine.Send(asset, "OnEnable");
            return asset;
        }
    }
}
