// Stand-in for UnityEngine physics: Collider and its kinds, Rigidbody, CharacterController, Ray, RaycastHit,
// Collision and Physics queries. The scene's geometry is missing: one flat ground, the plane y = 0 on layer 8,
// plus the enabled colliders of active objects by their shape. Triggers raise OnTriggerEnter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;
        public Vector3 origin;
        public Vector3 direction { get => dir; set => dir = value.normalized; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// This gives the collider's own transform even when a Rigidbody sits on a parent object.
        /// Unity's RaycastHit.transform gives the rigidbody's transform in that case.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        // Shape in world space: a segment a-b with radius r (sphere, capsule), or null for a box (see BoxCollider).
        internal virtual bool Segment(out Vector3 a, out Vector3 b, out float r) { a = b = transform.position; r = 0f; return true; }
        internal bool Live => !destroyed && enabled && go != null && go.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override bool Segment(out Vector3 a, out Vector3 b, out float r) { a = b = Vector3.zero; r = 0f; return false; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override bool Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            a = b = transform.TransformPoint(center);
            r = radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            return true;
        }
    }

    /// <summary>
    /// The capsule always lies along the local y axis (see Capsule). This stub has no direction
    /// setting, which Unity's CapsuleCollider has.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        internal override bool Segment(out Vector3 a, out Vector3 b, out float r) => PhysicsShapes.Capsule(transform, center, radius, height, out a, out b, out r);
    }

    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        internal override bool Segment(out Vector3 a, out Vector3 b, out float r) => PhysicsShapes.Capsule(transform, center, radius, height, out a, out b, out r);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        /// <summary>
        /// Empty body: the torque is dropped and the call has no effect. Unity adds it to the
        /// body's rotation.
        /// </summary>
        public void AddTorque(Vector3 torque) { }
    }

    static class PhysicsShapes
    {
        internal static GameObject groundObj;
        internal static Collider Ground
        {
            get
            {
                if (!groundObj)
                {
                    groundObj = new GameObject("Ground") { layer = 8 };
                    Engine.objects.Remove(groundObj);
                    colliders.Remove((Collider)groundObj.AddInternal(typeof(BoxCollider), false));
                }
                return groundObj.GetComponent<BoxCollider>();
            }
        }

        internal static bool Capsule(Transform t, Vector3 center, float radius, float height, out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = t.lossyScale;
            r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            float half = Math.Max(0f, height * Math.Abs(s.y) / 2f - r);
            Vector3 c = t.TransformPoint(center), up = t.rotation * Vector3.up;
            a = c - up * half; b = c + up * half;
            return true;
        }

        static float SegParam(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a; float l = ab.sqrMagnitude;
            return l < 1e-12f ? 0f : Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        // Closest points of segments p1-q1 and p2-q2: parameters s, t.
        static void SegSeg(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out float s, out float t)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r);
            if (a < 1e-12f && e < 1e-12f) { s = t = 0f; return; }
            if (a < 1e-12f) { s = 0f; t = Mathf.Clamp01(f / e); return; }
            float c = Vector3.Dot(d1, r);
            if (e < 1e-12f) { t = 0f; s = Mathf.Clamp01(-c / a); return; }
            float bb = Vector3.Dot(d1, d2), den = a * e - bb * bb;
            s = den > 1e-12f ? Mathf.Clamp01((bb * f - c * e) / den) : 0f;
            t = (bb * s + f) / e;
            if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
            else if (t > 1f) { t = 1f; s = Mathf.Clamp01((bb - c) / a); }
        }

        static Vector3 BoxClosest(BoxCollider bc, Vector3 p, out bool inside)
        {
            Vector3 l = bc.transform.InverseTransformPoint(p) - bc.center, h = bc.size * 0.5f;
            Vector3 c = new Vector3(Mathf.Clamp(l.x, -Math.Abs(h.x), Math.Abs(h.x)), Mathf.Clamp(l.y, -Math.Abs(h.y), Math.Abs(h.y)), Mathf.Clamp(l.z, -Math.Abs(h.z), Math.Abs(h.z)));
            inside = c == l;
            return bc.transform.TransformPoint(c + bc.center);
        }

        // Distance from p to the collider's surface (0 or less inside).
        internal static float Distance(Collider c, Vector3 p)
        {
            if (c == Ground) return p.y;
            if (c.Segment(out Vector3 a, out Vector3 b, out float r)) return Vector3.Distance(p, Vector3.Lerp(a, b, SegParam(p, a, b))) - r;
            Vector3 q = BoxClosest((BoxCollider)c, p, out bool inside);
            return inside ? 0f : Vector3.Distance(p, q);
        }

        // Sweeps a sphere of the given radius from origin along dir (unit) up to max; startInside tells whether it began overlapping.
        internal static bool Sweep(Collider c, Vector3 origin, Vector3 dir, float radius, float max, out RaycastHit hit, out bool startInside)
        {
            hit = new RaycastHit { collider = c };
            startInside = false;
            if (c == Ground)
            {
                if (origin.y - radius <= 0f) { startInside = origin.y >= 0f && radius > 0f; if (!startInside) return false; hit.normal = Vector3.up; return true; }
                if (dir.y >= 0f) return false;
                float t = (origin.y - radius) / -dir.y;
                if (t > max) return false;
                Vector3 pt = origin + dir * t; pt.y = 0f;
                hit.point = pt; hit.normal = Vector3.up; hit.distance = t; return true;
            }
            if (c.Segment(out Vector3 a, out Vector3 b, out float r))
            {
                float R = r + radius;
                SegSeg(origin, origin + dir * max, a, b, out float s, out float u);
                Vector3 onRay = origin + dir * (s * max), onSeg = Vector3.Lerp(a, b, u);
                float d = Vector3.Distance(onRay, onSeg);
                if (d > R) return false;
                float t = s * max - (float)Math.Sqrt(Math.Max(0f, R * R - d * d));
                if (t <= 0f)
                {
                    if (Distance(c, origin) <= radius) { startInside = true; hit.normal = -dir; return true; }
                    t = 0f;
                }
                Vector3 centre = origin + dir * t, axis = Vector3.Lerp(a, b, SegParam(centre, a, b));
                hit.normal = (centre - axis).normalized; hit.point = axis + hit.normal * r; hit.distance = t;
                return true;
            }
            var bc = (BoxCollider)c;
            Transform tr = bc.transform;
            Vector3 lo = tr.InverseTransformPoint(origin) - bc.center, ld = tr.InverseTransformPoint(origin + dir) - bc.center - lo;
            Vector3 sc = tr.lossyScale, h = bc.size * 0.5f;
            float tin = 0f, tout = max; int axisIn = -1;
            for (int i = 0; i < 3; i++)
            {
                float ext = Math.Abs(h[i]) + (Math.Abs(sc[i]) > 1e-6f ? radius / Math.Abs(sc[i]) : 0f);
                if (Math.Abs(ld[i]) < 1e-9f) { if (lo[i] < -ext || lo[i] > ext) return false; continue; }
                float t1 = (-ext - lo[i]) / ld[i], t2 = (ext - lo[i]) / ld[i];
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tin) { tin = t1; axisIn = i; }
                if (t2 < tout) tout = t2;
                if (tin > tout) return false;
            }
            if (axisIn < 0) { startInside = true; hit.normal = -dir; return true; }
            Vector3 n = Vector3.zero; n[axisIn] = ld[axisIn] > 0f ? -1f : 1f;
            hit.normal = (tr.rotation * n).normalized;
            hit.distance = tin;
            hit.point = BoxClosest(bc, origin + dir * tin, out _);
            return true;
        }

        internal static bool Overlaps(Collider x, Collider y)
        {
            if (x.Segment(out Vector3 a, out Vector3 b, out float r))
            {
                if (y.Segment(out Vector3 c, out Vector3 d, out float r2))
                {
                    SegSeg(a, b, c, d, out float s, out float t);
                    return Vector3.Distance(Vector3.Lerp(a, b, s), Vector3.Lerp(c, d, t)) <= r + r2;
                }
                for (int i = 0; i <= 8; i++) if (Distance(y, Vector3.Lerp(a, b, i / 8f)) <= r) return true;
                return false;
            }
            // Two boxes count as overlapping only when the centre of one lies inside the other, so
            // boxes that cross without containing each other's centre are missed. Unity tests the
            // full shapes.
            if (!y.Segment(out _, out _, out _)) return Distance(x, y.transform.TransformPoint(((BoxCollider)y).center)) <= 0f || Distance(y, x.transform.TransformPoint(((BoxCollider)x).center)) <= 0f;
            return Overlaps(y, x);
        }

        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static IEnumerable<Collider> Live(int mask)
        {
            if ((mask & (1 << 8)) != 0) yield return Ground;
            foreach (Collider c in colliders.ToArray()) if ((mask & (1 << c.go.layer)) != 0 && c.Live) yield return c;
        }

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool HasBody(Collider c) => c is CharacterController || c.go.GetComponentInParent<Rigidbody>() != null;
        // Before the scripts' Update, as Unity's physics step: a trigger pair that begins to overlap gets OnTriggerEnter on both sides.
        internal static void Step()
        {
            var now = new HashSet<(Collider, Collider)>();
            Collider[] all = colliders.Where(c => c.Live).ToArray();
            foreach (Collider x in all)
            {
                if (!HasBody(x)) continue;
                foreach (Collider y in all)
                {
                    if (y.go == x.go || !(x.isTrigger || y.isTrigger)) continue;
                    var key = x.GetHashCode() < y.GetHashCode() ? (x, y) : (y, x);
                    if (now.Contains(key) || !Overlaps(x, y)) continue;
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    // Only OnTriggerEnter is raised. This stub sends no OnTriggerStay,
                    // OnTriggerExit or OnCollision messages, which Unity does send.
                    Messages.Send(x.go, "OnTriggerEnter", y, true, SendMessageOptions.DontRequireReceiver, 0);
                    if (y.Live && x.Live) Messages.Send(y.go, "OnTriggerEnter", x, true, SendMessageOptions.DontRequireReceiver, 0);
                }
            }
            touching.Clear(); touching.UnionWith(now);
        }
        internal static void Clear() { colliders.Clear(); touching.Clear(); }
    }

    public static class Physics
    {
        const float Far = 1e6f;
        static RaycastHit[] Cast(Vector3 origin, Vector3 dir, float radius, float max, int mask, bool all, bool skipInside)
        {
            dir = dir.normalized;
            var hits = new List<RaycastHit>();
            if (dir.sqrMagnitude == 0f) return hits.ToArray();
            foreach (Collider c in PhysicsShapes.Live(mask))
            {
                if (!PhysicsShapes.Sweep(c, origin, dir, radius, max, out RaycastHit h, out bool inside)) continue;
                if (inside && (skipInside || !all)) continue;
                hits.Add(h);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return all ? hits.ToArray() : hits.Take(1).ToArray();
        }
        static bool First(RaycastHit[] hits, out RaycastHit hit) { hit = hits.Length > 0 ? hits[0] : default; return hits.Length > 0; }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => First(Cast(origin, direction, 0f, maxDistance, layerMask, false, true), out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, ~(1 << 2));
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Cast(origin, direction, 0f, maxDistance, layerMask, true, true);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => First(Cast(origin, direction, radius, maxDistance, layerMask, false, true), out hitInfo);
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) => Cast(origin, direction, radius, maxDistance, layerMask, true, false);
        /// <summary>
        /// The capsule is approximated by five sphere casts from points spaced evenly along
        /// point1-point2, keeping each collider's nearest hit. Unity sweeps the whole capsule as
        /// one shape.
        /// </summary>
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            var byCollider = new Dictionary<Collider, RaycastHit>();
            for (int i = 0; i <= 4; i++)
                foreach (RaycastHit h in Cast(Vector3.Lerp(point1, point2, i / 4f), direction, radius, maxDistance, layerMask, true, false))
                    if (!byCollider.TryGetValue(h.collider, out RaycastHit o) || h.distance < o.distance) byCollider[h.collider] = h;
            return byCollider.Values.OrderBy(h => h.distance).ToArray();
        }
        /// <summary>
        /// This casts a sphere whose radius is the largest half-extent and ignores orientation.
        /// Unity sweeps the oriented box itself.
        /// </summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask)
            => First(Cast(center, direction, Mathf.Max(Math.Abs(halfExtents.x), Math.Abs(halfExtents.y), Math.Abs(halfExtents.z)), maxDistance, layerMask, false, true), out hitInfo);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
            => PhysicsShapes.Live(layerMask).Where(c => PhysicsShapes.Distance(c, position) <= radius).ToArray();
    }
}
