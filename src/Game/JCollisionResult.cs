/*
 * Describes one collision between a shape and a target collider, plus two plain raycast-hit
 * records. JCollisionResult is built through Create with the target object, its collider and an
 * optional hit point. Every other property is computed from those on each read, so nothing is
 * cached.
 */
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 충돌 결과
    /// </summary>
    public class JCollisionResult
    {
        public JCollisionShape SourceCollisionShape
        {
            get;
            private set;
        }

        public Collider TargetCollider
        {
            get;
            private set;
        }

        public JCollisionVolumeGroup AttackCVGroup
        {
            get;
            set;
        }

        /// <summary>
        /// Runs GetComponent on every read; the result is null when the collider carries no such
        /// component.
        /// </summary>
        public JCollisionVolume_React ReactCV => TargetCollider.GetComponent<JCollisionVolume_React>();

        public object Target
        {
            get;
            private set;
        }

        /// <summary>
        /// Null when Target is not a JGamePawn, because of the as cast; TargetAvatar below behaves
        /// the same way for JAvatar.
        /// </summary>
        public JGamePawn TargetUnit => Target as JGamePawn;

        public JAvatar TargetAvatar => Target as JAvatar;

        /// <summary>
        /// Uses the hit point given to Create when there is one; otherwise the midpoint of the
        /// shape position and the collider's transform position, e.g. (0,0,0) and (2,0,4) give
        /// (1,0,2).
        /// </summary>
        public Vector3 HitPoint => _hitPoint ?? (SourceCollisionShape.Position + TargetCollider.transform.position) / 2.0f;

        public float Distance => Vector3.Distance(SourceCollisionShape.Position, TargetCollider.transform.position);

        public static JCollisionResult Create(object target, Collider targetCollider, Vector3? hitPoint = null)
        {
            return new JCollisionResult
            {
                Target = target,
                TargetCollider = targetCollider,
                _hitPoint = hitPoint,
            };
        }

        private Vector3? _hitPoint;
    }

    public struct JRaycastHit
    {
        public Transform Transform { get; set; }

        public JGamePawn GamePawn { get; set; }

        public Vector3 Point { get; set; }

        public Vector3 Normal { get; set; }

        public float Distance { get; set; }

        public JAvatar Avatar => GamePawn as JAvatar;
    }

    public struct JRaycastHit<T> where T : MonoBehaviour
    {
        public Transform Transform { get; set; }

        public T Target { get; set; }

        public Vector3 Point { get; set; }

        public Vector3 Normal { get; set; }

        public float Distance { get; set; }
    }
}
