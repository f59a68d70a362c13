/*
 * Turns a collision volume into an attack hit box that reports targets to its group. A volume with
 * a Unity collider reports through trigger callbacks. Each overlap with a JCollisionVolume_React
 * owned by another pawn becomes a JCollisionResult stored in the group under that pawn's guid,
 * while an overlap with anything else may notify a non-pawn owner. SetScale resizes the Unity
 * collider, or replaces CollisionShape, from a shape name and a list of numbers. The static
 * Property methods build one JCollisionShape from explicit values and pass it, with requester,
 * team and type, to the private initializer.
 */
using System;
using System.Linq;
using UnityEngine;
using Zensator.Game;
using System.Collections.Generic;
using Linq = System.Linq.Enumerable;

namespace Zensator.Game
{
    public class JCollisionVolume_Attack : JCollisionVolume
    {
        #region UNITY CALLBACK METHOD

        /// <summary>
        /// The volume starts with both the component and its collider disabled, so it gets no
        /// trigger events and is skipped by the group scan. Setting enabled to true later runs the
        /// base OnEnable, which turns the collider back on.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            enabled = false;

            if (HasUnityCollider == true)
            {
                _collider.enabled = false;
            }
        }

        /// <summary>
        /// Enter and Stay both record the hit; the group's per-guid check keeps repeats within a
        /// step from adding a second result.
        /// </summary>
        protected virtual void OnTriggerEnter(Collider other)
        {
            collisionCheckImpl(other);
        }

        protected virtual void OnTriggerStay(Collider other)
        {
            collisionCheckImpl(other);
        }

        private void collisionCheckImpl(Collider other)
        {
            if (gameObject.activeSelf == false || _collisionVolumeGroup.Owner == null)    // 자신이 꺼져있거나, 오브젝트 풀링이 잘못되어 Owner가 null인 경우 방지
                return;

            var react = other.GetComponent<JCollisionVolume_React>();

            // JGP
            if (react != null)
            {
                // React가 자신이면 충돌 대상에서 제외
                if (react.OwnerGamePawn.Guid == _collisionVolumeGroup.Owner.Guid || react.OwnerGamePawn.Guid == _collisionVolumeGroup.OwnerGamePawn?.Guid)
                    return;

                // Overlaps with react volumes owned by the group's Owner or OwnerGamePawn were
                // dropped above. The result is keyed by the react owner's guid, so several react
                // volumes on one pawn collapse into one hit per step.
                var result = JCollisionResult.Create(react.OwnerGamePawn, other);
                _collisionVolumeGroup.AddCollisionDetectResult(react.OwnerGamePawn.Guid, result);
            }
            // JActor(etc)
            else if (Owner is not JGamePawn)
            {
                // Reached for colliders without a React component only when this volume's own
                // Owner is not a JGamePawn. A null Owner also passes that test, hence this check
                // before sending OnCollisionTriggerObject.
                if (Owner != null)
                    JEventHandler.ExecuteEvent(Owner.gameObject, "OnCollisionTriggerObject");
            }
        }

        #endregion UNITY CALLBACK METHOD
        public void SyncPosition()
        {
            
        }

