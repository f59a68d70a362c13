// Stand-in for UnityEngine's Rect, Bounds, Plane and GeometryUtility (the engine is not available here): plain
// rectangle, axis-aligned box and plane value types with the engine's math, and the camera frustum tests.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

        public Vector2 size { get => new Vector2(width, height); set { width = value.x; height = value.y; } }
        public float xMin => Math.Min(x, x + width);
        public float xMax => Math.Max(x, x + width);
        public float yMin => Math.Min(y, y + height);
        public float yMax => Math.Max(y, y + height);

        public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
    }

    /// <summary>An axis-aligned box given by its center and its extents (half its size).</summary>
    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 m_Center;
        Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Extents * 2f; set => m_Extents = value * 0.5f; }
        public Vector3 extents { get => m_Extents; set => m_Extents = value; }
        public Vector3 min => m_Center - m_Extents;
        public Vector3 max => m_Center + m_Extents;

        void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        /// <summary>Grows the box to hold the point.</summary>
        internal void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));

        /// <summary>Grows the box by amount along each axis (half on each side).</summary>
        internal void Expand(Vector3 amount) => m_Extents += amount * 0.5f;

        internal bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        /// <summary>The point of the box nearest to point (the point itself when inside).</summary>
        internal Vector3 ClosestPoint(Vector3 point) => Vector3.Min(Vector3.Max(point, min), max);

        internal float SqrDistance(Vector3 point) => (ClosestPoint(point) - point).sqrMagnitude;

        /// <summary>Distance along the ray to where it enters the box (0 when it starts inside) and the face's normal; false when it misses.</summary>
        internal bool IntersectRay(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            normal = -d;
            distance = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < 1E-8f)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis]) return false;
                    continue;
                }
                float t1 = (lo[axis] - o[axis]) / d[axis];
                float t2 = (hi[axis] - o[axis]) / d[axis];
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tNear)
                {
                    tNear = t1;
                    normal = Vector3.zero;
                    normal[axis] = sign;
                }
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar || tFar < 0f) return false;
            }
            if (tNear < 0f)
            {
                tNear = 0f;
                normal = -d;
            }
            distance = tNear;
            return true;
        }

        public bool Equals(Bounds other) => m_Center.Equals(other.m_Center) && m_Extents.Equals(other.m_Extents);
        public override bool Equals(object other) => other is Bounds b && Equals(b);
        public override int GetHashCode() => m_Center.GetHashCode() ^ (m_Extents.GetHashCode() << 2);
        public override string ToString() => $"Center: {m_Center}, Extents: {m_Extents}";
    }

    /// <summary>A plane through the points p with Dot(normal, p) + distance == 0; the normal's side is the positive one.</summary>
    public struct Plane
    {
        Vector3 m_Normal;
        float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_Normal = inNormal.normalized;
            m_Distance = -Vector3.Dot(m_Normal, inPoint);
        }

        public Vector3 normal => m_Normal;
        public float distance => m_Distance;

        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(m_Normal, point) + m_Distance;

        public override string ToString() => $"(normal:{m_Normal}, distance:{m_Distance:F2})";
    }

    public static class GeometryUtility
    {
        /// <summary>
        /// The six planes of the camera's view frustum (left, right, bottom, top, near, far), normals pointing inwards.
        /// </summary>
        public static void CalculateFrustumPlanes(Camera camera, Plane[] planes)
        {
            if (planes == null || planes.Length < 6) throw new ArgumentException("Planes array must be of length 6.", nameof(planes));
            var t = camera.transform;
            Vector3 pos = t.position, f = t.forward, r = t.right, u = t.up;
            float tanY = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float tanX = tanY * camera.aspect;
            // each side plane holds the camera position and one frustum edge direction
            planes[0] = new Plane(Vector3.Cross(u, f - r * tanX), pos);
            planes[1] = new Plane(Vector3.Cross(f + r * tanX, u), pos);
            planes[2] = new Plane(Vector3.Cross(f - u * tanY, r), pos);
            planes[3] = new Plane(Vector3.Cross(r, f + u * tanY), pos);
            planes[4] = new Plane(f, pos + f * camera.nearClipPlane);
            planes[5] = new Plane(-f, pos + f * camera.farClipPlane);
        }

        /// <summary>True when the box is inside or crosses every plane (on its positive side).</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (var plane in planes)
            {
                Vector3 n = plane.normal;
                float reach = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
                if (plane.GetDistanceToPoint(c) + reach < 0f) return false;
            }
            return true;
        }
    }
}
