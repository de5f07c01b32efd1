// Stand-in for UnityEngine's physics: box, sphere and capsule colliders in world space (boxes
// axis-aligned), Raycast, SphereCast, OverlapSphere, the layer collision matrix, trigger and
// collision messages found by overlap each fixed step, CharacterController.Move, and a Rigidbody
// that falls under gravity until it rests on the collider below it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has a Collide value; here only UseGlobal and Ignore exist, and UseGlobal always
    /// lets triggers be hit.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal, Ignore }

    public abstract class Collider : Component
    {
        bool on = true;
        public bool enabled { get => on; set => on = value; }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal bool Live => !destroyed && on && gameObject.activeInHierarchy;
        public abstract Bounds bounds { get; }
        /// <summary>The point of the collider nearest to p (p itself when inside).</summary>
        public virtual Vector3 ClosestPoint(Vector3 p) => bounds.ClosestPoint(p);
        public Vector3 ClosestPointOnBounds(Vector3 p) => bounds.ClosestPoint(p);
        internal virtual bool RayHit(Ray ray, float max, out float dist, out Vector3 normal) => Physics.RayBox(ray, bounds, max, out dist, out normal);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box stays axis-aligned in world space and rotation is ignored. Raycasts and overlaps
        /// therefore use this unrotated box, where Unity tests the oriented box.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, size)));
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2);
        public override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = transform.TransformPoint(center), d = p - c;
            return d.magnitude <= WorldRadius ? p : c + d.normalized * WorldRadius;
        }
        internal override bool RayHit(Ray ray, float max, out float dist, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
            float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
            dist = 0; normal = Vector3.up;
            if (disc < 0) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0) t = q <= 0 ? 0 : -b + (float)Math.Sqrt(disc);
            if (t < 0 || t > max) return false;
            dist = t; normal = (ray.GetPoint(t) - c).normalized;
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        /// <summary>
        /// A capsule is handled as its bounding box here, with the radius scaled by the x and z
        /// scale whatever the direction is. Unity tests the rounded capsule instead.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale, size = Vector3.one * radius * 2 * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
                size[direction] = Math.Max(height * Math.Abs(s[direction]), size[direction]);
                return new Bounds(transform.TransformPoint(center), size);
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true, isKinematic;
        /// <summary>
        /// Only the fall along y in Physics.Fall ever moves a body here. The x and z parts of
        /// velocity are never applied, and there is no mass or force, unlike Unity's simulation.
        /// </summary>
        public Vector3 velocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? (collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform) : null;
    }

    public struct ContactPoint { public Vector3 point; public Collider thisCollider, otherCollider; }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public GameObject gameObject => collider.gameObject;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public CharacterController controller;
        public Vector3 point, moveDirection;
        public float moveLength;
        public GameObject gameObject => collider.gameObject;
    }

    /// <summary>
    /// Unity also defines Sides and Above, but Move here only ever reports Below or None.
    /// </summary>
    public enum CollisionFlags { None = 0, Below = 4 }

    public class CharacterController : CapsuleCollider
    {
        public float stepOffset = 0.3f, skinWidth = 0.08f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        /// <summary>
        /// Unlike Unity, Move never blocks or slides against walls. It applies the full motion,
        /// then only snaps up onto ground within stepOffset. It then sends OnControllerColliderHit
        /// for every solid collider whose bounds overlap afterwards, not only those met on the way.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled) return CollisionFlags.None;
            Vector3 start = transform.position;
            transform.position = start + motion;
            isGrounded = false;
            float half = height * 0.5f * Math.Abs(transform.lossyScale.y);
            Vector3 bottom = transform.TransformPoint(center) - Vector3.up * half;
            // Stand on the highest solid surface under the feet within a step (not on one the ray starts inside).
            if (motion.y <= 0 && Physics.Raycast(bottom + Vector3.up * stepOffset, Vector3.down, out RaycastHit g, stepOffset + skinWidth + 0.01f, Physics.AllLayers, QueryTriggerInteraction.Ignore, this))
            {
                if (g.point.y >= bottom.y - skinWidth - 0.01f)
                {
                    transform.position += Vector3.up * (g.point.y - bottom.y);
                    isGrounded = true;
                }
            }
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            foreach (var c in Physics.OverlapCapsuleOf(this))
            {
                if (c.isTrigger) continue;
                var hit = new ControllerColliderHit { collider = c, controller = this, point = c.ClosestPoint(transform.position), moveDirection = motion.normalized, moveLength = motion.magnitude };
                gameObject.SendMessage("OnControllerColliderHit", hit);
            }
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int AllLayers = ~0;
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); } else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        static IEnumerable<Collider> All() => Engine.LiveComponents().OfType<Collider>().Where(c => c.Live);
        static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float max, int mask) => Raycast(origin, direction, out hit, max, mask, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float max, int mask, QueryTriggerInteraction q) => Raycast(origin, direction, out hit, max, mask, q, null);
        public static bool Raycast(Ray ray, out RaycastHit hit, float max, int mask) => Raycast(ray.origin, ray.direction, out hit, max, mask);

        /// <summary>
        /// Unity skips colliders that contain the ray's origin. Here, outside the controller cases
        /// below, a ray starting inside a box or sphere hits it at distance 0.
        /// </summary>
        internal static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float max, int mask, QueryTriggerInteraction q, Collider self)
        {
            var ray = new Ray(origin, direction);
            hit = default;
            float best = float.PositiveInfinity;
            foreach (var c in All())
            {
                if (c == self || !InMask(c, mask) || c.isTrigger && q == QueryTriggerInteraction.Ignore) continue;
                // A ray passes a controller it starts inside; a controller's ground ray, anything it starts inside.
                if ((self != null || c is CharacterController) && c.bounds.Contains(origin)) continue;
                if (c.RayHit(ray, max, out float d, out Vector3 n) && d < best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = n };
                }
            }
            return hit.collider != null;
        }

        /// <summary>
        /// Unlike Unity, this casts against each collider's box widened by radius and includes
        /// triggers. It also reports -ray.direction as the normal rather than the surface normal.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float max, int mask)
        {
            // A thick ray: the nearest collider whose surface lies within radius of the ray.
            hit = default;
            float best = float.PositiveInfinity;
            foreach (var c in All())
            {
                if (!InMask(c, mask)) continue;
                Bounds b = c.bounds; b.extents += Vector3.one * radius;
                if (RayBox(ray, b, max, out float d, out _) && d < best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c, distance = d, point = c.ClosestPoint(ray.GetPoint(d)), normal = -ray.direction };
                }
            }
            return hit.collider != null;
        }
        /// <summary>Where the ray enters the box within max, and the face's normal there.</summary>
        internal static bool RayBox(Ray ray, Bounds b, float max, out float dist, out Vector3 normal)
        {
            float tmin = 0, tmax = max; dist = 0; normal = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1e-8f) { if (o < b.min[i] || o > b.max[i]) return false; continue; }
                float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[i] = -Math.Sign(d); }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            dist = tmin;
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 p, float radius) => OverlapSphere(p, radius, AllLayers);
        public static Collider[] OverlapSphere(Vector3 p, float radius, int mask) => OverlapSphere(p, radius, mask, QueryTriggerInteraction.UseGlobal);
        public static Collider[] OverlapSphere(Vector3 p, float radius, int mask, QueryTriggerInteraction q) =>
            All().Where(c => InMask(c, mask) && !(c.isTrigger && q == QueryTriggerInteraction.Ignore) && (c.ClosestPoint(p) - p).magnitude <= radius).ToArray();

        internal static IEnumerable<Collider> OverlapCapsuleOf(Collider self) => All().Where(c => c != self && c.transform.root != self.transform.root && c.bounds.Intersects(self.bounds) && !ignored.Contains((c.gameObject.layer, self.gameObject.layer)));

        /// <summary>Deactivating an object drops the contacts of its hierarchy, with no message: it
        /// touches afresh when it is shown again.</summary>
        internal static void Forget(GameObject g) => touching.RemoveWhere(p => p.Item1.transform.IsChildOf(g.transform) || p.Item2.transform.IsChildOf(g.transform));

        /// <summary>A body that is not kinematic and uses gravity falls until the bottom of its solid
        /// colliders rests on the top of a solid collider under them. A character's round capsule
        /// sheds it to the side.</summary>
        static void Fall(Rigidbody body)
        {
            var own = body.GetComponentsInChildren<Collider>().Where(c => c.Live && !c.isTrigger && c.attachedRigidbody == body).ToArray();
            if (own.Length == 0) return;
            Bounds b = own[0].bounds;
            foreach (var c in own) b.Encapsulate(c.bounds);
            body.velocity += gravity * Time.fixedDeltaTime;
            float drop = -body.velocity.y * Time.fixedDeltaTime, rest = float.NegativeInfinity;
            Collider under = null;
            foreach (var c in All())
            {
                Bounds o = c.bounds;
                if (c.isTrigger || c.attachedRigidbody == body || ignored.Contains((c.gameObject.layer, body.gameObject.layer))) continue;
                if (o.max.y > b.min.y + 0.01f || o.max.y < b.min.y - drop || o.max.x <= b.min.x || o.min.x >= b.max.x || o.max.z <= b.min.z || o.min.z >= b.max.z) continue;
                if (o.max.y > rest) (rest, under) = (o.max.y, c);
            }
            if (under is CharacterController character)
            {
                Vector3 away = b.center - character.bounds.center;
                away.y = 0;
                if (away.sqrMagnitude < 1e-6f) away = character.transform.forward;
                body.position += away.normalized * Mathf.Max(0.01f, character.bounds.extents.x + b.extents.x - away.magnitude);
            }
            else if (under != null)
            {
                body.position += Vector3.up * (rest - b.min.y);
                body.velocity = Vector3.zero;
            }
            else body.position += Vector3.down * drop;
        }

        internal static void Step()
        {
            foreach (var body in Engine.LiveComponents().OfType<Rigidbody>().ToArray())
                if (body.useGravity && !body.isKinematic) Fall(body);
            var cols = All().ToArray();
            var bounds = cols.Select(c => c.bounds).ToArray();
            var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            var moving = cols.Select((c, i) => bodies[i] != null || c.GetComponentInParent<CharacterController>() != null).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!moving[i] && !moving[j] || !bounds[i].Intersects(bounds[j])) continue;
                    if (ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (!Touch(a, b)) continue;
                    now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                bool was = touching.Contains((a, b));
                if (trigger) { Send(a, b, was ? "OnTriggerStay" : "OnTriggerEnter"); }
                else if (!was && !(a is CharacterController) && !(b is CharacterController)) { SendCollision(a, b, "OnCollisionEnter"); }
            }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && a != null && b != null && (a.isTrigger || b.isTrigger)) Send(a, b, "OnTriggerExit");
            touching = now;
        }
        static bool Touch(Collider a, Collider b)
        {
            if (a is SphereCollider sa) return (b.ClosestPoint(a.transform.TransformPoint(sa.center)) - a.transform.TransformPoint(sa.center)).magnitude <= sa.WorldRadius;
            if (b is SphereCollider sb) return (a.ClosestPoint(b.transform.TransformPoint(sb.center)) - b.transform.TransformPoint(sb.center)).magnitude <= sb.WorldRadius;
            return true;
        }
        static void Targets(Collider c, Action<GameObject> act)
        {
            act(c.gameObject);
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) act(rb.gameObject);
        }
        static void Send(Collider a, Collider b, string msg)
        {
            Targets(a, g => { if (g.activeInHierarchy) g.SendMessage(msg, b); });
            Targets(b, g => { if (g.activeInHierarchy && a != null && a.Live) g.SendMessage(msg, a); });
        }
        static void SendCollision(Collider a, Collider b, string msg)
        {
            Vector3 p = a.ClosestPoint(b.bounds.center);
            Targets(a, g => g.SendMessage(msg, new Collision { collider = b, contacts = new[] { new ContactPoint { point = p, thisCollider = a, otherCollider = b } } }));
            Targets(b, g => g.SendMessage(msg, new Collision { collider = a, contacts = new[] { new ContactPoint { point = p, thisCollider = b, otherCollider = a } } }));
        }
    }
}
