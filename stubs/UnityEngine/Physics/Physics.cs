// Stand-in for Unity's Physics queries and physics step, written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Ray, line and sphere queries over the live colliders (Collider.live), filtered by layer mask,
    /// nearest first; shapes are taken as their bounding boxes. Each fixed step moves the rigidbodies
    /// and sends the trigger messages (hooked into PlayerLoop.FixedStepped by the first live collider
    /// or body). Every query overload funnels into the two full forms below.
    /// </summary>
    public static class Physics
    {
        /// <summary>Unity's default mask: every layer except "Ignore Raycast" (layer 2).</summary>
        private const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>Overlaps shallower than this count as touching, not entering.</summary>
        private const float Skin = 1e-4f;

        internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private static readonly Vector3[] Axes = { Vector3.right, Vector3.forward, Vector3.up };
        private static bool hooked;
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static readonly int[] ignoredLayers = new int[32];   // bit j of [i]: layers i and j pass through each other

        /// <summary>The two layers neither collide nor trigger, as the project's layer matrix says.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers[layer1] |= 1 << layer2;
            ignoredLayers[layer2] |= 1 << layer1;
        }

        private static bool Ignored(GameObject a, GameObject b)
        {
            return (ignoredLayers[a.layer] & (1 << b.layer)) != 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest collider the ray enters within maxDistance (not one it starts inside).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, null);
        }

        /// <summary>As Raycast, passing over the colliders that skip answers true for.</summary>
        internal static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, Predicate<Collider> skip)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude < 1e-12f) return false;
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (Collider c in Collider.live)
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (skip != null && skip(c))) continue;
                float near = 0f, far = float.PositiveInfinity;
                Bounds b = c.bounds;
                foreach (Vector3 ax in Axes)
                {
                    float o = Vector3.Dot(origin, ax), v = Vector3.Dot(d, ax), lo = Vector3.Dot(b.min, ax), hi = Vector3.Dot(b.max, ax);
                    if (Math.Abs(v) < 1e-9f) { if (o < lo || o > hi) far = -1f; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > 0f && near <= far && near <= maxDistance && (!found || near < hitInfo.distance))
                {
                    hitInfo = new RaycastHit(c, origin + d * near, near);
                    found = true;
                }
            }
            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask);
        }

        /// <summary>A ray from start towards end, as long as the line.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            Vector3 d = end - start;
            return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, ~0);
        }

        /// <summary>The colliders whose bounds reach within radius of position, nearest first.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Collider.live
                .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)
                .Select(c => (c, d: (c.bounds.ClosestPoint(position) - position).sqrMagnitude))
                .Where(p => p.d <= radius * radius)
                .OrderBy(p => p.d).Select(p => p.c).ToArray();
        }

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            PlayerLoop.FixedStepped += Step;
        }

        /// <summary>One fixed step: bodies move, then trigger messages for the pairs that touch.</summary>
        private static void Step()
        {
            foreach (Rigidbody body in Rigidbody.live.ToArray())
                if (body) body.Step(Time.fixedDeltaTime);

            var now = new HashSet<(Collider, Collider)>();
            Collider[] all = Collider.live.ToArray();
            // Each collider's box and body, found once a step rather than once a pair.
            Bounds[] box = all.Select(c => c.bounds).ToArray();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < all.Length; i++)
                for (int j = 0; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger || i == j || (b.isTrigger && j < i)) continue;
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController)) continue;
                    if ((ra != null && ra == rb) || Ignored(a.gameObject, b.gameObject) || !box[i].Intersects(box[j])) continue;
                    now.Add((a, b));
                }
            foreach (var pair in now)
            {
                if (!touching.Contains(pair)) Trigger(pair, "OnTriggerEnter");
                // From the step it enters on, as Unity, unless the enter put one side away.
                if (Collider.live.Contains(pair.Item1) && Collider.live.Contains(pair.Item2)) Trigger(pair, "OnTriggerStay");
            }
            foreach (var pair in touching)
                if (!now.Contains(pair) && Collider.live.Contains(pair.Item1) && Collider.live.Contains(pair.Item2)) Trigger(pair, "OnTriggerExit");
            touching = now;
        }

        private static void Trigger((Collider, Collider) pair, string message)
        {
            Send(pair.Item1.gameObject, message, pair.Item2);
            Send(pair.Item2.gameObject, message, pair.Item1);
        }

        /// <summary>A message to every component of the object, disabled behaviours included, as Unity sends physics messages.</summary>
        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (Component c in go.GetComponents<Component>()) Messages.Call(c, message, arg);
        }

        /// <summary>
        /// Moves a box by motion one axis at a time (x, z, then y), stopping each axis at the first solid
        /// collider it would enter (not those of self's hierarchy or an ignored layer, nor those it
        /// already overlaps).
        /// Answers the motion made; met gets the colliders it stopped against, flags the sides.
        /// </summary>
        internal static Vector3 Sweep(Bounds box, Vector3 motion, Transform self, List<Collider> met, out CollisionFlags flags)
        {
            flags = CollisionFlags.None;
            Vector3 done = Vector3.zero;
            foreach (Vector3 ax in Axes)
            {
                float m = Vector3.Dot(motion, ax);
                if (m == 0f) continue;
                Bounds from = Shift(box, done);
                var stops = new List<(Collider c, float at)>();
                foreach (Collider c in Collider.live)
                {
                    if (c.isTrigger || c.transform.IsChildOf(self) || Ignored(self.gameObject, c.gameObject)) continue;
                    Bounds cb = c.bounds;
                    if (!Overlap(Shift(from, ax * m), cb) || Overlap(from, cb)) continue;
                    float at = m > 0f ? Vector3.Dot(cb.min - from.max, ax) : Vector3.Dot(cb.max - from.min, ax);
                    if (Math.Abs(at) < Math.Abs(m)) m = at;
                    stops.Add((c, at));
                }
                foreach (var s in stops)
                    if (Math.Abs(s.at - m) <= Skin) met.Add(s.c);
                if (stops.Count > 0)
                    flags |= ax != Vector3.up ? CollisionFlags.Sides : (Vector3.Dot(motion, ax) < 0f ? CollisionFlags.Below : CollisionFlags.Above);
                done = done + ax * m;
            }
            return done;
        }

        private static Bounds Shift(Bounds b, Vector3 by)
        {
            return new Bounds(b.center + by, b.size);
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 alo = a.min, ahi = a.max, blo = b.min, bhi = b.max;
            return alo.x < bhi.x - Skin && ahi.x > blo.x + Skin && alo.y < bhi.y - Skin && ahi.y > blo.y + Skin
                && alo.z < bhi.z - Skin && ahi.z > blo.z + Skin;
        }
    }
}
