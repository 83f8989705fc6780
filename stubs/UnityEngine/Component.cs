// Stand-in for Unity's Component, Transform, RectTransform, Behaviour and MonoBehaviour.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A part attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    /// <summary>
    /// Place in the hierarchy: world position is the parent's position plus localPosition, world
    /// rotation is the parent's rotation times localRotation.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Transform parent { get; internal set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// The list this transform is ordered in: its parent's children, the scene roots or the assets.
        /// </summary>
        internal List<Transform> Siblings
        {
            get { return parent != null ? parent.children : gameObject.asset ? Engine.assets : Engine.roots; }
        }

        /// <summary>
        /// Becomes the last child of p (a root when null); the active state below follows the new parent.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Siblings.Remove(this);
            parent = p;
            Siblings.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.RefreshTree(this);
        }

        public void SetAsFirstSibling()
        {
            Siblings.Remove(this);
            Siblings.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            Siblings.Remove(this);
            Siblings.Add(this);
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray())
                child.SetParent(null);
        }

        /// <summary>
        /// Takes the place of old (a RectTransform added to an object replaces its Transform).
        /// </summary>
        internal void Replace(Transform old)
        {
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
            parent = old.parent;
            List<Transform> siblings = old.Siblings;
            siblings[siblings.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (Transform child in children)
                child.parent = this;
            gameObject = old.gameObject;
            gameObject.components[0] = this;
            gameObject.transform = this;
            Engine.all.Add(this);
            old.destroyed = true;
        }
    }

    /// <summary>
    /// The Transform of a UI object.
    /// </summary>
    public sealed class RectTransform : Transform
    {
    }

    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                if (this is MonoBehaviour b)
                    Engine.Refresh(b);
            }
        }
    }

    /// <summary>
    /// Base of the game's scripts: message methods (Awake, OnEnable, Start, Update, OnDisable,
    /// OnDestroy, OnTrigger*) are found by name, coroutines and Invoke run on scaled time.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Runs the routine at once up to its first yield; refused while the object is inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartRoutine(this, routine);
        }

        /// <summary>
        /// Stops only the coroutine started with this very enumerator object.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopRoutines(this, c => c.routine == routine);
        }

        /// <summary>
        /// Stops only coroutines started by name; none can be started that way here, so it stops nothing.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
        }

        public void StopAllCoroutines()
        {
            Engine.StopRoutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Call { owner = this, methodName = methodName, due = Time.time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Call { owner = this, methodName = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => i.owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
        }
    }
}
