// Stand-in for Unity's 2D physics, kept plain: bodies fall with gravity and move by their velocity,
// solid colliders (floors, walls, and other bodies) stop them unless their layers ignore each
// other, one-way platforms (PlatformEffector2D) hold them only from above and only for the layers
// in the effector's mask, a body resting on a solid loses sideways speed by the default friction,
// triggers call OnTriggerEnter2D and OnTriggerStay2D, and the queries test axis-aligned boxes by
// layer mask. Shapes ignore rotation; a body stepping into another moves itself out, it does not
// push the other, and bodies that already overlap part along the smaller overlap, never downward.
// The 3D Rigidbody of a sample script only turns by its angular velocity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const int DefaultRaycastLayers = ~(1 << 2);
        const float skin = 1e-4f;

        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly HashSet<int> ignoredLayerPairs = new HashSet<int>();
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static readonly List<Rigidbody> turning = new List<Rigidbody>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Add(Collider2D c) { colliders.Add(c); }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
            if (ignore) ignoredLayerPairs.Add(key);
            else ignoredLayerPairs.Remove(key);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignoredLayerPairs.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
        }
        internal static void Add(Rigidbody2D b) { bodies.Add(b); }
        internal static void Add(Rigidbody r) { turning.Add(r); }

        static bool Live(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy && c.isEnabled;
        }

        static IEnumerable<Collider2D> LiveColliders()
        {
            colliders.RemoveAll(c => c.destroyed);
            foreach (Collider2D c in colliders.ToArray())
            {
                if (Live(c)) yield return c;
            }
        }

        internal static void Simulate(float dt)
        {
            bodies.RemoveAll(b => b.destroyed);
            List<Collider2D> live = new List<Collider2D>(LiveColliders());
            foreach (Rigidbody2D body in bodies.ToArray())
            {
                // A kinematic body is skipped here, so its velocity never moves it. In Unity a
                // kinematic Rigidbody2D still moves by its velocity; only gravity and forces leave
                // it alone.
                if (Live(body) && body.simulated && !body.isKinematic) Move(body, live, dt);
            }
            Triggers(live);
            turning.RemoveAll(r => r.destroyed);
            foreach (Rigidbody r in turning)
            {
                if (!Live(r)) continue;
                if (r.angularVelocity.magnitude > r.maxAngularVelocity) r.angularVelocity = r.angularVelocity.normalized * r.maxAngularVelocity;
                r.transform.rotation = Quaternion.Euler(r.angularVelocity * (dt * 180 / (float)Math.PI)) * r.transform.rotation;
            }
        }

        static void Move(Rigidbody2D body, List<Collider2D> live, float dt)
        {
            Transform t = body.transform;
            if (body.movePosition.HasValue)
            {
                t.position = new Vector3(body.movePosition.Value.x, body.movePosition.Value.y, t.position.z);
                body.movePosition = null;
            }
            Vector2 v = body.velocity;
            // Only the y part of gravity is applied, so setting gravity.x has no effect here.
            // Unity applies both components.
            v.y += gravity.y * body.gravityScale * dt;
            v += body.force / body.mass * dt;
            body.force = Vector2.zero;

            List<Collider2D> own = new List<Collider2D>();
            foreach (Collider2D c in live)
            {
                if (!c.isTrigger && c.attachedRigidbody == body) own.Add(c);
            }

            foreach (Collider2D solid in live)
            {
                // Bodies that already overlap part along the smaller overlap: sideways, or the
                // upper one up, so no body is moved down through a floor by another.
                if (own.Count == 0 || solid.attachedRigidbody == null || !Blocks(solid, body, own)) continue;
                Bounds b = Union(own), s = solid.bounds;
                if (!Overlaps(b, s, skin)) continue;
                float ox = Math.Min(b.max.x, s.max.x) - Math.Max(b.min.x, s.min.x), oy = Math.Min(b.max.y, s.max.y) - Math.Max(b.min.y, s.min.y);
                if (ox <= oy) t.position += new Vector3(b.center.x < s.center.x ? -ox : ox, 0, 0);
                else (b.center.y >= s.center.y ? t : solid.attachedRigidbody.transform).position += new Vector3(0, oy, 0);
            }

            t.position += new Vector3(v.x * dt, 0, 0);
            if (own.Count > 0)
            {
                foreach (Collider2D solid in live)
                {
                    if (!Blocks(solid, body, own)) continue;
                    if (solid.GetComponent<PlatformEffector2D>() is PlatformEffector2D e && e.isEnabled && e.useOneWay) continue;
                    Bounds b = Union(own), s = solid.bounds;
                    if (!Overlaps(b, s, skin)) continue;
                    float push = v.x > 0 || (v.x == 0 && b.center.x < s.center.x) ? s.min.x - b.max.x : s.max.x - b.min.x;
                    t.position += new Vector3(push, 0, 0);
                    v.x = 0;
                }
            }

            float bottomBefore = own.Count > 0 ? Union(own).min.y : 0;
            bool rounded = own.Exists(c => c is CapsuleCollider2D || c is CircleCollider2D);
            t.position += new Vector3(0, v.y * dt, 0);
            if (own.Count > 0)
            {
                foreach (Collider2D solid in live)
                {
                    if (!Blocks(solid, body, own)) continue;
                    Bounds b = Union(own), s = solid.bounds;
                    if (!Overlaps(b, s, skin)) continue;
                    PlatformEffector2D e = solid.GetComponent<PlatformEffector2D>();
                    if (e != null && e.isEnabled)
                    {
                        if ((e.colliderMask & (1 << body.gameObject.layer)) == 0) continue;
                        if (e.useOneWay && (v.y > 0 || bottomBefore < s.max.y - 0.05f)) continue;
                    }
                    bool roundTop = solid is CapsuleCollider2D || solid is CircleCollider2D;
                    if (rounded && (roundTop || b.center.x < s.min.x || b.center.x > s.max.x) && b.center.y >= s.center.y)
                    {
                        // A rounded bottom slides off a corner, or off another rounded body.
                        t.position += new Vector3(b.center.x < s.center.x ? s.min.x - b.max.x : s.max.x - b.min.x, 0, 0);
                    }
                    else if (v.y <= 0 && b.center.y >= s.center.y || e != null)
                    {
                        t.position += new Vector3(0, s.max.y - b.min.y, 0);
                        if (v.y < 0)
                        {
                            // Friction as with the default material (0.4): the ground takes from
                            // the sideways speed 0.4 times what it takes from the fall.
                            v.x = Math.Sign(v.x) * Math.Max(0, Math.Abs(v.x) + 0.4f * v.y);
                            v.y = 0;
                        }
                    }
                    else if (solid.attachedRigidbody == null)
                    {
                        t.position += new Vector3(0, s.min.y - b.max.y, 0);
                        if (v.y > 0) v.y = 0;
                    }
                }
            }
            body.velocity = v;
        }

        /// <summary>
        /// Solid colliders that stop a body: not triggers, not the body's own, on a layer that
        /// collides with the body's, and not on a body that is not simulated.
        /// </summary>
        static bool Blocks(Collider2D solid, Rigidbody2D body, List<Collider2D> own)
        {
            if (solid.isTrigger || own.Contains(solid)) return false;
            if (GetIgnoreLayerCollision(body.gameObject.layer, solid.gameObject.layer)) return false;
            Rigidbody2D other = solid.attachedRigidbody;
            if (other != null && !other.simulated) return false;
            return solid.transform.root != body.transform.root;
        }

        static Bounds Union(List<Collider2D> list)
        {
            Bounds b = list[0].bounds;
            for (int i = 1; i < list.Count; i++) b.Encapsulate(list[i].bounds);
            return b;
        }

        static bool Overlaps(Bounds a, Bounds b, float margin)
        {
            return a.min.x < b.max.x - margin && a.max.x > b.min.x + margin && a.min.y < b.max.y - margin && a.max.y > b.min.y + margin;
        }

        static bool Touches(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        }

        static void Triggers(List<Collider2D> live)
        {
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider2D a = live[i];
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (Touches(a.bounds, b.bounds)) now.Add((a, b));
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(a, b, message);
                Send(b, a, message);
            }
            // Pairs that stop touching are dropped without any call. Unity sends OnTriggerExit2D
            // to both sides when a trigger pair parts.
            touching = now;
        }

        static void Send(Collider2D to, Collider2D other, string message)
        {
            if (to.destroyed || other.destroyed) return;
            List<GameObject> targets = new List<GameObject> { to.gameObject };
            Rigidbody2D body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awakened && !mb.destroyed) Engine.SendMessage(mb, message, other);
                }
            }
        }

        // ---- Queries ----

        static Collider2D[] Overlapping(Func<Bounds, bool> test, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && test(c.bounds)) found.Add(c);
            }
            return found.ToArray();
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            // The angle argument is ignored, so the box stays axis-aligned. Unity rotates the box
            // by that angle before testing.
            Bounds box = new Bounds(point, size);
            return Overlapping(b => Touches(b, box), layerMask);
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            Bounds box = new Bounds((pointA + pointB) / 2, new Vector2(Math.Abs(pointA.x - pointB.x), Math.Abs(pointA.y - pointB.y)));
            return Overlapping(b => Touches(b, box), layerMask);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            // The circle is tested against each collider's axis-aligned box, not its true shape.
            // So near a box's corners, a circle or capsule is found a little beyond its round
            // edge, which Unity, testing the real shape, would not report.
            return Overlapping(b =>
            {
                float dx = Math.Max(b.min.x - point.x, Math.Max(0, point.x - b.max.x));
                float dy = Math.Max(b.min.y - point.y, Math.Max(0, point.y - b.max.y));
                return dx * dx + dy * dy <= radius * radius;
            }, DefaultRaycastLayers);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return RaycastAll(origin, direction, float.PositiveInfinity);
        }

        /// <summary>
        /// Hits in order of distance; a ray that starts inside a collider hits it at its origin.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 d = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in LiveColliders())
            {
                if ((DefaultRaycastLayers & (1 << c.gameObject.layer)) == 0) continue;
                // The ray is tested against the collider's box, not its shape, and the hit carries
                // no normal or fraction. Unity casts against the real circle or capsule and fills
                // in both.
                Bounds b = c.bounds;
                float enter = 0, exit = distance;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref enter, ref exit)) continue;
                if (!Slab(origin.y, d.y, b.min.y, b.max.y, ref enter, ref exit)) continue;
                hits.Add(new RaycastHit2D(c, origin + d * enter, enter));
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2)
            {
                float tmp = t1;
                t1 = t2;
                t2 = tmp;
            }
            enter = Math.Max(enter, t1);
            exit = Math.Min(exit, t2);
            return enter <= exit;
        }
    }

    public struct RaycastHit2D
    {
        public RaycastHit2D(Collider2D collider, Vector2 point, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider2D collider { get; }
        public Vector2 point { get; }
        public float distance { get; }
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>
    /// An axis-aligned box by centre and size.
    /// </summary>
    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min { get { return center - size / 2; } }
        public Vector3 max { get { return center + size / 2; } }

        public void Encapsulate(Bounds b)
        {
            // The z extent is dropped, so the result is always flat. Unity's Encapsulate grows the
            // box in z as well.
            Vector3 lo = new Vector3(Math.Min(min.x, b.min.x), Math.Min(min.y, b.min.y), 0);
            Vector3 hi = new Vector3(Math.Max(max.x, b.max.x), Math.Max(max.y, b.max.y), 0);
            center = (lo + hi) / 2;
            size = hi - lo;
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }

        public int value;

        /// <summary>
        /// For the start: names a user layer, as the project's layer settings do.
        /// </summary>
        public static void SetLayerName(int layer, string name)
        {
            names[layer] = name;
        }

        public static int NameToLayer(string name)
        {
            return Array.IndexOf(names, name);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }

        public static implicit operator int(LayerMask mask) { return mask.value; }
    }

    public enum CollisionDetectionMode2D { Continuous = 1 }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset = Vector2.zero;

        internal override void InternalAwake()
        {
            Physics2D.Add(this);
        }

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>
        /// The shape's world box, from the transform's position and scale; rotation is ignored.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 half = HalfSize();
                Vector3 centre = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
                return new Bounds(centre, new Vector3(Math.Abs(half.x * s.x) * 2, Math.Abs(half.y * s.y) * 2, 0));
            }
        }

        internal virtual Vector2 HalfSize() { return new Vector2(0.5f, 0.5f); }

        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            // The point is tested against the bounding box, so a point just outside a circle but
            // inside its box counts as inside. Unity's OverlapPoint tests the real shape.
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 HalfSize() { return size / 2; }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);

        internal override Vector2 HalfSize() { return size / 2; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 HalfSize() { return new Vector2(radius, radius); }
    }

    public class PlatformEffector2D : Behaviour
    {
        public int colliderMask = -1;
        public bool useOneWay = true;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public bool simulated = true;
        /// <summary>
        /// The physics step never reads this field and moves every body the same way. In Unity,
        /// continuous detection stops fast bodies from passing through thin colliders.
        /// </summary>
        public CollisionDetectionMode2D collisionDetectionMode;
        [NonSerialized] internal Vector2? movePosition;
        [NonSerialized] internal Vector2 force;

        internal override void InternalAwake()
        {
            Physics2D.Add(this);
        }

        public void MovePosition(Vector2 position)
        {
            movePosition = position;
        }

        public void AddForce(Vector2 f)
        {
            force += f;
        }
    }

    /// <summary>
    /// The 3D body of a sample script: the physics step turns it by its angular velocity, kept
    /// within maxAngularVelocity (Unity's default, 7 rad/s); it does not move.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float maxAngularVelocity { get; set; } = 7;

        internal override void InternalAwake()
        {
            Physics2D.Add(this);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            // The mode argument is ignored, and the torque is added along world axes. Unity's
            // AddRelativeTorque first turns the torque into the body's local space, which this
            // stub skips.
            angularVelocity += torque * Time.fixedDeltaTime;
        }
    }

    public enum ForceMode { Acceleration = 5 }
}
