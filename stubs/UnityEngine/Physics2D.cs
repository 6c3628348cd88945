// Stand-in for Unity's 2D physics (the engine is not on this machine): axis-aligned bounds of Box, Polygon
// and Circle colliders with their object's scale; dynamic bodies fall with gravity x gravityScale and are
// stopped by solid colliders; trigger and collision enter/stay/exit go to both objects; Raycast and
// OverlapBox(All) with layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
    public enum ForceMode2D { Force, Impulse }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual Vector2 LocalSize => Vector2.one;
        internal virtual Vector2 LocalCenter => offset;
        /// <summary>
        /// Every shape, circles and polygons included, is reduced to this axis-aligned box. The
        /// transform's rotation moves only the box's centre and never turns the box, while Unity
        /// collides the true shapes.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = LocalSize;
                Vector3 c = transform.TransformPoint(LocalCenter);
                return new Bounds(c, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        /// <summary>
        /// Stored but never read, so the box keeps its plain size, while Unity grows and rounds the
        /// box by edgeRadius.
        /// </summary>
        public float edgeRadius { get; set; }
        internal override Vector2 LocalSize => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 LocalSize => new Vector2(radius * 2, radius * 2);
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        public int pathCount { get; set; } = 1;
        /// <summary>
        /// The index is ignored and the single point array is replaced, unlike Unity, which sets
        /// path i of pathCount paths.
        /// </summary>
        public void SetPath(int i, Vector2[] path) { points = path; }
        internal override Vector2 LocalSize => new Vector2(points.Max(p => p.x) - points.Min(p => p.x), points.Max(p => p.y) - points.Min(p => p.y));
        internal override Vector2 LocalCenter => offset + new Vector2((points.Max(p => p.x) + points.Min(p => p.x)) / 2, (points.Max(p => p.y) + points.Min(p => p.y)) / 2);
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        public bool simulated { get; set; } = true;
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? f / mass : f * Time.fixedDeltaTime / mass;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; } = new ContactPoint2D[0];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public const int DefaultRaycastLayers = ~4;
        public static bool queriesHitTriggers { get; set; } = true;
        const float Skin = 0.001f;
        const float Friction = 0.4f;
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static bool Overlaps(Bounds a, Bounds b) =>
            a.max.x > b.min.x + Skin && a.min.x < b.max.x - Skin && a.max.y > b.min.y + Skin && a.min.y < b.max.y - Skin;

        static List<Collider2D> Colliders() => Engine.ActiveObjects().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
        static bool InMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        /// <summary>
        /// angle is ignored, so the box is never rotated as it would be in Unity.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) =>
            OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            var box = new Bounds(point, new Vector3(Math.Abs(size.x), Math.Abs(size.y), 0));
            return Colliders().Where(c => InMask(c, layerMask) && (queriesHitTriggers || !c.isTrigger) && Overlaps(box, c.bounds)).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = default;
            float bestT = float.PositiveInfinity;
            foreach (var c in Colliders())
            {
                if (!InMask(c, layerMask) || (!queriesHitTriggers && c.isTrigger)) continue;
                Bounds b = c.bounds;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, out float t0x, out float t1x) || !Slab(origin.y, d.y, b.min.y, b.max.y, out float t0y, out float t1y)) continue;
                float tin = Math.Max(t0x, t0y), tout = Math.Min(t1x, t1y);
                if (tout < Math.Max(tin, 0) || tin > distance) continue;
                float t = Math.Max(tin, 0);
                if (t >= bestT) continue;
                bestT = t;
                Vector2 normal = t0x > t0y ? new Vector2(-Math.Sign(d.x), 0) : new Vector2(0, -Math.Sign(d.y));
                best = new RaycastHit2D { collider = c, point = origin + d * t, normal = normal, distance = t, fraction = distance > 0 && !float.IsInfinity(distance) ? t / distance : 0 };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, out float t0, out float t1)
        {
            if (Math.Abs(d) < 1e-8f) { t0 = float.NegativeInfinity; t1 = float.PositiveInfinity; return o >= min && o <= max; }
            float a = (min - o) / d, b = (max - o) / d;
            t0 = Math.Min(a, b); t1 = Math.Max(a, b);
            return true;
        }

        /// <summary>One fixed step: moves dynamic bodies against solid colliders, then sends the contact messages.</summary>
        internal static void Step(float dt)
        {
            var all = Colliders();
            var solids = all.Where(c => !c.isTrigger).ToList();
            var bodies = Engine.ActiveObjects().Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null && b.simulated).ToList();
            var contacts = new Dictionary<(Collider2D, Collider2D), Vector2>();
            foreach (var body in bodies.Where(b => b.bodyType == RigidbodyType2D.Dynamic))
            {
                var own = body.GetComponentsInChildren<Collider2D>().Where(c => c.enabled && !c.isTrigger).ToList();
                // Bodies only stop against other colliders as if against walls: they never push
                // each other, bounce or rotate, and mass plays no part in contact here, unlike
                // Unity.
                body.velocity += gravity * body.gravityScale * dt;
                Vector2 v = body.velocity;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
                var others = solids.Where(s => s.attachedRigidbody != body).ToList();
                v.x = MoveAxis(body, own, others, v.x * dt, 0, contacts) / dt;
                float fall = v.y * dt, moved = MoveAxis(body, own, others, fall, 1, contacts);
                v.y = moved / dt;
                // resting on ground: friction (Box2D's default 0.4) slows what is not driven each frame
                if (fall < 0 && moved > fall + 1e-6f) v.x = Mathf.MoveTowards(v.x, 0, Friction * Math.Abs(gravity.y * body.gravityScale) * dt);
                body.velocity = v;
            }
            foreach (var body in bodies.Where(b => b.bodyType == RigidbodyType2D.Kinematic))
                body.position += body.velocity * dt;

            // trigger pairs: one side a trigger, one side under a rigidbody
            var now = new HashSet<(Collider2D, Collider2D)>();
            var moving = all.Where(c => c.attachedRigidbody != null).ToList();
            foreach (var a in moving)
                foreach (var b in all)
                {
                    if (a == b || a.attachedRigidbody == b.attachedRigidbody || !(a.isTrigger || b.isTrigger)) continue;
                    if (Overlaps(a.bounds, b.bounds)) now.Add(Order(a, b));
                }
            foreach (var k in contacts.Keys) now.Add(Order(k.Item1, k.Item2));
            foreach (var pair in now)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                Send(pair, touching.Contains(pair) ? (trigger ? "OnTriggerStay2D" : "OnCollisionStay2D") : (trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D"), trigger, contacts);
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (pair.Item1 == null || pair.Item2 == null) continue;
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                Send(pair, trigger ? "OnTriggerExit2D" : "OnCollisionExit2D", trigger, contacts);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static (Collider2D, Collider2D) Order(Collider2D a, Collider2D b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        static void Send((Collider2D a, Collider2D b) pair, string message, bool trigger, Dictionary<(Collider2D, Collider2D), Vector2> contacts)
        {
            if (trigger)
            {
                Engine.SendPhysicsMessage(pair.a.gameObject, message, pair.b);
                if (pair.a == null || pair.b == null) return;
                Engine.SendPhysicsMessage(pair.b.gameObject, message, pair.a);
                return;
            }
            contacts.TryGetValue(pair, out Vector2 n);
            if (!contacts.ContainsKey(pair) && contacts.TryGetValue((pair.b, pair.a), out Vector2 m)) n = -m;
            Vector2 rel = (pair.b.attachedRigidbody?.velocity ?? Vector2.zero) - (pair.a.attachedRigidbody?.velocity ?? Vector2.zero);
            Engine.SendPhysicsMessage(pair.a.gameObject, message, new Collision2D { collider = pair.b, otherCollider = pair.a, relativeVelocity = rel,
                contacts = new[] { new ContactPoint2D { point = pair.a.transform.position, normal = -n } } });
            if (pair.a == null || pair.b == null) return;
            Engine.SendPhysicsMessage(pair.b.gameObject, message, new Collision2D { collider = pair.a, otherCollider = pair.b, relativeVelocity = -rel,
                contacts = new[] { new ContactPoint2D { point = pair.b.transform.position, normal = n } } });
        }

        /// <summary>Moves the body along one axis as far as the solids allow; returns the distance moved.</summary>
        static float MoveAxis(Rigidbody2D body, List<Collider2D> own, List<Collider2D> solids, float delta, int axis, Dictionary<(Collider2D, Collider2D), Vector2> contacts)
        {
            if (own.Count == 0) { Shift(body, delta, axis); return delta; }
            float allowed = delta;
            foreach (var mine in own)
            {
                Bounds m = mine.bounds;
                foreach (var s in solids)
                {
                    Bounds o = s.bounds;
                    // must overlap on the other axis
                    int other = 1 - axis;
                    if (!(m.max[other] > o.min[other] + Skin && m.min[other] < o.max[other] - Skin)) continue;
                    if (delta > 0 && m.max[axis] <= o.min[axis] + Skin)
                    {
                        float gap = o.min[axis] - m.max[axis];
                        if (gap <= allowed + Skin) { allowed = Math.Max(0, Math.Min(allowed, gap)); contacts[(mine, s)] = axis == 0 ? Vector2.left : Vector2.down; }
                    }
                    else if (delta < 0 && m.min[axis] >= o.max[axis] - Skin)
                    {
                        float gap = o.max[axis] - m.min[axis];
                        if (gap >= allowed - Skin) { allowed = Math.Min(0, Math.Max(allowed, gap)); contacts[(mine, s)] = axis == 0 ? Vector2.right : Vector2.up; }
                    }
                }
            }
            Shift(body, allowed, axis);
            return allowed;
        }

        static void Shift(Rigidbody2D body, float d, int axis)
        {
            Vector3 p = body.transform.position;
            p[axis] += d;
            body.transform.position = p;
        }
    }
}
