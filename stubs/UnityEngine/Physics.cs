// Stand-in for the Unity engine: colliders and ray/point queries. There is no simulation: queries test the
// colliders the scripts added, by their world-space boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Collider collider => m_Collider;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
        public Rigidbody rigidbody => m_Collider != null ? m_Collider.GetComponent<Rigidbody>() : null;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);
        public Bounds bounds
        {
            get
            {
                var lb = LocalBounds; var m = transform.localToWorldMatrix;
                var b = new Bounds(m.MultiplyPoint3x4(lb.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(m.MultiplyPoint3x4(lb.center + Vector3.Scale(lb.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
                return b;
            }
        }
        /// <summary>
        /// The ray is tested against the world-space box from bounds, not the collider's real
        /// shape, and the normal is always the reversed ray direction. Unity tests the actual shape
        /// and returns the surface normal.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
            hitInfo = new RaycastHit { m_Collider = this, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
            return true;
        }
        public Vector3 ClosestPoint(Vector3 p) => bounds.ClosestPoint(p);
    }
    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center, m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }
        internal override Bounds LocalBounds => new Bounds(m_Center, m_Size);
    }
    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center; [SerializeField] float m_Radius = 0.5f;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }
        internal override Bounds LocalBounds => new Bounds(m_Center, Vector3.one * m_Radius * 2f);
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override Bounds LocalBounds => new Bounds(center, new Vector3(radius * 2, height, radius * 2));
    }
    public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } public bool convex { get; set; } }
    public class PhysicMaterial : Object { }
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// The transform is set at once here. Unity applies MovePosition and MoveRotation during
        /// the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;
        /// <summary>
        /// AddForce, Sleep and WakeUp do nothing, and velocity is only stored. In Unity, forces
        /// change velocity at the next physics step.
        /// </summary>
        public void AddForce(Vector3 f) { }
        public void AddForce(Vector3 f, ForceMode mode) { }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        public const int IgnoreRaycastLayer = 1 << 2;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers { get; set; } = true;

        static IEnumerable<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask)
        {
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, out var hit, maxDistance)) yield return hit;
            }
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var all = Hits(ray, maxDistance, layerMask).OrderBy(h => h.distance).ToList();
            hitInfo = all.FirstOrDefault();
            return all.Count > 0;
        }
        /// <summary>
        /// The QueryTriggerInteraction argument is ignored and queriesHitTriggers is never read, so
        /// triggers are always hit. In Unity, Ignore skips trigger colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) => Raycast(ray, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Ray ray) => Raycast(ray, out _);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray, out _, maxDistance);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(new Ray(origin, direction));
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => RaycastAll(ray, maxDistance, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => Hits(ray, maxDistance, layerMask).OrderBy(h => h.distance).ToArray();
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            int n = Math.Min(all.Length, results.Length);
            Array.Copy(all, results, n);
            return n;
        }
        /// <summary>
        /// Distance is measured to each collider's world-space box, so a sphere or capsule counts
        /// as its box. Unity tests the actual shape.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
            => Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.bounds.Intersects(new Bounds(center, halfExtents * 2))).ToArray();
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
        /// <summary>
        /// Simulate has an empty body here. In Unity it advances the physics scene by the given
        /// step.
        /// </summary>
        public static void Simulate(float step) { }
    }

    // ---- 2D
    public struct ContactFilter2D
    {
        public bool useTriggers, useLayerMask, useDepth, useOutsideDepth, useNormalAngle, useOutsideNormalAngle;
        public LayerMask layerMask;
        public float minDepth, maxDepth, minNormalAngle, maxNormalAngle;
        public ContactFilter2D NoFilter() { useTriggers = true; useLayerMask = false; return this; }
        public void SetLayerMask(LayerMask mask) { layerMask = mask; useLayerMask = true; }
        public void ClearLayerMask() { useLayerMask = false; }
        /// <summary>
        /// Only useLayerMask counts here. In Unity, isFiltering is also true when triggers are
        /// excluded or depth or normal-angle filtering is on. Unity's NoFilter also clears those
        /// flags.
        /// </summary>
        public bool isFiltering => useLayerMask;
    }

    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        public Collider2D collider => m_Collider;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.m_Collider != null;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public bool usedByEffector { get; set; }
        internal virtual Vector2 LocalSize => Vector2.one;
        public Bounds bounds
        {
            get
            {
                var m = transform.localToWorldMatrix; var s = LocalSize / 2f;
                var b = new Bounds(m.MultiplyPoint3x4(offset), Vector3.zero);
                b.Encapsulate(m.MultiplyPoint3x4(offset + new Vector2(-s.x, -s.y))); b.Encapsulate(m.MultiplyPoint3x4(offset + new Vector2(s.x, s.y)));
                b.Encapsulate(m.MultiplyPoint3x4(offset + new Vector2(-s.x, s.y))); b.Encapsulate(m.MultiplyPoint3x4(offset + new Vector2(s.x, -s.y)));
                return b;
            }
        }
        /// <summary>
        /// The point is tested against the box from LocalSize, so a CircleCollider2D behaves as a
        /// square. Unity tests the real shape.
        /// </summary>
        public bool OverlapPoint(Vector2 point)
        {
            var local = (Vector2)transform.InverseTransformPoint(point) - offset; var s = LocalSize / 2f;
            return isActiveAndEnabled && Mathf.Abs(local.x) <= s.x && Mathf.Abs(local.y) <= s.y;
        }
        public int OverlapCollider(ContactFilter2D filter, Collider2D[] results)
        {
            int n = 0;
            var b = bounds; b.extents = new Vector3(b.extents.x, b.extents.y, 1e6f);
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c == this || !c.isActiveAndEnabled || (filter.useLayerMask && (filter.layerMask & (1 << c.gameObject.layer)) == 0) || (!filter.useTriggers && c.isTrigger)) continue;
                var cb = c.bounds; cb.extents = new Vector3(cb.extents.x, cb.extents.y, 1e6f);
                if (cb.Intersects(b)) { if (n < results.Length) results[n] = c; n++; }
            }
            return Math.Min(n, results.Length);
        }
        public int OverlapCollider(ContactFilter2D filter, List<Collider2D> results)
        {
            // Overlaps beyond 256 colliders are dropped. Unity's list overload grows the list to
            // hold every overlap.
            var arr = new Collider2D[256]; int n = OverlapCollider(filter, arr);
            results.Clear(); results.AddRange(arr.Take(n)); return n;
        }
        public bool IsTouching(Collider2D other) { var a = bounds; var b = other.bounds; a.extents = new Vector3(a.extents.x, a.extents.y, 1e6f); b.extents = new Vector3(b.extents.x, b.extents.y, 1e6f); return a.Intersects(b); }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
        public float edgeRadius { get; set; }
        public bool autoTiling { get; set; }
        internal override Vector2 LocalSize => m_Size;
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 LocalSize => Vector2.one * radius * 2f;
    }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
        public int pathCount { get; set; } = 1;
        /// <summary>
        /// The index is ignored and only one point array is kept. Unity stores each path
        /// separately.
        /// </summary>
        public void SetPath(int index, Vector2[] pts) => points = pts;
        internal override Vector2 LocalSize
        {
            get { if (points.Length == 0) return Vector2.zero; var mn = points.Aggregate(Vector2.Min); var mx = points.Aggregate(Vector2.Max); return new Vector2(2 * Mathf.Max(Mathf.Abs(mn.x), Mathf.Abs(mx.x)), 2 * Mathf.Max(Mathf.Abs(mn.y), Mathf.Abs(mx.y))); }
        }
    }
    /// <summary>
    /// Its points are never used for its size, so it is tested as a unit square around offset.
    /// Unity builds the shape from the points.
    /// </summary>
    public class EdgeCollider2D : Collider2D { public Vector2[] points { get; set; } = new Vector2[0]; }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool simulated { get; set; } = true;
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector2 p) => transform.position = p;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        /// <summary>
        /// This value is stored but never read, so 2D queries include triggers either way. In
        /// Unity, false excludes them.
        /// </summary>
        public static bool queriesHitTriggers { get; set; } = true;
        static IEnumerable<Collider2D> All(int mask) => Object.FindObjectsOfType<Collider2D>().Where(c => c.isActiveAndEnabled && (mask & (1 << c.gameObject.layer)) != 0);
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => All(layerMask).FirstOrDefault(c => c.OverlapPoint(point));
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) => All(layerMask).Where(c => c.OverlapPoint(point)).ToArray();
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => All(layerMask).FirstOrDefault(c => ((Vector2)c.bounds.ClosestPoint(point) - point).sqrMagnitude <= radius * radius);
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => All(layerMask).Where(c => ((Vector2)c.bounds.ClosestPoint(point) - point).sqrMagnitude <= radius * radius).ToArray();
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, Mathf.Infinity);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers) => RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var ray = new Ray(new Vector3(origin.x, origin.y, 0), new Vector3(direction.x, direction.y, 0));
            var list = new List<RaycastHit2D>();
            foreach (var c in All(layerMask))
            {
                var b = c.bounds; b.extents = new Vector3(b.extents.x, b.extents.y, 1f); b.center = new Vector3(b.center.x, b.center.y, 0);
                if (direction == Vector2.zero) { if (c.OverlapPoint(origin)) list.Add(new RaycastHit2D { m_Collider = c, point = origin }); continue; }
                // normal and fraction stay zero here. Unity fills both for a hit.
                if (b.IntersectRay(ray, out float d) && d <= distance) list.Add(new RaycastHit2D { m_Collider = c, distance = d, point = ray.GetPoint(d) });
            }
            return list.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            // Only the crossing with the z = 0 plane is tested. Unity checks the ray against each
            // collider at its own z position.
            if (Mathf.Abs(ray.direction.z) < 1e-6f) return default;
            float t = -ray.origin.z / ray.direction.z;
            return t < 0 || t > distance ? default : Raycast(ray.GetPoint(t), Vector2.zero, 0f, layerMask);
        }
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            if (Mathf.Abs(ray.direction.z) < 1e-6f) return new RaycastHit2D[0];
            float t = -ray.origin.z / ray.direction.z;
            return RaycastAll(ray.GetPoint(t), Vector2.zero, 0f, layerMask);
        }
    }
}
