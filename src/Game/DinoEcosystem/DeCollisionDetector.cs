/*
 * Wraps Unity box overlap queries into sequences of typed hits. For each collider it finds the
 * nearest parent component of the requested type and skips the caller's own unit. The BoxCollider
 * overload converts a collider into a world space box. The field unit helpers reduce hits to units
 * or tiles, and CheckCollision combines them into a yes/no test. All queries share one static
 * collider buffer, so results are only valid until the next query.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public static class DeCollisionDetector
    {
        const int _maxCollisions = 30; // u nity recommend of the buffer size was 8, but set 30 for prevent of the Not Enough buffer size runtime error

        public const int MaxCollisionCount = 100;
        static private RaycastHit _hitResult = default;
        static public RaycastHit HitResult { get { return _hitResult; } set { _hitResult = value; } }

        /// <summary>
        /// Shared by every overlap query; Physics.OverlapBoxNonAlloc writes at most its 30 slots,
        /// so further colliders in the box are left out.
        /// </summary>
        static readonly private Collider[] _resultColliderBuffers = new Collider[_maxCollisions];
        static readonly private RaycastHit[] _resultHitBuffers = new RaycastHit[_maxCollisions];

        static readonly private Collider[] _overlapResults = new Collider[MaxCollisionCount];
        static public Collider[] OverlapResults { get { return _overlapResults; } }
        static public IEnumerable<JRaycastHit<T>> OverlapBoxAll<T>(Vector3 center, Vector3 size, Quaternion rotation,
            DeFieldUnit except = null, int layerMask = Physics.DefaultRaycastLayers, bool orderByDistance = false)
            where T : MonoBehaviour
        {
            // OverlapBox takes half extents, so a size of (2, 4, 2) becomes (1, 2, 1).
            Vector3 worldHalfExtents = size / 2f;

            int nCount = Physics.OverlapBoxNonAlloc(center, worldHalfExtents, _resultColliderBuffers, rotation, layerMask);

            // The query is lazy and reads the shared buffer only when enumerated, so consume it
            // before running another overlap query.
            var results = from c in _resultColliderBuffers.Take(nCount)
                          let t = c.GetComponentInParent<T>()
                          where (t != null && t != except)
                          select new JRaycastHit<T>
                          {
                              Transform = c.transform,
                              Target = c.GetComponentInParent<T>(),
                              Point = c.ClosestPoint(center),
                              Normal = c.transform.forward,
                              Distance = Vector3.Distance(c.ClosestPoint(center), center),
                          };

            if (orderByDistance)
            {
                // OrderBy is a stable sort, so hits at equal distance keep their buffer order.
                results = results.OrderBy(h => h.Distance);
            }

            return results;
        }

        static public IEnumerable<JRaycastHit<T>> OverlapBoxAll<T>(BoxCollider collider, DeFieldUnit except = null, int layerMask = Physics.DefaultRaycastLayers, bool orderByDistance = false)
            where T : MonoBehaviour
        {
            // The center and size are taken into world space with the transform's position,
            // rotation and scale.
            return OverlapBoxAll<T>(collider.transform.TransformPoint(collider.center), Vector3.Scale(collider.size, collider.transform.lossyScale), collider.transform.rotation, except, layerMask, orderByDistance);
        }

        static public IEnumerable<DeFieldUnit> OverlapFieldUnits(DeFieldUnit fieldUnit)
        {
            // Passing the unit as except keeps it from matching its own collider.
            return OverlapBoxAll<DeFieldUnit>(fieldUnit.Collider, fieldUnit).Select(h => h.Target);
        }

        static public IEnumerable<DeFieldUnit> OverlapFieldUnits(Vector3 center, Vector3 size, Quaternion rotation,
            DeFieldUnit except = null, int layerMask = Physics.DefaultRaycastLayers, bool orderByDistance = false)
        {
            return OverlapBoxAll<DeFieldUnit>(center, size, rotation, except, layerMask, orderByDistance).Select(h => h.Target);
        }

        static public IEnumerable<DeFieldTile> OverlapTiles(DeFieldUnit fieldUnit)
        {
            return OverlapBoxAll<DeFieldTile>(fieldUnit.Collider, fieldUnit).Select(h => h.Target);
        }

        static public bool CheckCollision(DeFieldUnit fieldUnit)
        {
            // Tiles are checked first; Any stops at the first match, so the unit query only runs
            // when no tile overlaps.
            return OverlapTiles(fieldUnit).Any() || OverlapFieldUnits(fieldUnit).Any();
        }
    }
}
