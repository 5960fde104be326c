// Stand-in for the Unity engine's physics: ray and overlap queries on the colliders' world bounds, and trigger messages each fixed step.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool queriesHitTriggers { get; set; } = true;

        // ---- Ray queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero)
            {
                return false;
            }
            bool found = false;
            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask))
                {
                    continue;
                }
                float t;
                Vector3 normal;
                if (IntersectRay(c.bounds, origin, dir, out t, out normal) && t <= maxDistance && (!found || t < hitInfo.distance))
                {
                    hitInfo = MakeHit(c, origin, dir, t, normal);
                    found = true;
                }
            }
            return found;
        }

        // ---- Triggers ----

        private struct Pair
        {
            public Collider a;
            public Collider b;
        }

        private class Body
        {
            public Collider collider;
            public Bounds bounds;
            public Component owner;
        }

        // Pairs overlapping at the last step, keyed by the two instance ids (lower first).
        private static Dictionary<(int, int), Pair> overlapping = new Dictionary<(int, int), Pair>();

        /// <summary>
        /// Called by the engine once per frame before Update. Sends OnTriggerEnter / OnTriggerStay / OnTriggerExit
        /// for each pair where one collider is a trigger, the bounds overlap and one side has a Rigidbody or
        /// CharacterController (on itself or a parent). A collider that is destroyed, disabled or deactivated
        /// while overlapping gets no OnTriggerExit, as in Unity.
        /// </summary>
        internal static void FixedStep()
        {
            List<Body> all = new List<Body>();
            List<Body> triggers = new List<Body>();
            foreach (Collider c in LiveColliders())
            {
                Body body = new Body();
                body.collider = c;
                body.bounds = c.bounds;
                body.owner = Owner(c);
                all.Add(body);
                if (c.isTrigger)
                {
                    triggers.Add(body);
                }
            }

            Dictionary<(int, int), Pair> now = new Dictionary<(int, int), Pair>();
            foreach (Body t in triggers)
            {
                int tid = t.collider.GetInstanceID();
                foreach (Body o in all)
                {
                    if (o == t || (o.owner == null && t.owner == null))
                    {
                        continue;
                    }
                    if (o.collider.gameObject == t.collider.gameObject || (o.owner != null && o.owner == t.owner))
                    {
                        continue;
                    }
                    int oid = o.collider.GetInstanceID();
                    // Two triggers meet twice in this loop; count the pair once.
                    if (o.collider.isTrigger && oid < tid)
                    {
                        continue;
                    }
                    if (!Overlaps(t.bounds, o.bounds))
                    {
                        continue;
                    }
                    (int, int) key = tid < oid ? (tid, oid) : (oid, tid);
                    Pair pair = new Pair();
                    pair.a = tid < oid ? t.collider : o.collider;
                    pair.b = tid < oid ? o.collider : t.collider;
                    now[key] = pair;
                }
            }

            List<Pair> exits = new List<Pair>();
            foreach (KeyValuePair<(int, int), Pair> entry in overlapping)
            {
                if (!now.ContainsKey(entry.Key))
                {
                    exits.Add(entry.Value);
                }
            }
            Dictionary<(int, int), Pair> previous = overlapping;
            overlapping = now;

            foreach (Pair p in exits)
            {
                // Gone, disabled or inactive colliders are dropped silently.
                if (p.a.IsLive() && p.b.IsLive())
                {
                    SendPair("OnTriggerExit", p);
                }
            }
            foreach (KeyValuePair<(int, int), Pair> entry in now)
            {
                SendPair(previous.ContainsKey(entry.Key) ? "OnTriggerStay" : "OnTriggerEnter", entry.Value);
            }
        }

        private static void SendPair(string message, Pair p)
        {
            Send(message, p.a, p.b);
            Send(message, p.b, p.a);
        }

        /// <summary>Sends to the collider's object, and to its Rigidbody's object when that is a parent.</summary>
        private static void Send(string message, Collider to, Collider other)
        {
            if (!to.IsLive() || !other)
            {
                return;
            }
            GameObject target = to.gameObject;
            Rigidbody rb = to.attachedRigidbody;
            GameObject rbObject = rb ? rb.gameObject : null;
            target.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            if (rbObject && rbObject != target && rbObject.activeInHierarchy && to && other)
            {
                rbObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>The Rigidbody or CharacterController the collider moves with, or null for a static collider.</summary>
        private static Component Owner(Collider c)
        {
            Rigidbody rb = c.GetComponentInParent<Rigidbody>();
            if (rb)
            {
                return rb;
            }
            CharacterController cc = c as CharacterController;
            if (cc == null)
            {
                cc = c.GetComponentInParent<CharacterController>();
            }
            return cc ? cc : null;
        }

        // ---- Helpers ----

        /// <summary>Enabled colliders on active objects, gathered once per call.</summary>
        internal static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in GameObject.AllGameObjects())
            {
                if (!go || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c && c.enabled)
                    {
                        list.Add(c);
                    }
                }
            }
            return list;
        }

        private static bool InMask(Collider c, int layerMask)
        {
            if (!queriesHitTriggers && c.isTrigger)
            {
                return false;
            }
            int layer = c.gameObject.layer;
            return layer >= 0 && layer < 32 && (layerMask & (1 << layer)) != 0;
        }

        private static bool Overlaps(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && amax.x >= bmin.x
                && amin.y <= bmax.y && amax.y >= bmin.y
                && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        private static RaycastHit MakeHit(Collider c, Vector3 origin, Vector3 dir, float t, Vector3 normal)
        {
            RaycastHit hit = new RaycastHit();
            hit.m_Collider = c;
            hit.distance = t;
            hit.point = origin + dir * t;
            hit.normal = normal;
            return hit;
        }

        /// <summary>
        /// Slab test of a ray (unit direction) against a box. A ray that starts inside the box misses it, as in Unity;
        /// one that starts on its surface and goes in hits at distance 0.
        /// </summary>
        private static bool IntersectRay(Bounds b, Vector3 o, Vector3 d, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 min = b.min;
            Vector3 max = b.max;
            float tmin = float.NegativeInfinity;
            float tmax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : (i == 1 ? o.y : o.z);
                float di = i == 0 ? d.x : (i == 1 ? d.y : d.z);
                float lo = i == 0 ? min.x : (i == 1 ? min.y : min.z);
                float hi = i == 0 ? max.x : (i == 1 ? max.y : max.z);
                if (Mathf.Abs(di) < 1e-8f)
                {
                    if (oi < lo || oi > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di;
                float t2 = (hi - oi) / di;
                float enter = Mathf.Min(t1, t2);
                float exit = Mathf.Max(t1, t2);
                if (enter > tmin)
                {
                    tmin = enter;
                    axis = i;
                    sign = di > 0f ? -1f : 1f;
                }
                if (exit < tmax)
                {
                    tmax = exit;
                }
                if (tmin > tmax)
                {
                    return false;
                }
            }
            if (axis < 0 || tmin < 0f)
            {
                return false;
            }
            distance = tmin;
            normal = axis == 0 ? new Vector3(sign, 0f, 0f) : (axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign));
            return true;
        }
    }
}
