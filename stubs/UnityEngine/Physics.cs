// Stand-in for Unity's physics: box colliders, triggers, Rigidbody velocity and Physics.Raycast (no simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box of the given size, centred at the transform's position plus center.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        internal Vector3 Min
        {
            get { return transform.position + center - size * 0.5f; }
        }

        internal Vector3 Max
        {
            get { return transform.position + center + size * 0.5f; }
        }
    }

    /// <summary>
    /// Box collider; the box itself is the Collider's.
    /// </summary>
    public class BoxCollider : Collider
    {
    }

    /// <summary>
    /// Body that only keeps a velocity; forces add to it.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force)
        {
            velocity += force;
        }
    }

    /// <summary>
    /// A half-line from origin along a normalized direction.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    /// <summary>
    /// Where a ray met a collider.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider ? collider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return collider ? collider.GetComponentInParent<Rigidbody>() : null; }
        }
    }

    /// <summary>
    /// Ray queries and trigger messages over the colliders active in the hierarchy.
    /// </summary>
    public static class Physics
    {
        internal static Dictionary<(int, int), (Collider a, Collider b)> touching = new Dictionary<(int, int), (Collider a, Collider b)>();

        private static List<Collider> Live()
        {
            List<Collider> list = new List<Collider>();
            foreach (Component c in Engine.all)
            {
                if (c is Collider col && !c.destroyed && c.gameObject.activeInHierarchy)
                    list.Add(col);
            }
            return list;
        }

        /// <summary>
        /// Nearest collider the ray enters (triggers included); a ray starting inside a box does not hit it.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            foreach (Collider c in Live())
            {
                Vector3 min = c.Min, max = c.Max;
                float near = 0f, far = float.PositiveInfinity;
                int axis = -1;
                for (int k = 0; k < 3 && near <= far; k++)
                {
                    float o = ray.origin[k], d = ray.direction[k];
                    if (d == 0f)
                    {
                        if (o < min[k] || o > max[k])
                            far = -1f;
                        continue;
                    }
                    float t1 = (min[k] - o) / d, t2 = (max[k] - o) / d;
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        axis = k;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far || axis < 0 || hitInfo.collider && near >= hitInfo.distance)
                    continue;
                Vector3 normal = Vector3.zero;
                normal[axis] = -Math.Sign(ray.direction[axis]);
                hitInfo = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near, normal = normal };
            }
            return hitInfo.collider;
        }

        /// <summary>
        /// Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit(Collider other) to both objects of
        /// every overlapping pair in which one collider is a trigger. A pair broken by deactivating
        /// or destroying one side gets no exit, as in Unity.
        /// </summary>
        internal static void SendTriggers()
        {
            List<Collider> cols = Live();
            Dictionary<(int, int), (Collider a, Collider b)> now = new Dictionary<(int, int), (Collider a, Collider b)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b))
                        now[(a.id, b.id)] = (a, b);
                }
            }
            foreach (KeyValuePair<(int, int), (Collider a, Collider b)> p in now)
                Tell(p.Value.a, p.Value.b, touching.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (KeyValuePair<(int, int), (Collider a, Collider b)> p in touching)
            {
                if (!now.ContainsKey(p.Key))
                    Tell(p.Value.a, p.Value.b, "OnTriggerExit");
            }
            touching = now;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        private static void Tell(Collider a, Collider b, string message)
        {
            if (!Present(a) || !Present(b))
                return;
            foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>())
                Engine.Send(m, message, b);
            foreach (MonoBehaviour m in b.GetComponents<MonoBehaviour>())
                Engine.Send(m, message, a);
        }

        private static bool Present(Collider c)
        {
            return c && c.gameObject.activeInHierarchy;
        }
    }
}