        /// <summary>
        /// The scale list is read by index: Box and Rect need 3 values, Sphere and Circle 1, and
        /// Capsule, Line, VariableLine and Cone 2; a shorter list throws. Box, Sphere and Capsule
        /// resize the Unity collider only when its type matches, multiplying by _scaleRatio. That
        /// value stays 0 until SetScaleRatio is called, so SetScaleRatio must come first for a
        /// non-zero size.
        /// </summary>
        public void SetScale(string shape, List<float> scale)
        {
            switch (shape)
            {
                case "Box":
                    // Example, with r as JEngineBase._game_distance_ratio and _scaleRatio 1.5:
                    // scale [2, 1, 2] gives a box of (3r, 1.5r, 3r).
                    if (Collider is BoxCollider boxCol)
                        boxCol.size = new Vector3(scale[0], scale[1], scale[2]) * _scaleRatio*JEngineBase._game_distance_ratio;
                    break;
                // Sphere reads only scale[0] as radius; Capsule reads radius then height, the same
                // order that OriginSize records.
                case "Sphere":
                    if (Collider is SphereCollider sphereCol)
                        sphereCol.radius = scale[0] * _scaleRatio * JEngineBase._game_distance_ratio;
                    break;
                case "Capsule":
                    if (Collider is CapsuleCollider capsuleCol)
                    {
                        capsuleCol.radius = scale[0] * _scaleRatio * JEngineBase._game_distance_ratio;
                        capsuleCol.height = scale[1] * _scaleRatio * JEngineBase._game_distance_ratio;
                    }
                    break;
                case "Line":
                case "VariableLine":
                    // Both line names build a ray from the transform's position and forward at the
                    // time of the call. scale[0] is the length and scale[1] the thickness, each
                    // multiplied by the distance ratio but not by _scaleRatio.
                    CollisionShape = new JCollisionShape_Ray()
                    {
                        Position = transform.position,
                        Length = scale[0] * JEngineBase._game_distance_ratio,
                        Thickness = scale[1] * JEngineBase._game_distance_ratio,
                        Direction = transform.forward
                    };
                    break;
                // Circle builds a flat disc from scale[0] as radius, placed at the current
                // transform position with no direction.
                case "Circle":
                    CollisionShape = new JCollisionShape_Disc()
                    {
                        Position = transform.position,
                        Radius = scale[0] * JEngineBase._game_distance_ratio
                    };
                    break;
                case "Cone":
                    // Only the radius is multiplied by the distance ratio; scale[1] is stored as
                    // the cone angle unchanged.
                    CollisionShape = new JCollisionShape_Cone()
                    {
                        Position = transform.position,
                        Radius = scale[0] * JEngineBase._game_distance_ratio,
                        Angle = scale[1],
                        Direction = transform.forward
                    };
                    break;
                case "Rect":
                    // Length and width are multiplied by the distance ratio, while scale[2] goes
                    // to Rotation as given.
                    CollisionShape = new JCollisionShape_Rect()
                    {
                        Position = transform.position,
                        Size = new Vector2(scale[0] * JEngineBase._game_distance_ratio, scale[1] * JEngineBase._game_distance_ratio),
                        Rotation = scale[2]
                    };
                    break;

                // Any other name, including a case mismatch such as box, leaves both the collider
                // and CollisionShape unchanged.
                default:
                    break;
            }
        }

        private static JCollisionVolume initializer(JGamePawn requester, eTeamLayer team, eTypeLayer type, JCollisionShape shape)
        {
            return null;
        }

        /// <summary>
        /// Each Property factory builds one shape from its arguments and hands it, with requester,
        /// team and type, to initializer, returning what initializer returns.
        /// </summary>
        public static JCollisionVolume PropertyBox(JGamePawn requester,
                                               eTeamLayer team,
                                               eTypeLayer type,
                                               Vector3 position,
                                               Vector3 size,
                                               Quaternion rotation)
        {
            // Unlike SetScale, the factories apply neither _scaleRatio nor the distance ratio; the
            // values are stored as passed.
            var shape = new JCollisionShape_Box()
            {
                Position = position,
                Size = size,
                Rotation = rotation
            };

            return initializer(requester, team, type, shape);
        }

        /// <summary>
        /// Same as the overload above but without a position, so the box's Position keeps whatever
        /// its constructor leaves.
        /// </summary>
        public static JCollisionVolume PropertyBox(JGamePawn requester,
                                               eTeamLayer team,
                                               eTypeLayer type,
                                               Vector3 size,
                                               Quaternion rotation)
        {
            var shape = new JCollisionShape_Box()
            {
                Size = size,
                Rotation = rotation
            };

            return initializer(requester, team, type, shape);
        }

        public static JCollisionVolume PropertySphere(JGamePawn requester,
                                                  eTeamLayer team,
                                                  eTypeLayer type,
                                                  Vector3 position,
                                                  float radius)
        {
            var shape = new JCollisionShape_Sphere()
            {
                Position = position,
                Radius = radius
            };

            return initializer(requester, team, type, shape);
        }

        /// <summary>
        /// Position is left unset; only the radius is given.
        /// </summary>
        public static JCollisionVolume PropertySphere(JGamePawn requester,
                                                  eTeamLayer team,
                                                  eTypeLayer type,
                                                  float radius)
        {
            var shape = new JCollisionShape_Sphere()
            {
                Radius = radius
            };

            return initializer(requester, team, type, shape);
        }

