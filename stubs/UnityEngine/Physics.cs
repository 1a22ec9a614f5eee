// Stands in for the engine's physics queries: colliders are their world bounds; rays, sphere casts and
// overlaps hit the active, enabled colliders whose layer the mask holds, nearest first. No simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Collects the active, enabled colliders on layers in the mask, slab-tests each ray against
    /// their boxes and sorts hits by distance; unlike Unity, a plain Collider's bounds have zero
    /// size at its position, so only BoxCollider has any extent.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        // World-space axis-aligned box around the collider's shape.
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public virtual Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = Physics.Cast(ray, 0f, maxDistance, new[] { this }, true).FirstOrDefault();
            return hitInfo.collider != null;
        }

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            var min = Vector3.positiveInfinity; var max = Vector3.negativeInfinity;
            for (int i = 0; i < 8; i++)
            {
                var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                var p = t.TransformPoint(corner);
                min = Vector3.Min(min, p); max = Vector3.Max(max, p);
            }
            var b = new Bounds(); b.SetMinMax(min, max);
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
        public override Bounds bounds { get { return WorldBounds(transform, center, size); } }
        public override Vector3 ClosestPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position) - center;
            var h = size * 0.5f;
            local = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return transform.TransformPoint(local + center);
        }
    }

    /// <summary>
    /// Unlike Unity's RaycastHit there is no normal, transform or rigidbody.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    public static class GeometryUtility
    {
        // The six planes around the camera's view (left, right, bottom, top, near, far), their normals pointing inwards.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            float n = camera.nearClipPlane, f = camera.farClipPlane;
            Vector3 P(float x, float y, float z) { return camera.ViewportToWorldPoint(new Vector3(x, y, z)); }
            Vector3 n00 = P(0, 0, n), n10 = P(1, 0, n), n01 = P(0, 1, n), n11 = P(1, 1, n), f00 = P(0, 0, f), f10 = P(1, 0, f), f01 = P(0, 1, f), f11 = P(1, 1, f);
            var inside = P(0.5f, 0.5f, (n + f) * 0.5f);
            var planes = new[]
            {
                new Plane(n00, f00, n01), new Plane(n10, n11, f10), new Plane(n00, n10, f00),
                new Plane(n01, f01, n11), new Plane(n00, n01, n10), new Plane(f00, f10, f01)
            };
            for (int i = 0; i < planes.Length; i++)
                if (planes[i].GetDistanceToPoint(inside) < 0f) { planes[i].normal = -planes[i].normal; planes[i].distance = -planes[i].distance; }
            return planes;
        }
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (var p in planes)
            {
                var far = new Vector3(p.normal.x >= 0 ? bounds.max.x : bounds.min.x, p.normal.y >= 0 ? bounds.max.y : bounds.min.y, p.normal.z >= 0 ? bounds.max.z : bounds.min.z);
                if (p.GetDistanceToPoint(far) < 0f) return false;
            }
            return true;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;

        static IEnumerable<Collider> Active(int layerMask)
        {
            return GameObject.all.ToArray().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);
        }

        // Slab test of a ray against a box; false when the box is behind or beyond maxDistance.
        static bool Intersect(Ray ray, Bounds b, float maxDistance, out float distance)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            distance = Math.Max(tMin, 0f);
            return tMax >= tMin && tMax >= 0f && distance <= maxDistance;
        }

        static RaycastHit[] Cast(Ray ray, float radius, float maxDistance, int layerMask, bool skipInside)
        {
            return Cast(ray, radius, maxDistance, Active(layerMask), skipInside);
        }
        internal static RaycastHit[] Cast(Ray ray, float radius, float maxDistance, IEnumerable<Collider> colliders, bool skipInside)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in colliders)
            {
                var b = c.bounds; var grown = b; grown.Expand(radius * 2f);
                if (skipInside && b.Contains(ray.origin)) continue;
                if (!Intersect(ray, grown, maxDistance, out float d)) continue;
                var p = radius > 0f ? b.ClosestPoint(ray.GetPoint(d)) : ray.GetPoint(d);
                hits.Add(new RaycastHit { point = p, distance = d, collider = c });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static int Fill<T>(T[] found, T[] results) { int n = Math.Min(found.Length, results.Length); Array.Copy(found, results, n); return n; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = Cast(ray, 0f, maxDistance, layerMask, true);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        /// <summary>
        /// Results come sorted nearest first, while Unity leaves their order undefined.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return Cast(ray, 0f, maxDistance, layerMask, true); }
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Fill(RaycastAll(ray, maxDistance, layerMask), results);
        }
        /// <summary>
        /// The sphere is swept as the hit box grown by the radius on every side, so near box
        /// corners it hits where Unity's swept sphere would miss.
        /// </summary>
        public static int SphereCastNonAlloc(Ray ray, float radius, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Fill(Cast(ray, radius, maxDistance, layerMask, false), results);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Active(layerMask).Where(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                .OrderBy(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude).ToArray();
        }
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers)
        {
            return Fill(OverlapSphere(position, radius, layerMask), results);
        }
        /// <summary>
        /// The turned box is replaced by the axis-aligned box around its corners, unlike Unity's
        /// exact oriented test: half extents (1,1,1) turned 45 degrees about y reach about 1.41
        /// along x and z.
        /// </summary>
        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int layerMask = AllLayers)
        {
            var box = new Bounds(center, Vector3.zero);
            for (int i = 0; i < 8; i++)
                box.Encapsulate(center + orientation * Vector3.Scale(halfExtents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
            return Fill(Active(layerMask).Where(c => c.bounds.Intersects(box)).OrderBy(c => (c.bounds.center - center).sqrMagnitude).ToArray(), results);
        }
    }
}
