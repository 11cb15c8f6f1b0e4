// Stand-in for the Unity engine's 2D physics: boxes, raycasts, falling bodies that rest on what
// is below them, and trigger messages. No other collision response. It is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        // The nearest Rigidbody2D on this object or above it.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.TryGetComponent(out Rigidbody2D body)) return body;
                return null;
            }
        }

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;

        internal abstract (Vector2 min, Vector2 max) Box();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        // The box follows its object's position and rotation.
        internal override (Vector2 min, Vector2 max) Box()
        {
            Quaternion rotation = transform.rotation;
            Vector2 center = transform.position + rotation * offset;
            Vector3 a = rotation * new Vector3(size.x / 2, size.y / 2), b = rotation * new Vector3(size.x / 2, -size.y / 2);
            var half = new Vector2(Math.Max(Math.Abs(a.x), Math.Abs(b.x)), Math.Max(Math.Abs(a.y), Math.Abs(b.y)));
            return (center - half, center + half);
        }
    }

    public struct LayerMask
    {
        // The stand-in's own layer names: a layer's number is its place in this list.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Ground" };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, name) => mask | 1 << NameToLayer(name));
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        static List<Collider2D> Colliders => Engine.objects.SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.Live).ToList();

        /// <summary>
        /// The nearest live collider on a layer in the mask whose box the ray crosses within the
        /// distance. A ray that starts inside a box hits it at distance 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D hit = default;
            foreach (var collider in Colliders.Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var (min, max) = collider.Box();
                float near = 0, far = float.PositiveInfinity;
                if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
                    && near <= distance && (hit.collider is null || near < hit.distance))
                    hit = new RaycastHit2D { collider = collider, distance = near };
            }
            return hit;
        }

        static bool Slab(float origin, float d, float min, float max, ref float near, ref float far)
        {
            if (d == 0) return origin >= min && origin <= max;
            float t1 = (min - origin) / d, t2 = (max - origin) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        /// <summary>
        /// Bodies fall and move; one whose solid collider comes down into another solid collider
        /// rests on its top. Then colliders that begin or stop overlapping get the trigger messages.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> colliders = Colliders;
            foreach (var body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                body.velocity += gravity * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
                foreach (var own in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
                    foreach (var other in colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body))
                    {
                        var (min, max) = own.Box();
                        var (otherMin, otherMax) = other.Box();
                        if (body.velocity.y <= 0 && min.x < otherMax.x && max.x > otherMin.x && min.y < otherMax.y
                            && min.y - body.velocity.y * dt >= otherMax.y - 1e-4f)
                        {
                            body.transform.position += new Vector3(0, otherMax.y - min.y);
                            body.velocity = new Vector2(body.velocity.x, 0);
                        }
                    }
            }

            // A pair counts when one side is a trigger and one is under a Rigidbody2D, not both under the same one.
            var overlaps = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    var (minA, maxA) = a.Box();
                    var (minB, maxB) = b.Box();
                    if ((a.isTrigger || b.isTrigger) && (bodyA != null || bodyB != null) && bodyA != bodyB
                        && minA.x < maxB.x && maxA.x > minB.x && minA.y < maxB.y && maxA.y > minB.y)
                        overlaps.Add((a, b));
                }
            foreach (var (a, b) in overlaps.Except(contacts).ToList())
                foreach (var (to, other) in new[] { (a, b), (b, a) })
                    if (to.Live && other.Live) to.SendMessage("OnTriggerEnter2D", other);
            foreach (var (a, b) in contacts.Except(overlaps).ToList())
                foreach (var (to, other) in new[] { (a, b), (b, a) })
                    if (!to.destroyed) to.SendMessage("OnTriggerExit2D", other);
            contacts = overlaps;
        }
    }
}
