// Stand-in for Unity's 2D physics: queries over the enabled circle and box colliders of active
// objects (boxes turn with their object), layer masks over the table the start sets, and trigger
// messages (Enter, Stay each physics step, Exit) for overlapping pairs where one is a trigger.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        internal static string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        [SerializeField] int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(layerNames, layerName); }

        public static string LayerToName(int layer) { return layer >= 0 && layer < layerNames.Length ? layerNames[layer] : string.Empty; }

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (var n in names)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal bool Usable { get { return !destroyed && enabled && gameObjectValue.live && gameObjectValue.activeInHierarchy; } }

        internal Vector2 Center { get { return transform.TransformPoint(offset); } }

        internal float Angle { get { return transform.rotation.eulerAngles.z * Mathf.Deg2Rad; } }

        // Half size along the collider's own axes (a circle's radius in both).
        internal abstract Vector2 HalfSize { get; }

        internal abstract bool IsCircle { get; }

        public Bounds bounds
        {
            get
            {
                var h = HalfSize;
                // A box gets a square whose side is twice its half-diagonal, whatever its
                // rotation, so its bounds are larger than Unity's, which fit the rotated box
                // tightly. For example, an unrotated box with half size (1, 0.5) gives r = √1.25 ≈
                // 1.118, so about 2.24 by 2.24 instead of 2 by 1.
                float r = IsCircle ? h.x : Mathf.Sqrt(h.x * h.x + h.y * h.y);
                return new Bounds(Center, new Vector3(2 * r, 2 * r, 0));
            }
        }

        internal Vector2 ToLocal(Vector2 p)
        {
            var d = p - Center;
            float a = -Angle, c = Mathf.Cos(a), s = Mathf.Sin(a);
            return new Vector2(d.x * c - d.y * s, d.x * s + d.y * c);
        }

        internal Vector2 ToWorldDir(Vector2 d)
        {
            float a = Angle, c = Mathf.Cos(a), s = Mathf.Sin(a);
            return new Vector2(d.x * c - d.y * s, d.x * s + d.y * c);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 HalfSize
        {
            get
            {
                var s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                return new Vector2(r, r);
            }
        }

        internal override bool IsCircle { get { return true; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfSize
        {
            get
            {
                var s = transform.lossyScale;
                return new Vector2(size.x * Mathf.Abs(s.x) / 2, size.y * Mathf.Abs(s.y) / 2);
            }
        }

        internal override bool IsCircle { get { return false; } }
    }

    public struct RaycastHit2D
    {
        /// <summary>
        /// Only the collider and the distance are recorded. Unity's hit also carries the point,
        /// normal and fraction.
        /// </summary>
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<int> ignoredLayerPairs = new HashSet<int>();
        static readonly HashSet<Pair> touching = new HashSet<Pair>();

        struct Pair : IEquatable<Pair>
        {
            public Collider2D a, b;
            public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
            public override int GetHashCode() { return a.GetInstanceID() * 397 ^ b.GetInstanceID(); }
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int key1 = layer1 * 32 + layer2, key2 = layer2 * 32 + layer1;
            if (ignore)
            {
                ignoredLayerPairs.Add(key1);
                ignoredLayerPairs.Add(key2);
            }
            else
            {
                ignoredLayerPairs.Remove(key1);
                ignoredLayerPairs.Remove(key2);
            }
        }

        static IEnumerable<Collider2D> Candidates(int layerMask)
        {
            return UnityPlayer.colliders.Where(c => c.Usable && (layerMask & (1 << c.gameObjectValue.layer)) != 0).ToList();
        }

        // Signed distance from a point to the collider's edge (negative inside).
        internal static float Distance(Collider2D c, Vector2 p)
        {
            var h = c.HalfSize;
            if (c.IsCircle) return (p - c.Center).magnitude - h.x;
            var l = c.ToLocal(p);
            float dx = Mathf.Abs(l.x) - h.x, dy = Mathf.Abs(l.y) - h.y;
            if (dx <= 0 && dy <= 0) return Mathf.Max(dx, dy);
            return new Vector2(Mathf.Max(dx, 0), Mathf.Max(dy, 0)).magnitude;
        }

        static Vector2[] Corners(Collider2D c)
        {
            var h = c.HalfSize;
            var ctr = c.Center;
            return new[] { new Vector2(h.x, h.y), new Vector2(-h.x, h.y), new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y) }
                .Select(v => ctr + c.ToWorldDir(v)).ToArray();
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.IsCircle) return Distance(b, a.Center) <= a.HalfSize.x;
            if (b.IsCircle) return Distance(a, b.Center) <= b.HalfSize.x;
            var ca = Corners(a);
            var cb = Corners(b);
            foreach (var axis in new[] { ca[0] - ca[1], ca[1] - ca[2], cb[0] - cb[1], cb[1] - cb[2] })
            {
                float aMin = ca.Min(p => Vector2.Dot(p, axis)), aMax = ca.Max(p => Vector2.Dot(p, axis));
                float bMin = cb.Min(p => Vector2.Dot(p, axis)), bMax = cb.Max(p => Vector2.Dot(p, axis));
                if (aMax < bMin || bMax < aMin) return false;
            }
            return true;
        }

        static bool OverlapBox(Collider2D c, Vector2 min, Vector2 max)
        {
            var centre = (min + max) / 2;
            var half = (max - min) / 2;
            half = new Vector2(Mathf.Abs(half.x), Mathf.Abs(half.y));
            if (c.IsCircle)
            {
                var p = c.Center;
                var closest = new Vector2(Mathf.Clamp(p.x, centre.x - half.x, centre.x + half.x), Mathf.Clamp(p.y, centre.y - half.y, centre.y + half.y));
                return (closest - p).magnitude <= c.HalfSize.x;
            }
            foreach (var corner in Corners(c))
                if (Mathf.Abs(corner.x - centre.x) <= half.x && Mathf.Abs(corner.y - centre.y) <= half.y) return true;
            var b = c.bounds;
            return Mathf.Abs(b.center.x - centre.x) <= half.x + b.extents.x && Mathf.Abs(b.center.y - centre.y) <= half.y + b.extents.y
                && Distance(c, new Vector2(Mathf.Clamp(c.Center.x, centre.x - half.x, centre.x + half.x), Mathf.Clamp(c.Center.y, centre.y - half.y, centre.y + half.y))) <= 0;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Candidates(layerMask).Where(c => Distance(c, point) <= radius).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
        {
            var min = new Vector2(Mathf.Min(pointA.x, pointB.x), Mathf.Min(pointA.y, pointB.y));
            var max = new Vector2(Mathf.Max(pointA.x, pointB.x), Mathf.Max(pointA.y, pointB.y));
            return Candidates(layerMask).Where(c => OverlapBox(c, min, max)).ToArray();
        }

        // Distance along the ray to the shape grown by 'grow', or -1 when it misses.
        static float Cast(Collider2D c, Vector2 origin, Vector2 dir, float grow)
        {
            var h = c.HalfSize;
            if (c.IsCircle)
            {
                float r = h.x + grow;
                var m = origin - c.Center;
                float b = Vector2.Dot(m, dir), cc = Vector2.Dot(m, m) - r * r;
                if (cc <= 0) return 0;
                float disc = b * b - cc;
                if (b > 0 || disc < 0) return -1;
                return -b - Mathf.Sqrt(disc);
            }
            var o = c.ToLocal(origin);
            var d = c.ToLocal(origin + dir) - o;
            float hx = h.x + grow, hy = h.y + grow, tMin = 0, tMax = float.MaxValue;
            if (!Slab(o.x, d.x, hx, ref tMin, ref tMax) || !Slab(o.y, d.y, hy, ref tMin, ref tMax)) return -1;
            return tMin;
        }

        static bool Slab(float o, float d, float h, ref float tMin, ref float tMax)
        {
            if (Mathf.Abs(d) < 1e-8f) return Mathf.Abs(o) <= h;
            float t1 = (-h - o) / d, t2 = (h - o) / d;
            if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
            tMin = Mathf.Max(tMin, t1);
            tMax = Mathf.Min(tMax, t2);
            return tMin <= tMax;
        }

        static RaycastHit2D[] CastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Candidates(layerMask))
            {
                float t = Cast(c, origin, dir, radius);
                if (t >= 0 && t <= distance) hits.Add(new RaycastHit2D { collider = c, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return CastAll(origin, 0, direction, distance, layerMask);
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return CastAll(origin, radius, direction, distance, layerMask).FirstOrDefault();
        }

        /// <summary>One physics step: trigger messages for the pairs that touch.</summary>
        internal static void Step()
        {
            var active = UnityPlayer.colliders.Where(c => c.Usable)
                .Select(c => new { c, b = c.bounds }).OrderBy(x => x.b.min.x).ToList();
            var now = new HashSet<Pair>();
            for (int i = 0; i < active.Count; i++)
            {
                var a = active[i];
                for (int j = i + 1; j < active.Count && active[j].b.min.x <= a.b.max.x; j++)
                {
                    var b = active[j];
                    // Here a pair only needs one of its colliders to be a trigger. Unity also
                    // needs a Rigidbody2D on one of the two objects before it sends any trigger
                    // message.
                    if (!a.c.isTrigger && !b.c.isTrigger) continue;
                    if (a.c.gameObjectValue == b.c.gameObjectValue) continue;
                    if (ignoredLayerPairs.Contains(a.c.gameObjectValue.layer * 32 + b.c.gameObjectValue.layer)) continue;
                    if (a.b.min.y > b.b.max.y || b.b.min.y > a.b.max.y || !Overlap(a.c, b.c)) continue;
                    var pair = a.c.GetInstanceID() < b.c.GetInstanceID() ? new Pair { a = a.c, b = b.c } : new Pair { a = b.c, b = a.c };
                    now.Add(pair);
                }
            }
            foreach (var p in touching.ToList())
                if (!now.Contains(p))
                {
                    touching.Remove(p);
                    Send(p, "OnTriggerExit2D");
                }
            foreach (var p in now)
                Send(p, touching.Add(p) ? "OnTriggerEnter2D" : "OnTriggerStay2D");
        }

        static void Send(Pair p, string message)
        {
            if (!p.a.destroyed && !p.b.destroyed && p.a.Usable && p.b.Usable)
            {
                UnityPlayer.SendMessage(p.a.gameObjectValue, message, p.b);
                if (!p.b.destroyed && p.b.Usable) UnityPlayer.SendMessage(p.b.gameObjectValue, message, p.a);
            }
            else if (message == "OnTriggerExit2D")
            {
                if (!p.a.gameObjectValue.destroyed) UnityPlayer.SendMessage(p.a.gameObjectValue, message, p.b);
                if (!p.b.gameObjectValue.destroyed) UnityPlayer.SendMessage(p.b.gameObjectValue, message, p.a);
            }
        }

        internal static void ResetState()
        {
            touching.Clear();
        }
    }
}