        public static JCollisionVolume PropertyRay(JGamePawn requester,
                                               eTeamLayer team,
                                               eTypeLayer type,
                                               Vector3 position,
                                               Vector3 direction,
                                               float length,
                                               float thickness)
        {
            // Direction is stored as passed; nothing here normalizes it.
            var shape = new JCollisionShape_Ray()
            {
                Position = position,
                Direction = direction,
                Length = length,
                Thickness = thickness
            };

            return initializer(requester, team, type, shape);
        }

        public static JCollisionVolume PropertyRay(JGamePawn requester,
                                               eTeamLayer team,
                                               eTypeLayer type,
                                               Vector3 direction,
                                               float length,
                                               float thickness)
        {
            var shape = new JCollisionShape_Ray()
            {
                Direction = direction,
                Length = length,
                Thickness = thickness
            };

            return initializer(requester, team, type, shape);
        }

        /// <summary>
        /// Position : 원형 이펙트 중점 (Local) <br/>
        /// Size : (X = Length, Y = Thickness) 
        /// </summary>
        public static JCollisionVolume PropertyRect(JGamePawn requester,
                                                eTeamLayer team,
                                                eTypeLayer type,
                                                Vector3 position,
                                                Vector2 size,
                                                float rotation)
        {
            // Rotation is a single float here, unlike the box factories, which take a Quaternion.
            var shape = new JCollisionShape_Rect()
            {
                Position = position,
                Size = size,
                Rotation = rotation
            };

            return initializer(requester, team, type, shape);
        }

        /// <summary>
        /// Size : (X = Length, Y = Thickness) 
        /// </summary>
        public static JCollisionVolume PropertyRect(JGamePawn requester,
                                                eTeamLayer team,
                                                eTypeLayer type,
                                                Vector2 size,
                                                float rotation)
        {
            var shape = new JCollisionShape_Rect()
            {
                Size = size,
                Rotation = rotation
            };

            return initializer(requester, team, type, shape);
        }

        /// <summary>
        /// Position : 원형 이펙트 중점 (Local) <br/>
        /// Radius : 효과 반지름 
        /// </summary>
        public static JCollisionVolume PropertyDisc(JGamePawn requester,
                                                eTeamLayer team,
                                                eTypeLayer type,
                                                Vector3 position,
                                                float radius)
        {
            var shape = new JCollisionShape_Disc()
            {
                Position = position,
                Radius = radius
            };

            return initializer(requester, team, type, shape);
        }

        /// <summary>
        /// Radius : 효과 반지름 
        /// </summary>
        public static JCollisionVolume PropertyDisc(JGamePawn requester,
                                                eTeamLayer team,
                                                eTypeLayer type,
                                                float radius)
        {
            var shape = new JCollisionShape_Disc()
            {
                Radius = radius
            };

            return initializer(requester, team, type, shape);
        }

        /// <summary>
        /// Position : 원형 이펙트 중점 (Local) <br/>
        /// Radius : 효과 반지름 <br/>
        /// Angle : 효과 각도 <br/>
        /// Direction : 기준 방향
        /// </summary>
        public static JCollisionVolume PropertyCone(JGamePawn requester,
                                                eTeamLayer team,
                                                eTypeLayer type,
                                                Vector3 position,
                                                Vector3 direction,
                                                float radius,
                                                float angle)
        {
            var shape = new JCollisionShape_Cone()
            {
                Position = position,
                Radius = radius,
                Angle = angle,
                Direction = direction
            };

            return initializer(requester, team, type, shape);
        }

        /// <summary>
        /// Radius : 효과 반지름 <br/>
        /// Angle : 효과 각도 <br/>
        /// Direction : 기준 방향
        /// </summary>
        public static JCollisionVolume PropertyCone(JGamePawn requester,
                                                eTeamLayer team,
                                                eTypeLayer type,
                                                Vector3 direction,
                                                float radius,
                                                float angle)
        {
            var shape = new JCollisionShape_Cone()
            {
                Radius = radius,
                Angle = angle,
                Direction = direction
            };

            return initializer(requester, team, type, shape);
        }

        /// <summary>
        /// Passes no shape, only requester, team and type.
        /// </summary>
        public static JCollisionVolume PropertyNone(JGamePawn requester,
                                                eTeamLayer team,
                                                eTypeLayer type)
        {
            return initializer(requester, team, type, null);
        }
    }
}
