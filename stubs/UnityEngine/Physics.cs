// Stand-in for the Unity engine's 2D physics (UnityEngine): box and circle colliders (a box turns with its
// transform), Dynamic bodies that fall under gravity and rest on and slide along solid colliders (a Dynamic body
// collides as a circle), trigger and collision enter messages for pairs in which one side has a body, and the
// colliders under a point.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        [field: SerializeField] public RigidbodyType2D bodyType { get; set; }
        public Vector2 velocity { get; set; }
    }

    public abstract class Collider2D : Behaviour
    {
        [field: SerializeField] public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector2 center => transform.position;
        public bool OverlapPoint(Vector2 point) => Physics2D.Overlap(this, point, 0, 0.5f * Physics2D.skin);
    }

    public class BoxCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2 size { get; set; } = new Vector2(1, 1);
        internal Vector2 half => new Vector2(Mathf.Abs(size.x * transform.lossyScale.x) / 2, Mathf.Abs(size.y * transform.lossyScale.y) / 2);
        internal Vector2 axisX => Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z) * new Vector3(1, 0);
        internal Vector2 axisY => Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z) * new Vector3(0, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        internal float worldRadius => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal const float skin = 0.01f;
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Collider2D[] Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();

        /// <summary>The active colliders that hold the point.</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point) => Colliders().Where(c => c.OverlapPoint(point)).ToArray();

        /// <summary>With a zero direction, as the games ask: the topmost collider under the point, by sortingOrder.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
        {
            collider = OverlapPointAll(origin).Select((c, i) => (c, i)).OrderBy(p => SortingOrder(p.c)).ThenBy(p => p.i).Select(p => p.c).LastOrDefault()
        };

        public static int SortingOrder(Component c)
        {
            var r = c.GetComponentInParent<SpriteRenderer>();
            return r == null ? int.MinValue : r.sortingOrder;
        }

        // A circle of a shape: the collider itself, or the circle that a box body collides as.
        static (Vector2 c, float r) Circle(Collider2D col) => col is CircleCollider2D k
            ? (k.center, k.worldRadius)
            : (col.center, Mathf.Min(((BoxCollider2D)col).half.x, ((BoxCollider2D)col).half.y));

        // How far a circle goes into a shape, and the way out (from the shape towards the circle).
        static (Vector2 normal, float depth) Penetration(Vector2 c, float r, Collider2D other)
        {
            if (other is CircleCollider2D k)
            {
                var d = c - k.center;
                float dist = Mathf.Max(d.magnitude, 1e-6f);
                return (d * (1 / dist), r + k.worldRadius - dist);
            }
            var box = (BoxCollider2D)other;
            Vector2 h = box.half, u = box.axisX, v = box.axisY, rel = c - box.center;
            float px = Vector2.Dot(rel, u), py = Vector2.Dot(rel, v);
            if (Mathf.Abs(px) > h.x || Mathf.Abs(py) > h.y)
            {
                var diff = new Vector2(px - Mathf.Clamp(px, -h.x, h.x), py - Mathf.Clamp(py, -h.y, h.y));
                float dist = Mathf.Max(diff.magnitude, 1e-6f);
                return ((u * diff.x + v * diff.y) * (1 / dist), r - dist);
            }
            float dx = h.x - Mathf.Abs(px), dy = h.y - Mathf.Abs(py);
            return dx < dy ? (u * (px < 0 ? -1 : 1), dx + r) : (v * (py < 0 ? -1 : 1), dy + r);
        }

        internal static bool Overlap(Collider2D a, Vector2 c, float r, float slack) => Penetration(c, r, a).depth > -slack;

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D) return Overlap(b, Circle(a).c, Circle(a).r, skin);
            if (b is CircleCollider2D) return Overlap(a, Circle(b).c, Circle(b).r, skin);
            var x = (BoxCollider2D)a;
            var y = (BoxCollider2D)b;
            foreach (var n in new[] { x.axisX, x.axisY, y.axisX, y.axisY })
            {
                float reach(BoxCollider2D k) => k.half.x * Mathf.Abs(Vector2.Dot(k.axisX, n)) + k.half.y * Mathf.Abs(Vector2.Dot(k.axisY, n));
                if (Mathf.Abs(Vector2.Dot(y.center - x.center, n)) > reach(x) + reach(y) + skin) return false;
            }
            return true;
        }

        internal static void Step(float dt)
        {
            // Only Dynamic bodies move here, so a Kinematic body stays put whatever its velocity,
            // unlike Unity, which moves Kinematic bodies by their velocity without gravity.
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.bodyType == RigidbodyType2D.Dynamic))
            {
                body.velocity += gravity * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            var all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger) continue;
                    // When both bodies are Dynamic, neither is pushed out and they pass through
                    // each other, unlike Unity, where two Dynamic bodies collide.
                    if (ra != null && ra.bodyType == RigidbodyType2D.Dynamic && (rb == null || rb.bodyType != RigidbodyType2D.Dynamic)) PushOut(ra, a, b);
                    else if (rb != null && rb.bodyType == RigidbodyType2D.Dynamic && (ra == null || ra.bodyType != RigidbodyType2D.Dynamic)) PushOut(rb, b, a);
                }
            // Only the first step of contact sends a message; pairs that stay or part send
            // nothing, unlike Unity's Stay and Exit messages.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Notify(a, b, trigger);
                Notify(b, a, trigger);
            }
            touching = now;
        }

        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D other)
        {
            var (c, r) = Circle(own);
            var (n, depth) = Penetration(c, r, other);
            if (depth <= 0) return;
            body.transform.position += (Vector3)(n * depth);
            float into = Vector2.Dot(body.velocity, n);
            if (into < 0) body.velocity -= n * into;
        }

        // Sent to the collider's object and to its body's object, as Unity does.
        static void Notify(Collider2D own, Collider2D other, bool trigger)
        {
            var targets = new List<GameObject> { own.gameObject };
            var body = own.attachedRigidbody;
            if (body != null && body.gameObject != own.gameObject) targets.Add(body.gameObject);
            foreach (var g in targets)
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                    if (trigger) Messages.Send(m, "OnTriggerEnter2D", other);
                    else Messages.Send(m, "OnCollisionEnter2D", new Collision2D { collider = other });
        }
    }
}
