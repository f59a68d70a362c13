// Stand-in for UnityEngine's Physics, Ray, RaycastHit and QueryTriggerInteraction (the engine is not available here):
// there is no physics engine. Queries (raycasts, shape casts, overlaps, penetration) are answered against the world
// bounds of the enabled colliders on active objects in the scene, filtered by layer mask; a cast sweeps the query
// shape's box. Simulate moves each non-kinematic rigidbody by its velocity (no gravity: nothing would hold a body up),
// then finds the contacts between colliders and sends their messages (see PhysicsContacts.cs), honouring the pairs
// given to IgnoreCollision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get => m_Origin; set => m_Origin = value; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }

        public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;

        public override string ToString() => $"Origin: {m_Origin}, Dir: {m_Direction}";
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider => m_Collider;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
        public Rigidbody rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
    }

    public class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal const int AllLayers = -1;

        static readonly HashSet<(Collider, Collider)> s_ignoredPairs = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>Whether the engine would step physics by itself each fixed update; nothing is stepped either way.</summary>
        public static bool autoSimulation { get; set; } = true;

        /// <summary>How far apart two colliders still touch (the project's Physics setting).</summary>
        public static float defaultContactOffset { get; set; } = 0.01f;

        /// <summary>Which pairs without a non-kinematic rigidbody make contacts: the project's Physics setting, which the
        /// engine's scripts cannot change; the host sets it as the project does.</summary>
        public static ContactPairsMode contactPairsMode { get; set; }

        /// <summary>Steps the simulation by step seconds: nothing moves; the contacts now are found and their messages sent.</summary>
        public static void Simulate(float step)
        {
            PhysicsContacts.Move(step);
            PhysicsContacts.Step();
        }

        /// <summary>Records that the two colliders should not collide (their contacts are left out).</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (collider1 == null || collider2 == null) return;
            if (ignore)
            {
                s_ignoredPairs.Add((collider1, collider2));
                s_ignoredPairs.Add((collider2, collider1));
            }
            else
            {
                s_ignoredPairs.Remove((collider1, collider2));
                s_ignoredPairs.Remove((collider2, collider1));
            }
        }

        internal static bool IsIgnored(Collider collider1, Collider collider2) => s_ignoredPairs.Contains((collider1, collider2));

        internal static void Reset()
        {
            s_ignoredPairs.Clear();
            PhysicsContacts.Reset();
            contactPairsMode = ContactPairsMode.DefaultContactPairs;
        }

        // ---- raycasts ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        /// <summary>The nearest collider the ray enters within maxDistance; colliders the ray starts inside are not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = Sweep(ray.origin, ray.direction, Vector3.zero, null, maxDistance, layerMask, queryTriggerInteraction, false);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Sweep(ray.origin, ray.direction, Vector3.zero, null, maxDistance, layerMask, queryTriggerInteraction, false).ToArray();

        // ---- shape casts ----

        /// <summary>Sweeps a sphere; colliders it overlaps at the start are not hit.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = Sweep(origin, direction, Vector3.one * radius, b => b.SqrDistance(origin) <= radius * radius, maxDistance, layerMask, queryTriggerInteraction, false);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        /// <summary>All the colliders a swept sphere meets, nearest first; those it overlaps at the start come with distance 0 and point zero.</summary>
        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Fill(Sweep(origin, direction, Vector3.one * radius, b => b.SqrDistance(origin) <= radius * radius, maxDistance, layerMask, queryTriggerInteraction, true), results);

        /// <summary>Sweeps a capsule (the segment point1-point2 grown by radius); colliders it overlaps at the start are not hit.</summary>
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = Sweep((point1 + point2) * 0.5f, direction, CapsuleHalfExtents(point1, point2, radius), b => SqrDistanceSegmentBox(point1, point2, b) <= radius * radius, maxDistance, layerMask, queryTriggerInteraction, false);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        public static int CapsuleCastNonAlloc(Vector3 point1, Vector3 point2, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Fill(Sweep((point1 + point2) * 0.5f, direction, CapsuleHalfExtents(point1, point2, radius), b => SqrDistanceSegmentBox(point1, point2, b) <= radius * radius, maxDistance, layerMask, queryTriggerInteraction, true), results);

        // ---- overlaps ----

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Overlap(b => b.SqrDistance(position) <= radius * radius, layerMask, queryTriggerInteraction).ToArray();

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Fill(Overlap(b => b.SqrDistance(position) <= radius * radius, layerMask, queryTriggerInteraction), results);

        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Overlap(b => SqrDistanceSegmentBox(point0, point1, b) <= radius * radius, layerMask, queryTriggerInteraction).ToArray();

        public static int OverlapCapsuleNonAlloc(Vector3 point0, Vector3 point1, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Fill(Overlap(b => SqrDistanceSegmentBox(point0, point1, b) <= radius * radius, layerMask, queryTriggerInteraction), results);

        /// <summary>The colliders whose bounds meet the box (center, half extents, orientation).</summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Overlap(b => BoxMeetsBounds(center, halfExtents, orientation, b), layerMask, queryTriggerInteraction).ToArray();

        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Fill(Overlap(b => BoxMeetsBounds(center, halfExtents, orientation, b), layerMask, queryTriggerInteraction), results);

        /// <summary>
        /// Whether the two colliders, placed at the given poses, overlap; if so, the direction (an axis) and distance
        /// to move the first one by to separate them.
        /// </summary>
        public static bool ComputePenetration(Collider colliderA, Vector3 positionA, Quaternion rotationA, Collider colliderB, Vector3 positionB, Quaternion rotationB, out Vector3 direction, out float distance)
        {
            direction = Vector3.zero;
            distance = 0f;
            if (colliderA == null || colliderB == null) return false;
            Bounds a = colliderA.BoundsAt(positionA, rotationA), b = colliderB.BoundsAt(positionB, rotationB);
            float best = float.PositiveInfinity;
            int bestAxis = -1;
            for (int axis = 0; axis < 3; axis++)
            {
                float depth = Math.Min(a.max[axis] - b.min[axis], b.max[axis] - a.min[axis]);
                if (depth <= 0f) return false;
                if (depth < best) { best = depth; bestAxis = axis; }
            }
            direction[bestAxis] = a.center[bestAxis] >= b.center[bestAxis] ? 1f : -1f;
            distance = best;
            return true;
        }

        // ---- shared work ----

        static List<Collider> Candidates(int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
                if (c.IsQueryable(layerMask, queryTriggerInteraction)) list.Add(c);
            return list;
        }

        static List<Collider> Overlap(Func<Bounds, bool> meets, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var list = new List<Collider>();
            foreach (var c in Candidates(layerMask, queryTriggerInteraction))
                if (meets(c.bounds)) list.Add(c);
            return list;
        }

        /// <summary>
        /// Moves a box of the given half extents from origin along direction and lists the colliders it meets, nearest
        /// first. startsInside tells whether the query shape already overlaps a collider's bounds at the start (for a
        /// ray, null: the origin is inside); such colliders are listed with distance 0 only when keepStartOverlaps is set.
        /// </summary>
        static List<RaycastHit> Sweep(Vector3 origin, Vector3 direction, Vector3 halfExtents, Func<Bounds, bool> startsInside, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction, bool keepStartOverlaps)
        {
            var hits = new List<RaycastHit>();
            var ray = new Ray(origin, direction);
            if (ray.direction.sqrMagnitude < 0.5f) return hits;
            foreach (var c in Candidates(layerMask, queryTriggerInteraction))
            {
                Bounds b = c.bounds;
                bool inside = startsInside != null ? startsInside(b) : b.Contains(origin);
                if (inside)
                {
                    if (keepStartOverlaps)
                        hits.Add(new RaycastHit { m_Collider = c, point = Vector3.zero, normal = -ray.direction, distance = 0f });
                    continue;
                }
                var grown = new Bounds(b.center, b.size + halfExtents * 2f);
                if (!grown.IntersectRay(ray, out float t, out Vector3 normal) || t > maxDistance) continue;
                Vector3 at = ray.GetPoint(t);
                hits.Add(new RaycastHit { m_Collider = c, point = b.ClosestPoint(at), normal = normal, distance = t });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        static int Fill<T>(List<T> found, T[] results)
        {
            int n = Math.Min(found.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = found[i];
            return n;
        }

        static Vector3 CapsuleHalfExtents(Vector3 point1, Vector3 point2, float radius)
        {
            Vector3 d = point2 - point1;
            return new Vector3(Math.Abs(d.x), Math.Abs(d.y), Math.Abs(d.z)) * 0.5f + Vector3.one * radius;
        }

        internal static Vector3 ClosestPointOnSegment(Vector3 a, Vector3 b, Vector3 point)
        {
            Vector3 ab = b - a;
            float len = ab.sqrMagnitude;
            if (len < 1E-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(point - a, ab) / len);
        }

        /// <summary>Squared distance between a segment and a box, found by projecting back and forth (both are convex).</summary>
        static float SqrDistanceSegmentBox(Vector3 a, Vector3 b, Bounds box)
        {
            Vector3 onSegment = (a + b) * 0.5f, onBox = box.ClosestPoint(onSegment);
            for (int i = 0; i < 16; i++)
            {
                onSegment = ClosestPointOnSegment(a, b, onBox);
                Vector3 next = box.ClosestPoint(onSegment);
                if ((next - onBox).sqrMagnitude < 1E-10f) { onBox = next; break; }
                onBox = next;
            }
            return (onBox - onSegment).sqrMagnitude;
        }

        /// <summary>Separating-axis test between an oriented box and an axis-aligned one.</summary>
        static bool BoxMeetsBounds(Vector3 center, Vector3 halfExtents, Quaternion orientation, Bounds bounds)
        {
            var axesA = new[] { Vector3.right, Vector3.up, Vector3.forward };
            var axesB = new[] { orientation * Vector3.right, orientation * Vector3.up, orientation * Vector3.forward };
            Vector3 ea = bounds.extents, eb = halfExtents, d = center - bounds.center;
            var tests = new List<Vector3>(15);
            tests.AddRange(axesA);
            tests.AddRange(axesB);
            foreach (var u in axesA)
                foreach (var v in axesB)
                {
                    Vector3 cross = Vector3.Cross(u, v);
                    if (cross.sqrMagnitude > 1E-8f) tests.Add(cross.normalized);
                }
            foreach (var axis in tests)
            {
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += ea[i] * Math.Abs(Vector3.Dot(axesA[i], axis));
                    rb += eb[i] * Math.Abs(Vector3.Dot(axesB[i], axis));
                }
                if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb) return false;
            }
            return true;
        }
    }
}
