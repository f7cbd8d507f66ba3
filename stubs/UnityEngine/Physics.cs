// Stand-in for the Unity engine's physics, in plain form: a Rigidbody moves by its velocity each
// fixed step (forces change the velocity; no gravity, bounce or friction), a moving body's solid
// colliders push the bodies no heavier than itself that they run into out of their way on the
// ground plane, and trigger messages (OnTriggerEnter, OnTriggerStay) come where axis-aligned
// collider boxes overlap, when one side is a trigger and one side has a Rigidbody. For forces a
// mass of 0 or less counts as 1.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionDetectionMode { Discrete, Continuous }
    public enum RigidbodyInterpolation { None, Interpolate }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Drag and angularDrag are stored but never used in this stub, whereas Unity slows the
        /// body by its drag every step.
        /// </summary>
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public CollisionDetectionMode collisionDetectionMode;
        public RigidbodyInterpolation interpolation;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        float Mass => mass > 0 ? mass : 1;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / Mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / Mass; break;
                default: velocity += force; break;
            }
        }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = position - explosionPosition;
            float dist = d.magnitude;
            if (dist > explosionRadius) return;
            AddForce(d.normalized * explosionForce * (1 - dist / explosionRadius), ForceMode.Impulse);
        }
    }

    public struct Bounds
    {
        public Vector3 min, max;
        public Vector3 center => (min + max) / 2;
        public Vector3 extents => (max - min) / 2;
        /// <summary>
        /// The comparisons are strict, so boxes that only touch on a face do not intersect here;
        /// Unity's Bounds.Intersects counts touching boxes.
        /// </summary>
        public bool Intersects(Bounds b) => min.x < b.max.x && max.x > b.min.x && min.y < b.max.y && max.y > b.min.y && min.z < b.max.z && max.z > b.min.z;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        /// <summary>
        /// A plain Collider gives a zero-size box at its position in this stub, whereas Unity gives
        /// the world-space bounds of the collider's actual shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds { min = transform.position, max = transform.position };
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                var b = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
                for (int i = 0; i < 8; i++)
                {
                    var corner = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) / 2;
                    var p = transform.TransformPoint(corner);
                    b.min = new Vector3(Math.Min(b.min.x, p.x), Math.Min(b.min.y, p.y), Math.Min(b.min.z, p.z));
                    b.max = new Vector3(Math.Max(b.max.x, p.x), Math.Max(b.max.y, p.y), Math.Max(b.max.z, p.z));
                }
                return b;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static void Clear() => touching.Clear();

        static List<GameObject> Active() => EngineRuntime.AllObjects().Where(g => g.activeInHierarchy).ToList();
        static List<Collider> Live(List<GameObject> active) => active.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        internal static void Step(float dt)
        {
            var active = Active();
            foreach (var rb in active.SelectMany(g => g.components.OfType<Rigidbody>()))
                if (!rb.isKinematic) rb.position += rb.velocity * dt;

            var colliders = Live(active);
            var body = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            int n = colliders.Count;
            var rbs = colliders.Select(c => body[c]).ToArray();
            var boxes = colliders.Select(c => c.bounds).ToArray();
            for (int i = 0; i < n; i++)
            {
                Collider a = colliders[i];
                Rigidbody mover = rbs[i];
                if (a.isTrigger || mover == null || mover.isKinematic || mover.velocity.sqrMagnitude == 0) continue;
                for (int j = 0; j < n; j++)
                {
                    Rigidbody other = rbs[j];
                    if (colliders[j].isTrigger || other == null || other == mover || other.isKinematic || other.mass > mover.mass) continue;
                    Bounds ba = boxes[i], bb = boxes[j];
                    if (!ba.Intersects(bb)) continue;
                    // Out of the way along the shorter overlap on the ground plane.
                    float dx = bb.center.x >= ba.center.x ? ba.max.x - bb.min.x : ba.min.x - bb.max.x;
                    float dz = bb.center.z >= ba.center.z ? ba.max.z - bb.min.z : ba.min.z - bb.max.z;
                    var push = Math.Abs(dx) < Math.Abs(dz) ? new Vector3(dx, 0, 0) : new Vector3(0, 0, dz);
                    other.position += push;
                    for (int k = 0; k < n; k++)
                        if (rbs[k] == other) { boxes[k].min += push; boxes[k].max += push; }
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < n; i++)
            {
                Collider a = colliders[i];
                if (rbs[i] == null) continue;
                for (int j = 0; j < n; j++)
                {
                    Collider b = colliders[j];
                    if (i == j || (rbs[j] != null && j < i) || !(a.isTrigger || b.isTrigger) || rbs[i] == rbs[j]) continue;
                    if (boxes[i].Intersects(boxes[j])) now.Add((a, b));
                }
            }
            foreach (var pair in now)
            {
                string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Tell(pair.Item1, pair.Item2, message, body);
                Tell(pair.Item2, pair.Item1, message, body);
            }
            touching = now;
        }

        static void Tell(Collider to, Collider other, string message, Dictionary<Collider, Rigidbody> body)
        {
            if (!to.enabled || !other.enabled || !to.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { to.gameObject };
            if (body[to] != null && body[to].gameObject != to.gameObject) targets.Add(body[to].gameObject);
            foreach (var g in targets)
                foreach (var c in g.components.OfType<Behaviour>().ToList())
                    if (c.enabled && !c.destroyed) EngineRuntime.Send(c, message, other);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Live(Active()).Where(c =>
            {
                var b = c.bounds;
                var p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                return (p - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }
    }
}
