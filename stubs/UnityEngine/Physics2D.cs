// Stand-in for Unity's 2D physics, kept plain: bodies move by their velocity, circles and unrotated boxes
// overlap, the first overlap sends OnTriggerEnter2D or OnCollisionEnter2D and a collision reflects the body.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        /// <summary>
        /// The force always counts as acting for 0.02 seconds, whatever dt Step is given, while
        /// Unity scales it by the physics step's own length.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force * (0.02f / mass);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static bool Usable(Collider2D c) => c && c.enabled && !c.gameObject.pendingDestroy && c.gameObject.activeInHierarchy && c.gameObject.InScene;

        internal static void Step(float dt)
        {
            var objects = Engine.all.Where(g => !g.destroyed && g.activeInHierarchy && g.InScene).ToList();
            foreach (var go in objects)
            {
                var body = go.GetComponent<Rigidbody2D>();
                if (body is not null && body.velocity.magnitude > 0) go.transform.position += (Vector3)(body.velocity * dt);
            }
            var colliders = objects.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var order = new Dictionary<Collider2D, int>();
            foreach (var c in colliders.Where(c => c.GetComponent<Rigidbody2D>() is not null)) order[c] = order.Count;
            foreach (var a in order.Keys.ToList())
                foreach (var b in colliders)
                {
                    if (a == b || (order.TryGetValue(b, out int ib) && ib < order[a])) continue;
                    if (!Usable(a) || !Usable(b)) continue;
                    var key = (a, b);
                    if (!Overlap(a, b, out var normal)) { touching.Remove(key); continue; }
                    if (!touching.Add(key)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        EngineHost.Send(a.gameObject, "OnTriggerEnter2D", b);
                        if (Usable(b)) EngineHost.Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        // Only the velocities change; unlike Unity, which pushes overlapping
                        // bodies apart, the bodies here can stay overlapped.
                        Reflect(a.GetComponent<Rigidbody2D>(), normal);
                        Reflect(b.GetComponent<Rigidbody2D>(), -normal);
                        EngineHost.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                        if (Usable(b)) EngineHost.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            touching.RemoveWhere(p => !p.Item1 || !p.Item2);
        }

        static void Reflect(Rigidbody2D body, Vector3 normal)
        {
            if (body is null) return;
            Vector3 v = body.velocity;
            float d = Vector3.Dot(v, normal);
            if (d < 0) body.velocity = v - normal * (2 * d);
        }

        // normal points from b towards a.
        static bool Overlap(Collider2D a, Collider2D b, out Vector3 normal)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            pa.z = pb.z = 0;
            normal = Vector3.zero;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                normal = (pa - pb).normalized;
                return Vector3.Distance(pa, pb) < Radius(ca) + Radius(cb);
            }
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
            {
                Vector3 ha = Half(ba), hb = Half(bb), d = pa - pb;
                float ox = ha.x + hb.x - Mathf.Abs(d.x), oy = ha.y + hb.y - Mathf.Abs(d.y);
                normal = ox < oy ? new Vector3(d.x < 0 ? -1 : 1, 0, 0) : new Vector3(0, d.y < 0 ? -1 : 1, 0);
                return ox > 0 && oy > 0;
            }
            bool circleFirst = a is CircleCollider2D;
            var circle = (CircleCollider2D)(circleFirst ? a : b);
            var box = (BoxCollider2D)(circleFirst ? b : a);
            Vector3 c = circleFirst ? pa : pb, center = circleFirst ? pb : pa, h = Half(box);
            var closest = new Vector3(Mathf.Clamp(c.x, center.x - h.x, center.x + h.x), Mathf.Clamp(c.y, center.y - h.y, center.y + h.y), 0);
            var n = c - closest;
            if (n.magnitude < 1e-5f)
            {
                var d = c - center;
                n = h.x - Mathf.Abs(d.x) < h.y - Mathf.Abs(d.y) ? new Vector3(d.x < 0 ? -1 : 1, 0, 0) : new Vector3(0, d.y < 0 ? -1 : 1, 0);
            }
            normal = circleFirst ? n.normalized : -n.normalized;
            return (c - closest).magnitude < Radius(circle);
        }

        static float Radius(CircleCollider2D c) { var s = c.transform.lossyScale; return c.radius * System.Math.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
        static Vector3 Half(BoxCollider2D b) { var s = b.transform.lossyScale; return new Vector3(b.size.x * Mathf.Abs(s.x), b.size.y * Mathf.Abs(s.y), 0) / 2; }
    }
}
