// Stand-in for Unity's API: plain 2D physics (bodies, box colliders, raycasts, trigger and collision messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        RigidbodyType2D type;

        public RigidbodyType2D bodyType
        {
            get => type;
            set { type = value; if (value == RigidbodyType2D.Static) velocity = Vector2.zero; }
        }

        public bool isKinematic
        {
            get => type == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (type != RigidbodyType2D.Dynamic) return;
            // Mass is not modelled, so a force or impulse changes velocity as if the mass were
            // one, unlike Unity, which divides by the body's mass.
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        }
    }

    /// <summary>Every collider is a box: size and offset, turned with its object's rotation.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal bool Live => !destroyed && enabled && gameObject.InScene && gameObject.activeInHierarchy;

        /// <summary>
        /// Gives the axis-aligned bounds of the turned box and ignores the transform's scale,
        /// unlike Unity, which tests the turned box itself and scales it with the object.
        /// </summary>
        internal (Vector2 min, Vector2 max) Box()
        {
            Vector2 center = transform.position + transform.rotation * new Vector3(offset.x, offset.y, 0);
            Vector3 half = transform.rotation * new Vector3(size.x / 2, size.y / 2, 0);
            Vector3 half2 = transform.rotation * new Vector3(size.x / 2, -size.y / 2, 0);
            var extent = new Vector2(Math.Max(Math.Abs(half.x), Math.Abs(half2.x)), Math.Max(Math.Abs(half.y), Math.Abs(half2.y)));
            return (center - extent, center + extent);
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Clear() => contacts.Clear();

        static bool InMask(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        /// <summary>The nearest enabled collider on an active object of a layer in the mask, triggers included.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            // The default mask of -1 takes every layer, in OverlapCircleAll too, unlike Unity,
            // whose default leaves out the Ignore Raycast layer.
            Vector2 dir = direction.normalized;
            var best = new RaycastHit2D();
            float bestDistance = float.PositiveInfinity;
            foreach (Collider2D c in Engine.colliders)
            {
                if (!c.Live || !InMask(c, layerMask)) continue;
                var (min, max) = c.Box();
                float near = 0f, far = distance;
                if (!Slab(origin.x, dir.x, min.x, max.x, ref near, ref far) || !Slab(origin.y, dir.y, min.y, max.y, ref near, ref far)) continue;
                if (near < bestDistance)
                {
                    bestDistance = near;
                    best = new RaycastHit2D { collider = c };
                }
            }
            return best;
        }

        static bool Slab(float origin, float dir, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(dir) < 1e-6f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            var found = new List<Collider2D>();
            foreach (Collider2D c in Engine.colliders)
            {
                if (!c.Live || !InMask(c, layerMask)) continue;
                var (min, max) = c.Box();
                float dx = point.x - Mathf.Clamp(point.x, min.x, max.x), dy = point.y - Mathf.Clamp(point.y, min.y, max.y);
                if (dx * dx + dy * dy <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        static bool IsDynamic(Rigidbody2D rb) => rb != null && rb.bodyType == RigidbodyType2D.Dynamic;

        /// <summary>
        /// Moves the bodies, finds the overlapping pairs (one side Dynamic), pushes Dynamic bodies out of solid
        /// colliders that are not Dynamic, then sends the Enter, Stay and Exit messages.
        /// </summary>
        internal static void Step(float dt)
        {
            var moved = new Dictionary<Rigidbody2D, Vector2>();
            foreach (Rigidbody2D rb in Engine.bodies.ToArray())
            {
                if (rb.destroyed || !rb.gameObject.InScene || !rb.gameObject.activeInHierarchy || rb.bodyType == RigidbodyType2D.Static) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * rb.gravityScale * dt;
                Vector2 step = rb.velocity * dt;
                rb.transform.position += (Vector3)step;
                moved[rb] = step;
            }

            var live = Engine.colliders.FindAll(c => c.Live);
            var body = new Dictionary<Collider2D, Rigidbody2D>();
            foreach (Collider2D c in live) body[c] = c.attachedRigidbody;

            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var solids = new List<(Collider2D dynamicSide, Collider2D other)>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider2D a = live[i];
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D b = live[j];
                    Rigidbody2D ra = body[a], rb = body[b];
                    bool dynA = IsDynamic(ra), dynB = IsDynamic(rb);
                    if (!dynA && !dynB) continue;
                    if (ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!Overlap(a, b, trigger ? 0f : -0.001f)) continue;
                    now[(a, b)] = trigger;
                    // Two Dynamic solids that overlap get collision messages, but neither is
                    // pushed out, unlike Unity, which separates them.
                    if (!trigger && dynA != dynB) solids.Add(dynA ? (a, b) : (b, a));
                }
            }

            foreach (var (d, other) in solids) PushOut(d, other, body[d], moved, body[other]);

            var previous = contacts;
            contacts = now;
            foreach (var pair in now)
            {
                string phase = previous.ContainsKey(pair.Key) ? "Stay" : "Enter";
                Send(pair.Key.Item1, pair.Key.Item2, pair.Value, phase);
            }
            foreach (var pair in previous)
            {
                if (!now.ContainsKey(pair.Key)) Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
            }
        }

        static bool Overlap(Collider2D a, Collider2D b, float margin)
        {
            var (aMin, aMax) = a.Box();
            var (bMin, bMax) = b.Box();
            return aMin.x < bMax.x - margin && bMin.x < aMax.x - margin && aMin.y < bMax.y - margin && bMin.y < aMax.y - margin;
        }

        /// <summary>
        /// Pushes out sideways only a body that came in from the side; any other is pushed up or down, so that two
        /// solids side by side hold a body that sinks into both as one would.
        /// </summary>
        static void PushOut(Collider2D d, Collider2D other, Rigidbody2D rb, Dictionary<Rigidbody2D, Vector2> moved, Rigidbody2D otherBody)
        {
            if (!Overlap(d, other, 0.0001f)) return;
            var (dMin, dMax) = d.Box();
            var (oMin, oMax) = other.Box();
            Vector2 dStep = moved.TryGetValue(rb, out Vector2 s1) ? s1 : Vector2.zero;
            Vector2 oStep = otherBody != null && moved.TryGetValue(otherBody, out Vector2 s2) ? s2 : Vector2.zero;
            bool wasAbove = dMin.y - dStep.y >= oMax.y - oStep.y - 0.01f;
            bool wasBelow = dMax.y - dStep.y <= oMin.y - oStep.y + 0.01f;
            bool wasBeside = dMax.x - dStep.x <= oMin.x - oStep.x + 0.01f || dMin.x - dStep.x >= oMax.x - oStep.x - 0.01f;
            float up = oMax.y - dMin.y, down = dMax.y - oMin.y, left = dMax.x - oMin.x, right = oMax.x - dMin.x;
            bool vertical = wasAbove || wasBelow || !wasBeside;
            Vector3 push;
            if (vertical)
            {
                push = (wasAbove || (!wasBelow && up <= down)) ? new Vector3(0, up) : new Vector3(0, -down);
                rb.velocity = new Vector2(rb.velocity.x, 0);
            }
            else
            {
                push = left <= right ? new Vector3(-left, 0) : new Vector3(right, 0);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            rb.transform.position += push;
        }

        static void Send(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            if (trigger)
            {
                Engine.SendMessage(a.gameObject, "OnTrigger" + phase + "2D", b);
                Engine.SendMessage(b.gameObject, "OnTrigger" + phase + "2D", a);
            }
            else
            {
                Engine.SendMessage(a.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = b.gameObject });
                Engine.SendMessage(b.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = a.gameObject });
            }
        }
    }
}
