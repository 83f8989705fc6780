// Stand-in for Unity's player loop, scenes and timing: Engine (host calls), Time, coroutines and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frames the host steps: wakes and starts behaviours, sends trigger messages, runs
    /// Updates, coroutines and Invokes, then destroys and loads scenes at the end of the frame.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// A pending Invoke or InvokeRepeating.
        /// </summary>
        internal sealed class Call
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float due, rate;
        }

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<Component> all = new List<Component>();
        internal static readonly List<Transform> roots = new List<Transform>(), assets = new List<Transform>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static string pendingScene;
        private static int hold, frame;

        public static IReadOnlyList<GameObject> Roots
        {
            get { return roots.ConvertAll(t => t.gameObject); }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void Step(float realSeconds)
        {
            frame++;
            Time.deltaTime = realSeconds * Time.timeScale;
            Time.elapsed += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.live && !b.started)
                    Begin(b);
            }
            Physics.SendTriggers();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.live && !b.started)
                    Begin(b);
                if (b.live)
                    Send(b, "Update");
            }
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.done && c.frame < frame && c.Ready())
                    Advance(c);
            }
            foreach (Call i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.due)
                    continue;
                if (i.rate > 0)
                    i.due += i.rate;
                else
                    invokes.Remove(i);
                Send(i.owner, i.methodName);
            }
            float now = Time.time;
            List<(Object obj, float due)> due = destroys.FindAll(d => d.due <= now);
            destroys.RemoveAll(d => d.due <= now);
            foreach ((Object obj, float due) d in due)
                DestroyNow(d.obj);
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
            all.RemoveAll(c => c.destroyed);
        }

        /// <summary>
        /// Destroys every scene object at once (assets registered in Resources stay) and clears
        /// pending work and time.
        /// </summary>
        public static void Reset()
        {
            hold = 0;
            foreach (Transform root in roots.ToArray())
                DestroyNow(root.gameObject);
            all.RemoveAll(c => c.destroyed);
            destroys.Clear();
            routines.Clear();
            invokes.Clear();
            Physics.touching.Clear();
            pendingScene = null;
            Time.elapsed = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
        }

        /// <summary>
        /// Destroys the objects not kept by DontDestroyOnLoad and runs the scene's builder; what it
        /// creates wakes after it returns, in creation order.
        /// </summary>
        private static void Load(string name)
        {
            foreach (Transform root in roots.ToArray())
            {
                if (!root.gameObject.keep)
                    DestroyNow(root.gameObject);
            }
            hold++;
            scenes[name]();
            hold--;
            foreach (MonoBehaviour b in Behaviours())
                Refresh(b);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in all)
            {
                if (c is MonoBehaviour b && !b.destroyed)
                    list.Add(b);
            }
            return list;
        }

        private static void Begin(MonoBehaviour b)
        {
            b.started = true;
            Send(b, "Start");
        }

        internal static GameObject GameObjectOf(Object o)
        {
            return o as GameObject ?? ((Component)o).gameObject;
        }

        /// <summary>
        /// Method of that name and parameter count, private or public, on the type or a base type.
        /// </summary>
        internal static MethodInfo Find(Type type, string name, int argc)
        {
            if (!methods.TryGetValue((type, name, argc), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = Array.Find(t.GetMethods(Members), x => x.Name == name && x.GetParameters().Length == argc);
                methods[(type, name, argc)] = m;
            }
            return m;
        }

        /// <summary>
        /// Calls the message method if the object has one; an exception is logged, as Unity does.
        /// </summary>
        internal static object Send(Object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return null;
            }
        }

        /// <summary>
        /// Brings a behaviour's lifecycle in line with its state: Awake when first active in the
        /// hierarchy, OnEnable/OnDisable when its enabled-and-active state changes; an inactive
        /// object's coroutines stop. Held back while a scene builder or a clone is being made.
        /// </summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (hold > 0 || b.destroyed)
                return;
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = b.enabled && b.gameObject.activeInHierarchy;
            if (on != b.live)
            {
                b.live = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
            if (!b.gameObject.activeInHierarchy)
                StopRoutines(b, c => true);
        }

        internal static void RefreshTree(Transform t)
        {
            foreach (Component c in t.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour b)
                    Refresh(b);
            }
            foreach (Transform child in t.children.ToArray())
                RefreshTree(child);
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o))
                return;
            if (o is GameObject g)
            {
                g.transform.Siblings.Remove(g.transform);
                RetireTree(g.transform);
            }
            else if (o is Component c)
            {
                Retire(c);
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else
            {
                Send(o, "OnDisable");
                Send(o, "OnDestroy");
                o.destroyed = true;
            }
        }

        private static void RetireTree(Transform t)
        {
            foreach (Component c in t.gameObject.components.ToArray())
                Retire(c);
            foreach (Transform child in t.children.ToArray())
                RetireTree(child);
            t.gameObject.destroyed = true;
        }

        private static void Retire(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken)
                    Send(b, "OnDestroy");
                StopRoutines(b, r => true);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Registering a GameObject in Resources makes it an asset (a prefab): out of the scene,
        /// never woken, kept over scene loads and Reset.
        /// </summary>
        internal static void MakeAsset(GameObject g)
        {
            roots.Remove(g.transform);
            g.asset = true;
            assets.Add(g.transform);
            RefreshTree(g.transform);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in routines.FindAll(r => ReferenceEquals(r.owner, owner) && match(r)))
            {
                c.done = true;
                routines.Remove(c);
            }
        }

        private static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            c.frame = frame;
            if (!more || c.done)
            {
                c.done = true;
                routines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w)
                c.until = Time.time + w.seconds;
        }

        /// <summary>
        /// Clones a GameObject (or a component's GameObject) with its children the way Unity
        /// serializes them, then wakes the clone.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool world, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            hold++;
            GameObject source = GameObjectOf(original);
            GameObject copy = Build(source, null, map);
            foreach (KeyValuePair<object, object> pair in map)
                CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (world)
            {
                copy.transform.localPosition = position;
                copy.transform.localRotation = rotation;
            }
            else if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            hold--;
            RefreshTree(copy.transform);
            return (Object)map[original];
        }

        private static GameObject Build(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(source.name) { activeSelf = source.activeSelf };
            if (source.transform is RectTransform)
                g.AddComponent<RectTransform>();
            map[source] = g;
            map[source.transform] = g.transform;
            for (int i = 1; i < source.components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(source.components[i].GetType(), true);
                g.Attach(c);
                map[source.components[i]] = c;
            }
            if (parent != null)
                g.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children)
                Build(child.gameObject, g.transform, map);
            return g;
        }

        /// <summary>
        /// Fields Unity saves: public or [SerializeField], not readonly of a
        /// storable type.
        /// </summary>
        private static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && Storable(f.FieldType))
                        yield return f;
                }
            }
        }

        private static bool Storable(Type t)
        {
            if (t.IsArray)
                return Storable(t.GetElementType());
            if (IsList(t))
                return Storable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || IsSerializableClass(t);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Serialized(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        /// <summary>
        /// Objects inside the clone map to their copies, delegates bound to them are rebound;
        /// lists, arrays and [Serializable] class values are copied deep.
        /// </summary>
        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Delegate d:
                    return d.Target != null && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l when IsList(v.GetType()):
                    IList list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l)
                        list.Add(CopyValue(e, map));
                    return list;
            }
            if (!IsSerializableClass(v.GetType()))
                return v;
            object copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, map);
            return copy;
        }

        /// <summary>
        /// Gives null serialized strings, lists, arrays and [Serializable] class fields an empty
        /// value, as Unity's serializer does for new components and assets.
        /// </summary>
        internal static void InitSerialized(object o, int depth)
        {
            foreach (FieldInfo f in Serialized(o.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (v == null && t == typeof(string))
                    v = "";
                else if (v == null && t.IsArray)
                    v = Array.CreateInstance(t.GetElementType(), 0);
                else if (v == null && (IsList(t) || IsSerializableClass(t)) && depth < 7)
                    v = Activator.CreateInstance(t, true);
                f.SetValue(o, v);
                if (v != null && IsSerializableClass(t) && depth < 7)
                    InitSerialized(v, depth + 1);
            }
        }
    }

    /// <summary>
    /// Game time: time and deltaTime advance by the stepped real time multiplied by timeScale.
    /// </summary>
    public static class Time
    {
        internal static double elapsed;
        public static float timeScale = 1f;

        public static float time
        {
            get { return (float)elapsed; }
        }

        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// A running coroutine: its owner, its enumerator and what it waits for.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;

        internal Coroutine()
        {
        }

        internal bool Ready()
        {
            if (wait is WaitForSeconds)
                return Time.time >= until;
            return !(wait is WaitUntil u) || u.predicate();
        }
    }

    /// <summary>
    /// Yield to wait the given seconds of scaled time.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Yield to wait until the predicate is true; checked once a frame.
    /// </summary>
    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads scenes by name through the builders registered with Engine.RegisterScene.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the current frame (or of the next one, outside a frame).
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
    }
}
