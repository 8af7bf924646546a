// Stand-in for the game engine: plain physics. Colliders are axis-aligned boxes in world space,
// bodies fall and sweep along their velocity, and touching pairs get contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        protected abstract Vector3 HalfSize { get; }

        internal Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 abs = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                // Only position, scale and the centre offset go into the box; rotation is ignored,
                // so a turned collider keeps its axis-aligned box, unlike Unity, which turns the
                // collider with its transform.
                return new Bounds(transform.position + Vector3.Scale(s, center), Vector3.Scale(abs, HalfSize));
            }
        }
        internal bool live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
        internal Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        protected override Vector3 HalfSize { get { return size / 2; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// A sphere becomes the cube around it, so rays and overlaps also hit its corners, unlike
        /// Unity, which tests the round surface.
        /// </summary>
        protected override Vector3 HalfSize { get { return Vector3.one * radius; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// A capsule becomes a box standing upright along y, unlike Unity's rounded capsule, which
        /// can also lie along x or z.
        /// </summary>
        protected override Vector3 HalfSize { get { return new Vector3(radius, Math.Max(height / 2, radius), radius); } }
    }

    internal struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 extents) { this.center = center; this.extents = extents; }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p, float pad = 0)
        {
            return Math.Abs(p.x - center.x) <= extents.x + pad && Math.Abs(p.y - center.y) <= extents.y + pad && Math.Abs(p.z - center.z) <= extents.z + pad;
        }
        public bool Touches(Bounds o, float pad)
        {
            return Math.Abs(center.x - o.center.x) <= extents.x + o.extents.x + pad
                && Math.Abs(center.y - o.center.y) <= extents.y + o.extents.y + pad
                && Math.Abs(center.z - o.center.z) <= extents.z + o.extents.z + pad;
        }
        /// <summary>Where a ray enters the box: the distance and the face's normal, or false.</summary>
        public bool Ray(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal, float tolerance = 0)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            normal = Vector3.zero;
            distance = 0;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                float sign = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1; }
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = Vector3.zero;
                    if (i == 0) normal.x = sign; else if (i == 1) normal.y = sign; else normal.z = sign;
                }
                tMax = Math.Min(tMax, t2);
            }
            if (tMin > tMax || tMin < -tolerance) return false;
            distance = Math.Max(tMin, 0);
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    /// <summary>
    /// Only the other collider is carried; Unity's Collision also gives contact points and relative
    /// velocity, which this stub lacks.
    /// </summary>
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>
    /// Only two modes; Unity also has Acceleration and VelocityChange.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Force mode always scales by 0.02, Unity's default fixed step, where Unity uses the
            // current Time.fixedDeltaTime.
            velocity += force / mass * (mode == ForceMode.Impulse ? 1 : 0.02f);
        }
    }

    public struct LayerMask
    {
        internal static readonly string[] names = new string[32];
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
        public static string LayerToName(int layer) { return names[layer] ?? ""; }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> All { get { return Engine.components.OfType<Collider>().Where(c => c.live); } }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out _, maxDistance, layerMask);
        }
        /// <summary>
        /// A default mask of -1 also hits layer 2, while Unity's default leaves out its Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (Collider c in All)
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                if (b.Ray(origin, dir, out float d, out Vector3 n) && d <= maxDistance && (!found || d < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * d, normal = n, distance = d, collider = c };
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return All.Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                return Vector3.Distance(closest, position) <= radius;
            }).ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            Bounds box = new Bounds(center, halfExtents);
            return All.Where(c => c.bounds.Touches(box, 0)).ToArray();
        }

        /// <summary>One physics step: bodies fall and move, then touching pairs get their messages.</summary>
        internal static void Step(float dt)
        {
            List<Collider> colliders = All.ToList();
            Dictionary<Collider, Rigidbody> bodyOf = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody rb in Engine.components.OfType<Rigidbody>().Where(r => !r.destroyed && r.gameObject.activeInHierarchy && !r.isKinematic).ToList())
            {
                Depenetrate(rb, colliders, bodyOf);
                if (rb.useGravity) rb.velocity += gravity * dt;
                Vector3 move = rb.velocity * dt;
                float length = move.magnitude;
                if (length < 1e-7f) continue;
                Vector3 dir = move / length;
                float allowed = length;
                Vector3 hitNormal = Vector3.zero;
                foreach (Collider own in colliders.Where(c => bodyOf[c] == rb && !c.isTrigger))
                {
                    Bounds ob = own.bounds;
                    foreach (Collider other in colliders.Where(c => bodyOf[c] != rb))
                    {
                        // Sweeping a box is casting its centre against the other box grown by its size.
                        Bounds grown = new Bounds(other.bounds.center, other.bounds.extents + ob.extents);
                        if (grown.Contains(ob.center, -1e-3f)) continue;
                        if (!grown.Ray(ob.center, dir, out float d, out Vector3 n, 1e-3f) || d > allowed) continue;
                        if (other.isTrigger) { now.Add(Pair(own, other)); continue; }
                        allowed = d;
                        hitNormal = n;
                    }
                }
                rb.transform.position += dir * allowed;
                if (hitNormal != Vector3.zero)
                {
                    float into = rb.velocity.x * hitNormal.x + rb.velocity.y * hitNormal.y + rb.velocity.z * hitNormal.z;
                    if (into < 0) rb.velocity -= hitNormal * into;
                }
            }
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (bodyOf[a] == null && bodyOf[b] == null) continue;
                    if (bodyOf[a] == bodyOf[b]) continue;
                    if (a.bounds.Touches(b.bounds, 1e-3f)) now.Add(Pair(a, b));
                }
            foreach ((Collider a, Collider b) in now)
            {
                if (!a.live || !b.live) continue;
                bool first = !touching.Contains((a, b));
                if (a.isTrigger || b.isTrigger)
                {
                    string m = first ? "OnTriggerEnter" : "OnTriggerStay";
                    Engine.Send(a.gameObject, m, b);
                    Engine.Send(b.gameObject, m, a);
                }
                else
                {
                    string m = first ? "OnCollisionEnter" : "OnCollisionStay";
                    Engine.Send(a.gameObject, m, new Collision { collider = b });
                    Engine.Send(b.gameObject, m, new Collision { collider = a });
                }
            }
            // Pairs that stop touching simply leave the set, so no OnTriggerExit or
            // OnCollisionExit is ever sent, unlike Unity.
            touching = now;
        }

        /// <summary>Pushes a body out of the static solid colliders it sinks into, along the shallowest axis.</summary>
        static void Depenetrate(Rigidbody rb, List<Collider> colliders, Dictionary<Collider, Rigidbody> bodyOf)
        {
            foreach (Collider own in colliders.Where(c => bodyOf[c] == rb && !c.isTrigger))
                foreach (Collider other in colliders.Where(c => bodyOf[c] == null && !c.isTrigger))
                {
                    Bounds a = own.bounds, b = other.bounds;
                    Vector3 gap = a.center - b.center;
                    Vector3 depth = a.extents + b.extents - new Vector3(Math.Abs(gap.x), Math.Abs(gap.y), Math.Abs(gap.z));
                    if (depth.x <= 1e-3f || depth.y <= 1e-3f || depth.z <= 1e-3f) continue;
                    Vector3 push = depth.y <= depth.x && depth.y <= depth.z ? new Vector3(0, gap.y < 0 ? -depth.y : depth.y, 0)
                        : depth.x <= depth.z ? new Vector3(gap.x < 0 ? -depth.x : depth.x, 0, 0)
                        : new Vector3(0, 0, gap.z < 0 ? -depth.z : depth.z);
                    rb.transform.position += push;
                }
        }

        static (Collider, Collider) Pair(Collider a, Collider b)
        {
            return Engine.components.IndexOf(a) < Engine.components.IndexOf(b) ? (a, b) : (b, a);
        }

        internal static void Clear() { touching.Clear(); }
    }
}
