/*
 * Wraps Unity physics queries for a field scene: rays, sphere and capsule casts, overlap tests and
 * a step that pushes one collider out of another. Results come back either as raw Unity hits or as
 * game pawns found through ParentField. Pawn-level queries walk ParentField.GamePawns and ask each
 * pawn to raycast itself. Collider-level queries call Physics with an eCollisionGroupMask cast to
 * an int layer mask. Most overloads fill in float.MaxValue and AllLayers and forward to one full
 * version. Several queries fill fixed-size instance buffers and return lazy sequences over them,
 * so a result must be consumed before the next query refills the same buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Holds per-instance query buffers and the last single-cast hit, so one instance should not
    /// start a query that refills a buffer while an earlier lazy result over that buffer is still
    /// being read.
    /// </summary>
    public class JFieldPhysics
    {
        /// <summary>
        /// Scene categories as distinct bits (1, 2, 4), so they can be combined with bitwise OR;
        /// RST_ALL is -1, which has every bit set, and RST_NONE has none.
        /// </summary>
        public enum RSceneType
        {
            RST_NONE = 0,
            RST_CHARACTER = 1,
            RST_OBJECT = 2,
            RST_TERRAIN = 4,
            RST_ALL = -1,
        }

        /// <summary>
        /// Half-height used by OverlapDisc and OverlapRect. The disc reaches from world y -100 to y
        /// 100, while the rect box reaches 100 above and below position.y.
        /// </summary>
        public static readonly float _max_distance = 100.0f;
        /// <summary>
        /// Mask used by the overloads that take no mask; it is cast to int before reaching Unity,
        /// so its value serves directly as a layer bitmask.
        /// </summary>
        public const eCollisionGroupMask AllLayers = eCollisionGroupMask.CCGM_ALL;
        /// <summary>
        /// Bit 2 set (value 4), the bit of Unity's built-in Ignore Raycast layer;
        /// DefaultRaycastLayers is every other bit.
        /// </summary>
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        /// <summary>
        /// Gap kept between colliders. OverlapCount and SingleCast shrink radii by it, SingleCast
        /// lengthens its cast by it, and ComputePenetration adds it to each push so the resolved
        /// pose ends just clear of contact. The squared constant is 0.01 × 0.01.
        /// </summary>
        public const float c_ColliderSpacing = 0.01f;
        public const float c_ColliderSpacingSquared = 0.0001f;
        public const float c_SlopeLimitSpacing = 0.3f;
        public const int MaxCollisionCount = 100;

        /// <summary>
        /// Shared by OverlapSphereAll and OverlapColliders; the NonAlloc calls stop at 30
        /// colliders, and anything beyond that is not reported.
        /// </summary>
        private Collider[] _resultColliderBuffers = new Collider[30];
        /// <summary>
        /// Shared by the SphereCast and CapsuleCast methods, again capped at 30 hits; their results
        /// are lazy views over this array, so a later cast on the same instance changes what an
        /// unconsumed earlier result yields.
        /// </summary>
        private RaycastHit[] _resultHitBuffers = new RaycastHit[30];
        /// <summary>
        /// Filled by OverlapCount (up to 100 colliders) and reused by ComputePenetration, whose
        /// slot 0 is overwritten by each OverlapCount call inside its loop.
        /// </summary>
        protected Collider[] _overlapResults = new Collider[100];

        /// <summary>
        /// Written by SingleCast through its out parameter and read back through HitResult after a
        /// cast returns true.
        /// </summary>
        protected RaycastHit _hitResult;
        public virtual RaycastHit HitResult
        {
            get { return _hitResult; }
            set { _hitResult = value;  }
        }
        /// <summary>
        /// Returns the buffer itself rather than a copy, so callers see the colliders from the most
        /// recent OverlapCount and see them change on the next call; only the first count entries
        /// that call returned are current.
        /// </summary>
        public virtual Collider[] OverlapResults
        {
            get { return _overlapResults; }
        }

        /// <summary>
        /// 충돌 영역을 체크 해줌(필도 씬 참조)
        /// </summary>
        public JFieldScene ParentField { get; set; }
        public static void IgnoreCollision(params Collider[] colliders)
        {
            IgnoreCollision(true, colliders);
        }
        public static void AllowCollision(params Collider[] colliders)
        {
            IgnoreCollision(false, colliders);
        }
        /// <summary>
        /// Visits every ordered pair, so each unordered pair is set twice with the same flag; null
        /// entries and a collider paired with itself are skipped. With colliders A, B, C this makes
        /// six calls: AB, AC, BA, BC, CA, CB.
        /// </summary>
        public static void IgnoreCollision(bool ignore, params Collider[] colliders)
        {
            foreach (Collider collider in colliders)
            {
                if(null == collider) continue;

                foreach (Collider other in colliders)
                {
                    if(null == other || collider == other) continue;

                    Physics.IgnoreCollision(collider, other, ignore);
                }
            }
        }

        //! GameObject & Point
        public bool RaycastObject(Ray ray, float maxDistance, eCollisionGroupMask layerMask, out UnityEngine.GameObject foundGO, out Vector3 hitPoint, out Vector3 hitNormal, out float distance)
        {
            // The group mask enum is cast straight to int and used as the Unity layer mask.
            if (UnityEngine.Physics.Raycast(ray, out RaycastHit info, maxDistance, (int)layerMask))
            {
                foundGO = info.transform.gameObject;
                hitPoint = info.point;
                hitNormal = info.normal;
                distance = info.distance;
                return true;
            }

            // On a miss the outputs still get defined values: no object, the ray origin as the
            // point, world up as the normal and zero distance. PickPoint and the picking methods
            // pass that origin on to their callers.
            foundGO = null;
            hitPoint = ray.GetPoint(0f);
            hitNormal = Vector3.up;
            distance = 0f;

            return false;
        }
        /// <summary>
        /// These overloads fill unspecified arguments with float.MaxValue, AllLayers and discarded
        /// outs, then forward to the full version above.
        /// </summary>
        public bool RaycastObject(Ray ray)
        {
            return RaycastObject(ray, float.MaxValue, AllLayers, out var _, out var _, out var _, out var _);
        }
        public bool RaycastObject(Ray ray, float maxDistance, out UnityEngine.GameObject foundGO)
        {
            return RaycastObject(ray, maxDistance, AllLayers, out foundGO, out var _, out var _, out var _);
        }
        public bool RaycastObject(Ray ray, float maxDistance, eCollisionGroupMask layerMask, out UnityEngine.GameObject foundGO)
        {
            return RaycastObject(ray, maxDistance, layerMask, out foundGO, out var _, out var _, out var _);
        }
        public bool RaycastObject(Ray ray, out UnityEngine.GameObject foundGO, out Vector3 hitPoint, out Vector3 hitNormal)
        {
            return RaycastObject(ray, float.MaxValue, AllLayers, out foundGO, out hitPoint, out hitNormal, out var _);
        }
        public bool RaycastObject(Ray ray, float maxDistance, out UnityEngine.GameObject foundGO, out Vector3 hitPoint, out Vector3 hitNormal)
        {
            return RaycastObject(ray, maxDistance, AllLayers, out foundGO, out hitPoint, out hitNormal, out var _);
        }
        public bool RaycastObject(Ray ray, float maxDistance, eCollisionGroupMask layerMask, out Vector3 hitPoint, out Vector3 hitNormal, out float distance)
        {
            return RaycastObject(ray, maxDistance, layerMask, out var _, out hitPoint, out hitNormal, out distance);
        }
        public bool RaycastObject(Ray ray, float maxDistance, eCollisionGroupMask layerMask, out UnityEngine.GameObject foundGO, out Vector3 hitPoint, out Vector3 hitNormal)
        {
            return RaycastObject(ray, maxDistance, layerMask, out foundGO, out hitPoint, out hitNormal, out _);
        }

        //! Character
        public bool RaycastGamePawn<T>(Ray ray, float maxDistance, eCollisionGroupMask layerGroupMask, bool nearstPawn, out T foundPawn, out Vector3 hitPoint) where T : JGamePawn
        {
            // Ray origin; used both to rank pawns in the nearest-pawn case and as the fallback hit
            // point.
            Vector3 startPoint = ray.GetPoint(0);
            Vector3 destPoint = startPoint;
            // The group mask is reinterpreted as a LayerMask and tested against each pawn's own
            // Layer value instead of being passed to Unity.
            LayerMask layerMask = (LayerMask)(int)layerGroupMask;

            // The filter runs lazily and writes destPoint as a side effect, so destPoint holds
            // the point from the last pawn the lambda evaluated.
            IEnumerable<T> list = this.ParentField.GamePawns.OfType<T>().Where((p) =>
            {
                // A pawn passes only if its layer is in the mask and its own Raycast reports a hit
                // within maxDistance. The layer check runs first, so Raycast is skipped for pawns
                // outside the mask.
                return layerMask.Contains(p.Layer) && p.Raycast(ray, maxDistance, out destPoint);
            });

            if (nearstPawn)
            {
                // MinBy enumerates every matching pawn, so destPoint is taken again from foundPawn
                // afterwards.
                foundPawn = list.MinBy((pawn) =>
                {
                    // Ranks by squared distance from the ray origin to the pawn's Position, not to
                    // the hit point. Example: with the origin at 0, pawn A centred at 10 but hit
                    // at 7, and pawn B centred at 8 and hit at 8, B is chosen.
                    return (pawn.Position - startPoint).sqrMagnitude;
                });

                // Running Raycast again on the chosen pawn recovers that pawn's own hit point.
                // When no pawn matched, or the repeat misses, the hit point falls back to the ray
                // origin.
                if (null == foundPawn || false == foundPawn.Raycast(ray, maxDistance, out destPoint))
                {
                    destPoint = startPoint;
                }
            }
            else
            {
                // FirstOrDefault stops at the first pawn that passes the filter, in GamePawns
                // order, so destPoint is that pawn's hit point and not necessarily the closest
                // hit.
                foundPawn = list.FirstOrDefault();
            }

            hitPoint = destPoint;

            // Success depends only on whether a pawn was found.
            return null != foundPawn;
        }
        /// <summary>
        /// These untyped and JAvatar overloads pick T and fill a missing range and mask with
        /// float.MaxValue and AllLayers.
        /// </summary>
        public bool RaycastGamePawn(Ray ray, bool nearstPawn, out JGamePawn foundPawn)
        {
            return this.RaycastGamePawn<JGamePawn>(ray, float.MaxValue, AllLayers, nearstPawn, out foundPawn, out Vector3 _);
        }
        public bool RaycastGamePawn(Ray ray, bool nearstPawn, out JGamePawn foundPawn, out Vector3 hitPoint)
        {
            return this.RaycastGamePawn<JGamePawn>(ray, float.MaxValue, AllLayers, nearstPawn, out foundPawn, out hitPoint);
        }
        public bool RaycastGamePawn(Ray ray, float maxDistance, bool nearstPawn, out JGamePawn foundPawn, out Vector3 hitPoint)
        {
            return this.RaycastGamePawn<JGamePawn>(ray, maxDistance, AllLayers, nearstPawn, out foundPawn, out hitPoint);
        }
        public bool RaycastGamePawn(Ray ray, float maxDistance, eCollisionGroupMask layerMask, bool nearstPawn, out JGamePawn foundPawn, out Vector3 hitPoint)
        {
            return this.RaycastGamePawn<JGamePawn>(ray, maxDistance, layerMask, nearstPawn, out foundPawn, out hitPoint);
        }
        public bool RaycastAvatar(Ray ray, bool nearstPawn, out JAvatar foundAvatar)
        {
            return this.RaycastGamePawn<JAvatar>(ray, float.MaxValue, AllLayers, nearstPawn, out foundAvatar, out Vector3 _);
        }
        public bool RaycastAvatar(Ray ray, bool nearstPawn, out JAvatar foundAvatar, out Vector3 hitPoint)
        {
            return this.RaycastGamePawn<JAvatar>(ray, float.MaxValue, AllLayers, nearstPawn, out foundAvatar, out hitPoint);
        }
        public bool RaycastAvatar(Ray ray, float maxDistance, bool nearstPawn, out JAvatar foundAvatar, out Vector3 hitPoint)
        {
            return this.RaycastGamePawn<JAvatar>(ray, maxDistance, AllLayers, nearstPawn, out foundAvatar, out hitPoint);
        }
        public bool RaycastAvatar(Ray ray, float maxDistance, eCollisionGroupMask layerMask, bool nearstPawn, out JAvatar foundAvatar, out Vector3 hitPoint)
        {
            return this.RaycastGamePawn<JAvatar>(ray, maxDistance, layerMask, nearstPawn, out foundAvatar, out hitPoint);
        }
        /// <summary>
        /// Unlike the pawn queries, these go straight to Unity's RaycastAll and return every
        /// collider hit, in the order Unity gives. The two shorter overloads use Unity's own
        /// defaults for distance and mask.
        /// </summary>
        public RaycastHit[] RaycastAllObject(Ray ray, float maxDistance, eCollisionGroupMask layerMask)
        {
            return Physics.RaycastAll(ray, maxDistance, (int)layerMask);
        }
        public RaycastHit[] RaycastAllObject(Ray ray, float maxDistance)
        {
            return Physics.RaycastAll(ray, maxDistance);
        }
        public RaycastHit[] RaycastAllObject(Ray ray)
        {
            return Physics.RaycastAll(ray);
        }
        /// <summary>
        /// Lazy iterator: the pawn list is read, and each pawn's Raycast runs, only as the result
        /// is enumerated. Hits come in GamePawns order, unsorted, and Distance is the straight-line
        /// length from the ray origin to each hit point.
        /// </summary>
        public IEnumerable<JRaycastHit> RaycastAll<T>(Ray ray, float maxDistance, eCollisionGroupMask layerGroupMask) where T : JGamePawn
        {
            Vector3 sp = ray.origin;
            LayerMask layerMask = (LayerMask)(int)layerGroupMask;

            IEnumerable<T> pawns = this.ParentField.GamePawns.OfType<T>().Where((p) =>
            {
                return layerMask.Contains(p.Layer);
            });

            foreach (var pawn in pawns)
            {
                // Pawns whose own Raycast misses are skipped and yield nothing.
                if (pawn.Raycast(ray, maxDistance, out var point))
                {
                    yield return new JRaycastHit()
                    {
                        GamePawn = pawn,
                        Point = point,
                        Distance = Vector3.Distance(sp, point)
                    };
                }
            }
        }
        public IEnumerable<JGamePawn> RaycastAllGamePawns(Ray ray, float maxDistance, eCollisionGroupMask layerMask)
        {
            return this.RaycastAllGamePawns<JGamePawn>(ray, maxDistance, layerMask);
        }
        public IEnumerable<JGamePawn> RaycastAllGamePawns(Ray ray, float maxDistance)
        {
            return this.RaycastAllGamePawns<JGamePawn>(ray, maxDistance, AllLayers);
        }
        public IEnumerable<JGamePawn> RaycastAllGamePawns(Ray ray)
        {
            return this.RaycastAllGamePawns<JGamePawn>(ray, float.MaxValue, AllLayers);
        }
        public IEnumerable<JAvatar> RaycastAllAvatars(Ray ray, float maxDistance, eCollisionGroupMask layerMask)
        {
            return this.RaycastAllGamePawns<JAvatar>(ray, maxDistance, layerMask);
        }
        public IEnumerable<JAvatar> RaycastAllAvatars(Ray ray, float maxDistance)
        {
            return this.RaycastAllGamePawns<JAvatar>(ray, maxDistance, AllLayers);
        }
        public IEnumerable<JAvatar> RaycastAllAvatars(Ray ray)
        {
            return this.RaycastAllGamePawns<JAvatar>(ray, float.MaxValue, AllLayers);
        }
        public IEnumerable<T> RaycastAllGamePawns<T>(Ray ray, float maxDistance, eCollisionGroupMask layerMask) where T : JGamePawn
        {
            // Drops the hit data and keeps only the pawn. The as-cast always yields a T here,
            // because RaycastAll<T> only yields pawns of type T.
            return this.RaycastAll<T>(ray, maxDistance, layerMask).Select((r) =>
            {
                return r.GamePawn as T;
            });
        }
        //! Picking
        public GameObject PickObject(Camera camera, Vector3 screenPos)
        {
            return this.PickObject(camera, screenPos, float.MaxValue, AllLayers, out var _, out var _);
        }
        public GameObject PickObject(Camera camera, Vector3 screenPos, float maxDistance)
        {
            return this.PickObject(camera, screenPos, maxDistance, AllLayers, out var _, out var _);
        }
        public GameObject PickObject(Camera camera, Vector3 screenPos, float maxDistance, eCollisionGroupMask layerMask)
        {
            return this.PickObject(camera, screenPos, maxDistance, layerMask, out var _, out var _);
        }
        public GameObject PickObject(Camera camera, Vector3 screenPos, out Vector3 hitPoint, out Vector3 hitNormal)
        {
            return this.PickObject(camera, screenPos, float.MaxValue, AllLayers, out hitPoint, out hitNormal);
        }
        public GameObject PickObject(Camera camera, Vector3 screenPos, float maxDistance, out Vector3 hitPoint, out Vector3 hitNormal)
        {
            return this.PickObject(camera, screenPos, maxDistance, AllLayers, out hitPoint, out hitNormal);
        }
        public GameObject PickObject(Camera camera, Vector3 screenPos, float maxDistance, eCollisionGroupMask layerMask, out Vector3 hitPoint, out Vector3 hitNormal)
        {
            // ScreenPointToRay starts the ray on the camera's near plane under the given screen
            // position.
            Ray ray = camera.ScreenPointToRay(screenPos);

            // On a miss null is returned, but hitPoint and hitNormal still carry RaycastObject's
            // miss values: the ray origin and world up.
            if (false == this.RaycastObject(ray, maxDistance, layerMask, out var foundGO, out hitPoint, out hitNormal, out var _))
            {
                return null;
            }
            return foundGO;
        }
        public GameObject PickTerrain(Ray ray, out Vector3 hitPoint, out Vector3 hitNormal, out float distance)
        {
            // Tests only the CCGM_RAY_TERRAIN group, with no distance limit; on a miss the outputs
            // hold RaycastObject's defaults.
            if(false == this.RaycastObject(ray, float.MaxValue, eCollisionGroupMask.CCGM_RAY_TERRAIN, out var foundGO, out hitPoint, out hitNormal, out distance))
            {
                return null;
            }

            return foundGO;
        }
        public JGamePawn PickGamePawn(Camera camera, Vector3 screenPos)
        {
            return this.PickGamePawn(camera, screenPos, float.MaxValue, AllLayers, out var _);
        }
        public JGamePawn PickGamePawn(Camera camera, Vector3 screenPos, float maxDistance)
        {
            return this.PickGamePawn(camera, screenPos, maxDistance, AllLayers, out var _);
        }
        public JGamePawn PickGamePawn(Camera camera, Vector3 screenPos, float maxDistance, eCollisionGroupMask layerMask)
        {
            return this.PickGamePawn(camera, screenPos, maxDistance, layerMask, out var _);
        }
        public JGamePawn PickGamePawn(Camera camera, Vector3 screenPos, out Vector3 hitPoint)
        {
            return this.PickGamePawn(camera, screenPos, float.MaxValue, AllLayers, out hitPoint);
        }
        public JGamePawn PickGamePawn(Camera camera, Vector3 screenPos, float maxDistance, out Vector3 hitPoint)
        {
            return this.PickGamePawn(camera, screenPos, maxDistance, AllLayers, out hitPoint);
        }
        public JGamePawn PickGamePawn(Camera camera, Vector3 screenPos, float maxDistance, eCollisionGroupMask layerMask, out Vector3 hitPoint)
        {
            Ray ray = camera.ScreenPointToRay(screenPos);

            // Always asks for the nearest pawn, ranked by distance from the ray origin to each
            // pawn's position.
            if (false == this.RaycastGamePawn(ray, maxDistance, layerMask, true, out var foundPawn, out hitPoint))
            {
                return null;
            }

            return foundPawn;
        }
        public JAvatar PickAvatar(Camera camera, Vector3 screenPos)
        {
            return this.PickAvatar(camera, screenPos, float.MaxValue, AllLayers, out var _);
        }
        public JAvatar PickAvatar(Camera camera, Vector3 screenPos, float maxDistance)
        {
            return this.PickAvatar(camera, screenPos, maxDistance, AllLayers, out var _);
        }
        public JAvatar PickAvatar(Camera camera, Vector3 screenPos, float maxDistance, eCollisionGroupMask layerMask)
        {
            return this.PickAvatar(camera, screenPos, maxDistance, layerMask, out var _);
        }
        public JAvatar PickAvatar(Camera camera, Vector3 screenPos, out Vector3 hitPoint)
        {
            return this.PickAvatar(camera, screenPos, float.MaxValue, AllLayers, out hitPoint);
        }
        public JAvatar PickAvatar(Camera camera, Vector3 screenPos, float maxDistance, out Vector3 hitPoint)
        {
            return this.PickAvatar(camera, screenPos, maxDistance, AllLayers, out hitPoint);
        }
        public JAvatar PickAvatar(Camera camera, Vector3 screenPos, float maxDistance, eCollisionGroupMask layerMask, out Vector3 hitPoint)
        {
            Ray ray = camera.ScreenPointToRay(screenPos);

            // Same nearest-first rule as PickGamePawn, limited to JAvatar pawns.
            if (false == this.RaycastAvatar(ray, maxDistance, layerMask, true, out var foundAvatar, out hitPoint))
            {
                return null;
            }

            return foundAvatar;
        }
        public Vector3 PickPoint(Ray ray, float maxDistance)
        {
            // Both branches return hitPoint. On a hit it is the surface point of a terrain or
            // object collider within maxDistance; on a miss RaycastObject has set it to the ray
            // origin.
            if (false == this.RaycastObject(ray, maxDistance, eCollisionGroupMask.CCGM_RAY_TERRAIN_OBJECT, out var _, out var hitPoint, out var _, out var _))
            {
                return hitPoint;
            }

            return hitPoint;
        }
        public Vector3 PickPointTerrain(Ray ray)
        {
            // As in PickPoint, a miss yields the ray origin, here with only the terrain group
            // tested and no distance limit.
            if (false == this.RaycastObject(ray, float.MaxValue, eCollisionGroupMask.CCGM_RAY_TERRAIN, out var _, out var hitPoint, out var _, out var _))
            {
                return hitPoint;
            }

            return hitPoint;
        }
        public Vector3 PickPointTerrainObject(Ray ray, out float distance, out Vector3 normal)
        {
            // distance and normal come straight from RaycastObject, so a miss gives 0 and world up
            // alongside the ray origin.
            if (false == this.RaycastObject(ray, float.MaxValue, eCollisionGroupMask.CCGM_RAY_TERRAIN_OBJECT, out var _, out var hitPoint, out normal, out distance))
            {
                return hitPoint;
            }

            return hitPoint;
        }
        public Vector3 PickHeightPoint(Vector3 sp, float maxDistance = 100.0f)
        {
            // Casts straight down from sp. Example: sp (0, 50, 0) over ground at y 3 gives (0, 3,
            // 0); with nothing below within maxDistance it gives sp itself, so PickHeight then
            // returns 50.
            return this.PickPoint(new Ray(sp, Vector3.down),
                maxDistance);
        }
        public float PickHeight(Vector3 sp, float maxDistance = 100.0f)
        {
            return this.PickHeightPoint(sp, maxDistance).y;
        }
        /// <summary>
        /// 캐릭터간 레이 캐스트(공격 판정)
        /// </summary>
        public bool RaycastShotTarget(JAvatar attacker, Ray ray, eActionTargetType attackTargetType, float maxDistance, bool attackableGMK, bool exclusionInvinsibleCharacter, ref Vector3 hitPoint, ref JAvatar hitAvatar, ref JGamePawn hitObject)
        {
            // Every pawn on the ray is gathered and sorted nearest first by distance from the ray
            // origin to its hit point; the loop ends at the first pawn it accepts.
            IEnumerable<JRaycastHit> gamePawns = this.RaycastAll<JGamePawn>(ray, maxDistance, eCollisionGroupMask.CCGM_RAY_ARROW_ALL)
                .OrderBy((pawn) =>
                {
                    return pawn.Distance;
                });

            foreach (var r in gamePawns)
            {
                // The pawn's Layer value, read as a game-object layer, decides how the pawn is
                // treated.
                switch ((eGameObjectLayer)r.GamePawn.Layer)
                {
                    case eGameObjectLayer.CCG_OBJECT:
                        {
                            // An object stops the shot at once: it is recorded as hitObject, and
                            // no avatar behind it is considered.
                            hitObject = r.GamePawn;
                        }
                        break;
                    case eGameObjectLayer.CCG_CHARACTER_PC:
                    case eGameObjectLayer.CCG_CHARACTER_MONSTER:
                    case eGameObjectLayer.CCG_CHARACTER_NO_COLLISION:
                    case eGameObjectLayer.CCG_CHARACTER_GMK:
                    case (eGameObjectLayer)24:
                    case (eGameObjectLayer)25:
                        {
                            // A pawn on these character layers, including the two numbered ones,
                            // is accepted only if it is a JAvatar other than the attacker, passes
                            // the invincibility exclusion when that is asked for, and is
                            // attackable by the attacker. Otherwise continue moves the outer loop
                            // on to the next, farther pawn.
                            JAvatar target = r.GamePawn as JAvatar;

                            if (null == target || target == attacker
                                || (exclusionInvinsibleCharacter && target.IsInvinsible())
                                || !attacker.IsAttackable(target, attackTargetType, attackableGMK))
                                continue;

                            hitAvatar = target;
                        }
                        break;
                }

                // A pawn on any layer not listed in the switch also reaches here, so it ends the
                // search with true while neither hitAvatar nor hitObject is assigned.
                hitPoint = r.Point;

                return true;
            }

            // Nothing on the ray was accepted, so the ref arguments keep the caller's values.
            return false;
        }
        //! Overlap
        public IEnumerable<JRaycastHit> OverlapSphereAll(bool avatarOnly, Vector3 center, float radius, eCollisionGroupMask layerMask, bool orderByDistance)
        {
            // avatarOnly only changes which component a collider's parents must carry; the mask
            // and ordering are the same either way.
            if (avatarOnly)
            {
                return OverlapSphereAll<JAvatar>(center, radius, layerMask, orderByDistance);
            }

            return OverlapSphereAll<JGamePawn>(center, radius, layerMask, orderByDistance);
        }
        public IEnumerable<JRaycastHit> OverlapSphereAll<T>(Vector3 center, float radius, eCollisionGroupMask layerMask, bool orderByDistance = false) where T : MonoBehaviour
        {
            // At most 30 colliders are written; the returned count limits the part of the buffer
            // read below.
            int resultLength = Physics.OverlapSphereNonAlloc(center, radius, _resultColliderBuffers, (int)layerMask);

            // The physics query runs now, but filtering and projection are deferred. They read
            // _resultColliderBuffers when the caller enumerates, so the result must be consumed
            // before another query refills that buffer.
            IEnumerable<JRaycastHit> result = _resultColliderBuffers.Take(resultLength)
                .Where((c) =>
                {
                    // A collider counts if T is found on it or on any of its parents.
                    return null != c.GetComponentInParent<T>();
                })
                .Select((c) =>
                {
                    JRaycastHit hit = new JRaycastHit();
                    hit.Transform = c.transform;
                    // GamePawn is looked up as JGamePawn whatever T is, so it is the first
                    // JGamePawn up the hierarchy, which may sit below the T that passed the
                    // filter.
                    hit.GamePawn = c.GetComponentInParent<JGamePawn>();
                    // Point is the collider's surface point closest to the centre, and Distance is
                    // measured to it, so a collider containing the centre yields the centre itself
                    // and distance 0. Normal is just the collider's forward axis, not a surface
                    // normal.
                    hit.Point = c.ClosestPoint(center);
                    hit.Normal = hit.Transform.forward;
                    hit.Distance = Vector3.Distance(hit.Point, center);

                    return hit;
                });

            if (orderByDistance)
            {
                // Sorting is deferred too, and covers the whole filtered set once enumeration
                // starts.
                result = result.OrderBy((h) => h.Distance);
            }

            return result;
        }
        /// <summary>
        /// Sphere query over the character and gimmick groups that keeps only each hit's pawn; a
        /// pawn with several colliders in range appears once per collider.
        /// </summary>
        public IEnumerable<JGamePawn> OverlapSphereGamePawns(Vector3 center, float radius, bool orderByDistance = false)
        {
            //! Gamepawn: Monster or Player or NPC or Gimmick 
            return OverlapSphereAll(false, center, radius, (eCollisionGroupMask.CCGM_CHARACTER | eCollisionGroupMask.CCGM_GIMMICK), orderByDistance)
                .Select((h) =>
                {
                    return h.GamePawn;
                });
        }
        /// <summary>
        /// OfType keeps only hits whose pawn is a JFieldObject; as above, a pawn can appear once
        /// per collider in range.
        /// </summary>
        public IEnumerable<JFieldObject> OverlapSphereFieldObjects(Vector3 center, float radius, bool orderByDistance = false)
        {
            //! field object: hook, 투척, 이동기믹 
            return OverlapSphereAll(false, center, radius, eCollisionGroupMask.CCGM_RAY_OBJECT, orderByDistance)
                .Select((h) =>
                {
                    return h.GamePawn;
                }).OfType<JFieldObject>();
        }
        //! OverlapSphereAvatars
        public IEnumerable<JAvatar> OverlapSphereAvatars(Vector3 center, float radius, bool orderByDistance = false, params long[] exceptionsAvatars)
        {
            // Each hit is reduced to its Avatar, and OfType drops entries that are not JAvatar
            // instances, nulls included.
            var avatars = OverlapSphereAll(true, center, radius, eCollisionGroupMask.CCGM_CHARACTER, orderByDistance)
                .Select((h) =>
                {
                    return h.Avatar;
                }).OfType<JAvatar>();

            // A null or empty exclusion list skips the Guid check; otherwise an avatar whose Guid
            // appears in the list is left out. This is an iterator, so the sphere query itself
            // runs only when enumeration begins.
            if (null == exceptionsAvatars || 0 == exceptionsAvatars.Length)
            {
                foreach (var avatar in avatars)
                {
                    yield return avatar;
                }
            }
            else
            {
                foreach (var avatar in avatars)
                {
                    if (!exceptionsAvatars.Contains(avatar.Guid))
                        yield return avatar;
                }
            }
        }
        //! OverlapAvatar
        public bool OverlapAvatar(JAvatar avatarA, JAvatar avatarB)
        {
            return this.OverlapGamePawn(avatarA, avatarB);
        }
        public bool OverlapGamePawn(JGamePawn gamePawnA, JGamePawn gamePawnB)
        {
            // A pawn without a MainCollider never overlaps. Otherwise Unity's penetration test
            // runs with each collider placed at its pawn's Position and Rotation, and only the
            // yes/no result is kept.
            if (null == gamePawnA.MainCollider || null == gamePawnB.MainCollider)
            {
                return false;
            }

            return Physics.ComputePenetration(gamePawnA.MainCollider, gamePawnA.Position, gamePawnA.Rotation,
                gamePawnB.MainCollider , gamePawnB.Position, gamePawnB.Rotation,
                out Vector3 direction, out var distance);
        }
        public IEnumerable<Collider> OverlapColliders(Collider colliderA, Vector3 positionA, Quaternion rotationA,
            float radiusA, eCollisionGroupMask layerMask)
        {
            // Broad phase: a sphere of radiusA around positionA gathers at most 30 candidates, and
            // the penetration test then keeps only those that actually intersect colliderA posed
            // at positionA and rotationA. Nothing runs until enumeration, and the shared buffer is
            // read during it.
            int hitCount = UnityEngine.Physics.OverlapSphereNonAlloc(positionA, radiusA, _resultColliderBuffers, (int)layerMask);

            for (int i = 0; i < hitCount; ++i)
            {
                Collider colliderB = _resultColliderBuffers[i];

                // Each candidate is posed at its own transform while colliderA uses the caller's
                // position and rotation, so colliderA can be tested at a pose it has not moved to
                // yet.
                if (UnityEngine.Physics.ComputePenetration(colliderA, positionA, rotationA,
                    colliderB, colliderB.transform.position, colliderB.transform.rotation,
                    out Vector3 direction, out var distance))
                {
                    yield return colliderB;
                }
            }
        }
        public IEnumerable<JGamePawn> OverlapGamePawns(JAvatar avatar,
            params long[] exceptionsAvatars)
        {
            return this.OverlapGamePawns<JGamePawn>(avatar,
                (eCollisionGroupMask.CCGM_CHARACTER | eCollisionGroupMask.CCGM_GIMMICK),
                exceptionsAvatars);
        }
        public IEnumerable<JAvatar> OverlapAvatars(JAvatar avatar,
            params long[] exceptionsAvatars)
        {
            return this.OverlapGamePawns<JAvatar>(avatar,
                eCollisionGroupMask.CCGM_CHARACTER,
                exceptionsAvatars);
        }
        public IEnumerable<T> OverlapGamePawns<T>(JAvatar avatar,
            eCollisionGroupMask layerMaskGroup,
            params long[] exceptionsAvatars) where T : JGamePawn
        {
            LayerMask layerMask = (LayerMask)(int)layerMaskGroup;

            // Every pawn of type T in the field whose layer is in the mask is tested pairwise
            // against the avatar's collider. No physics broad phase is used, so the cost grows
            // with the pawn count.
            var targets = this.ParentField.GamePawns.OfType<T>()
                .Where((p) =>
                {
                    return layerMask.Contains(p.Layer);
                });

            foreach (var target in targets)
            {
                if (OverlapGamePawn(avatar, target))
                {
                    // The exclusion list may be null; matching is by Guid.
                    if (null == exceptionsAvatars || false == exceptionsAvatars.Contains(target.Guid))
                    {
                        yield return target;
                    }
                }
            }
        }
        public IEnumerable<JRaycastHit> OverlapCone(bool avatarOnly, Vector3 center, float radius, Vector3 direction, float angle, eCollisionGroupMask layerMask, bool orderByDistance)
        {
            // Starts from the sphere result and keeps hits whose closest point lies within angle
            // of direction, as measured by JUtil.Angle from center.
            return OverlapSphereAll(avatarOnly, center, radius, layerMask, orderByDistance)
                .Where((c) =>
                {
                    var dirC = c.Point - center;
                    var angleC = JUtil.Angle(direction, dirC);

                    // Inclusive: a hit exactly at angle is kept.
                    return angleC <= angle;
                });
        }
        public IEnumerable<JAvatar> OverlapConeAvatars(Vector3 center, float radius, Vector3 direction, float angle, bool orderByDistance = false, params long[] exceptionsAvatars)
        {
            IEnumerable<JAvatar> avatars = OverlapCone(true, center, radius, direction, angle,
                    eCollisionGroupMask.CCGM_CHARACTER, orderByDistance)
                .Select((h) =>
                {
                    return h.Avatar;
                })
                .OfType<JAvatar>();

            // IsNullOrEmpty covers both a null and a zero-length exclusion list; yield break keeps
            // the filtered loop below from also running in that case.
            if (exceptionsAvatars.IsNullOrEmpty())
            {
                foreach (var avatar in avatars)
                {
                    yield return avatar;
                }

                yield break;
            }

            foreach (var avatar in avatars)
            {
                if (false == exceptionsAvatars.Contains(avatar.Guid))
                {
                    yield return avatar;
                }
            }
        }
        /// <summary>
        /// 원형 충돌 체크
        /// </summary>
        public Collider[] OverlapDisc(Vector3 position, float radius, eCollisionGroupMask layerMask)
        {
            // The disc becomes a vertical capsule through position from world y -100 to y 100, so
            // position.y has no effect. Example: position (3, 7, 5) with radius 2 tests a capsule
            // from (3, -100, 5) to (3, 100, 5) of radius 2.
            Vector3 lowerPos = position;
            lowerPos.y = -_max_distance;
            Vector3 upperPos = position;
            upperPos.y = _max_distance;

            return UnityEngine.Physics.OverlapCapsule(lowerPos, upperPos, radius, (int)layerMask);
        }
        /// <summary>
        /// 사각형 충돌 체크(회전하지 않은 Rect로 영역체크하려면 Rotation에 0을 던져주면 됩니다. Rotation 단위는도)
        /// </summary>
        public Collider[] OverlapRect(Vector3 position, Vector2 halfExtents, float rotation, int layerMask)
        {
            // The box reaches 100 above and below position.y and is rotated about the world y axis
            // only; halfExtents.x maps to x and halfExtents.y to z. Example: halfExtents (2, 1) at
            // rotation 90 covers 4 along world z and 2 along world x.
            return UnityEngine.Physics.OverlapBox(position, new Vector3(halfExtents.x, _max_distance, halfExtents.y), Quaternion.Euler(0f, rotation, 0f), layerMask);
        }
        
        /// <summary>
        /// 해당 위치에 콜라이더 체크(movable collider로만 체크)
        /// </summary>
        public int OverlapCount(UnityEngine.Collider collider, Vector3 offset, eCollisionGroupMask layerMask = eCollisionGroupMask.CCGM_MOVE_NO_COLLISION)
        {
            // A null collider counts as no overlap.
            if (null == collider)
                return 0;

            // Capsules are tested as capsules; every other collider is read as a SphereCollider,
            // so only capsule and sphere colliders are supported here.
            if (collider is CapsuleCollider)
            {
                CapsuleCollider capsuleCollider = collider as CapsuleCollider;

                Vector3 point1;
                Vector3 point2;
                JUtil.CapsuleColliderEndCaps(capsuleCollider,
                    collider.transform.position + offset, collider.transform.rotation,
                    out point1, out point2);

                // Radius is the collider radius scaled by JUtil.ColliderRadiusMultiplier, minus
                // 0.01, so a shape merely touching a neighbour is not counted. Example: radius 0.5
                // with a multiplier of 1 tests 0.49.
                float radius = capsuleCollider.radius * JUtil.ColliderRadiusMultiplier(capsuleCollider) - c_ColliderSpacing;

                // Triggers are ignored; the count is returned, and the colliders stay in
                // _overlapResults for OverlapResults to read.
                return UnityEngine.Physics.OverlapCapsuleNonAlloc(point1, point2, radius,
                    _overlapResults, (int)layerMask, QueryTriggerInteraction.Ignore);
            }
            else
            {
                SphereCollider sphereCollider = collider as SphereCollider;

                // The sphere centre is the collider's local center taken into world space, then
                // shifted by offset.
                Vector3 center = sphereCollider.transform.TransformPoint(sphereCollider.center) + offset;
                float radius = sphereCollider.radius * JUtil.ColliderRadiusMultiplier(sphereCollider) - c_ColliderSpacing;

                return UnityEngine.Physics.OverlapSphereNonAlloc(center, radius,
                    _overlapResults, (int)layerMask, QueryTriggerInteraction.Ignore);
            }
        }
        //! SphereCast
        public IEnumerable<JRaycastHit> SphereCastGamePawn(Vector3 center, float radius, Vector3 direction, float maxDistance, eCollisionGroupMask layerMask, bool orderByDistance)
        {
            return SphereCastGamePawn<JGamePawn>(center, radius, direction, maxDistance, layerMask, orderByDistance);
        }

        public IEnumerable<JRaycastHit> SphereCastAvatar(Vector3 center, float radius, Vector3 direction, float maxDistance, eCollisionGroupMask layerMask, bool orderByDistance)
        {
            return SphereCastGamePawn<JAvatar>(center, radius, direction, maxDistance, layerMask, orderByDistance);
        }
        public IEnumerable<JRaycastHit> SphereCastGamePawn<T>(Vector3 center, float radius, Vector3 direction, float maxDistance, eCollisionGroupMask layerMask, bool orderByDistance) where T : JGamePawn
        {
            // At most 30 hits are kept. Filtering, projection and the optional sort are deferred
            // and read _resultHitBuffers on enumeration.
            int resultLength = UnityEngine.Physics.SphereCastNonAlloc(center, radius, direction, _resultHitBuffers, maxDistance, (int)layerMask);

            IEnumerable<JRaycastHit> result = _resultHitBuffers.Take(resultLength)
                .Where((h) =>
                {
                    // Hits with no T on the hit transform or its parents are dropped; each kept
                    // hit looks T up again to fill GamePawn.
                    return null != h.transform.GetComponentInParent<T>();
                })
                .Select((h) =>
                {
                    return new JRaycastHit()
                    {
                        GamePawn = h.transform.GetComponentInParent<T>(),
                        Point = h.point,
                        Normal = h.normal,
                        Distance = h.distance
                    };
                });

            if (orderByDistance)
            {
                result = result.OrderBy((h) => h.Distance);
            }

            return result;
        }
        public IEnumerable<RaycastHit> SphereCastAll(Vector3 center, float radius, Vector3 direction, float maxDistance, eCollisionGroupMask layerMask, bool orderByDistance = false)
        {
            // Returns Unity hits unchanged, capped at 30, as a deferred view of the shared hit
            // buffer.
            int resultLength = UnityEngine.Physics.SphereCastNonAlloc(center, radius, direction, _resultHitBuffers, maxDistance, (int)layerMask);

            IEnumerable<RaycastHit> result = _resultHitBuffers.Take(resultLength);

            if (orderByDistance)
            {
                result = result.OrderBy((h) => h.distance);
            }

            return result;
        }
        /// <summary>
        /// 공격 대상 찾기 용. 공격 처리에만 사용.
        /// </summary>
        public bool SphereCastAttackable(JAvatar attacker, Vector3 attackPoint, float radius, Vector3 direction, float maxDistance,
            eActionTargetType attackTargetType, bool bAttackGMK, bool bExclusionInvinsibleCharacter,
            ref Vector3 hitPoint, ref Vector3 hitNormal, ref JAvatar hitAvatar)
        {
            // Avatars are swept nearest first over the arrow ray group, and the first acceptable
            // one ends the search.
            foreach (var r in this.SphereCastAvatar(attackPoint, radius, direction, maxDistance,
                eCollisionGroupMask.CCGM_RAY_ARROW_ALL, true))
            {
                // hitAvatar is assigned before the checks, so every candidate passes through it.
                // After a false return it holds the last candidate examined, or keeps the caller's
                // value if the cast found nothing.
                hitAvatar = r.Avatar;

                // Skips hits with no avatar and the attacker's own body.
                if (null == hitAvatar || hitAvatar == attacker)
                {
                    continue;
                }

                if (true == bExclusionInvinsibleCharacter && hitAvatar.IsInvinsible())
                {
                    continue;
                }

                if (attacker.IsAttackable(hitAvatar, attackTargetType, bAttackGMK))
                {
                    hitPoint = r.Point;
                    hitNormal = r.Normal;

                    return true;
                }
            }

            return false;
        }
        //! CapsuleCast
        public IEnumerable<JRaycastHit> CapsuleCastGamePawn(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, eCollisionGroupMask layerMask, bool orderByDistance = false)
        {
            return CapsuleCastGamePawn<JGamePawn>(point1, point2, radius, direction, maxDistance, layerMask, orderByDistance);
        }

        public IEnumerable<JRaycastHit> CapsuleCastAvatar(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, eCollisionGroupMask layerMask, bool orderByDistance = false)
        {
            return CapsuleCastGamePawn<JAvatar>(point1, point2, radius, direction, maxDistance, layerMask, orderByDistance);
        }
        public IEnumerable<JRaycastHit> CapsuleCastGamePawn<T>(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, eCollisionGroupMask layerMask, bool orderByDistance) where T : JGamePawn
        {
            // Same pipeline as SphereCastGamePawn<T>, with a capsule between point1 and point2
            // swept along direction.
            int resultLength = UnityEngine.Physics.CapsuleCastNonAlloc(point1, point2, radius, direction, _resultHitBuffers, maxDistance, (int)layerMask);

            IEnumerable<JRaycastHit> result = _resultHitBuffers.Take(resultLength)
                .Where((h) =>
                {
                    return null != h.transform.GetComponentInParent<T>();
                })
                .Select((h) =>
                {
                    return new JRaycastHit()
                    {
                        GamePawn = h.transform.GetComponentInParent<T>(),
                        Point = h.point,
                        Normal = h.normal,
                        Distance = h.distance
                    };
                });

            if (orderByDistance)
            {
                result = result.OrderBy((h) => h.Distance);
            }

            return result;
        }
        public IEnumerable<RaycastHit> CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, eCollisionGroupMask layerMask, bool orderByDistance = false)
        {
            // Capsule counterpart of SphereCastAll, sharing the same 30-entry hit buffer.
            int resultLength = UnityEngine.Physics.CapsuleCastNonAlloc(point1, point2, radius, direction, _resultHitBuffers, maxDistance, (int)layerMask);

            IEnumerable<RaycastHit> result = _resultHitBuffers.Take(resultLength);

            if (orderByDistance)
            {
                result = result.OrderBy((h) => h.distance);
            }

            return result;
        }
        public bool SingleCast(Collider collider, Vector3 direction, Vector3 offset)
        {
            // Only the movement collision group is tested, and triggers are ignored in both casts
            // below.
            eCollisionGroupMask layerMask = eCollisionGroupMask.CCGM_MOVE_NO_COLLISION;

            if (collider is CapsuleCollider)
            {
                CapsuleCollider capsule = collider as CapsuleCollider;
                Vector3 point1;
                Vector3 point2;
                JUtil.CapsuleColliderEndCaps(capsule,
                    capsule.transform.position + offset, capsule.transform.rotation,
                    out point1, out point2);

                // The radius shrinks by 0.01 while the cast grows by 0.01, so the cast starts
                // clear of neighbours yet still reports a surface within the spacing past the
                // move's end. Example: direction (0, 0, 2) casts along +z for 2.01.
                float radius = capsule.radius * JUtil.ColliderRadiusMultiplier(capsule) - c_ColliderSpacing;

                // The hit is stored in _hitResult for HitResult to return.
                return UnityEngine.Physics.CapsuleCast(point1, point2, radius, direction.normalized,
                    out _hitResult, direction.magnitude + c_ColliderSpacing, (int)layerMask, QueryTriggerInteraction.Ignore);
            }

            // Any collider that is not a capsule is read as a sphere, as in OverlapCount.
            SphereCollider sphere = collider as SphereCollider;
            float radius2 = sphere.radius * JUtil.ColliderRadiusMultiplier(sphere) - c_ColliderSpacing;

            return UnityEngine.Physics.SphereCast(sphere.transform.TransformPoint(sphere.center) + offset, radius2, direction.normalized,
                out _hitResult, direction.magnitude + c_ColliderSpacing, (int)layerMask, QueryTriggerInteraction.Ignore);
        }
        /// <summary>
        /// Pushes activeCollider out of overlap over several rounds. Each round places the collider
        /// at its position plus horizontalDirection plus the offset so far, asks Unity for the
        /// penetration against colliders[0], and adds the push to offset. It returns false, keeping
        /// the offset, once OverlapCount finds nothing at the new spot. It returns false with a
        /// zero offset when no penetration is found. It returns true when the rounds run out while
        /// still overlapping, and iterations of 0 or less return true with a zero offset.
        /// </summary>
        public bool ComputePenetration(Collider activeCollider, Collider hitCollider, Vector3 horizontalDirection, bool constantVelocity, int iterations, out Vector3 offset)
        {
            offset = Vector3.zero;
            bool collided = true;

            Collider[] colliders = OverlapResults;

            // hitCollider goes into slot 0 of the shared overlap buffer. Each OverlapCount below
            // refills that buffer, so later rounds resolve against whichever collider Unity
            // reported first at the new position, not necessarily hitCollider.
            colliders[0] = hitCollider;

            for (; iterations > 0; iterations--)
            {
                if (Physics.ComputePenetration(activeCollider, activeCollider.transform.position + horizontalDirection + offset, activeCollider.transform.rotation, colliders[0], colliders[0].transform.position, colliders[0].transform.rotation, out Vector3 direction, out var distance))
                {
                    // The push is the penetration distance plus 0.01, so after this round the
                    // shapes are separated by the spacing along that direction.
                    offset = offset + (direction.normalized * (distance + c_ColliderSpacing));
                }
                else
                {
                    offset = Vector3.zero;
                    collided = false;

                    break;
                }

                if (constantVelocity)
                {
                    // Keeps the total move at the length of horizontalDirection while letting the
                    // push turn it. Example: horizontalDirection (1, 0, 0) and offset (0, 0, 1)
                    // sum to (1, 0, 1); scaled to length 1 that is (0.707, 0, 0.707), so offset
                    // becomes (-0.293, 0, 0.707).
                    offset = ((horizontalDirection + offset).normalized * horizontalDirection.magnitude) - horizontalDirection;
                }

                // If the moved collider overlaps nothing in the movement group, the resolved
                // offset is kept and the loop stops.
                if (0 == OverlapCount(activeCollider, horizontalDirection + offset, eCollisionGroupMask.CCGM_MOVE_NO_COLLISION))
                {
                    collided = false;
                    break;
                }
            }

            return collided;
        }

        /// <summary>
        /// Maps each shape type to one query and wraps the colliders it finds as JCollisionResult
        /// objects tied to owner. Results are built lazily, so JCollisionResult.Create runs only
        /// when the caller enumerates. An unrecognised type logs a warning and returns an empty
        /// list.
        /// </summary>
        public IEnumerable<JCollisionResult> CollisionDetect(JCollisionShape colShape, object owner, eCollisionGroupMask layerMask = eCollisionGroupMask.CCGM_ALL)
        {
            eCollisionShapeType collisionShape = colShape.Type;

            IEnumerable<JCollisionResult> colResult = null;

            switch (collisionShape)
            {
                case eCollisionShapeType.Ray:
                case eCollisionShapeType.Line:
                    {
                        JCollisionShape_Ray data = colShape as JCollisionShape_Ray;

                        // Ray and Line are both treated as a single ray of data.Length from
                        // data.Position.
                        Ray ray = new Ray(data.Position, data.Direction);
                        float distance = data.Length;

                        colResult = makeCollisionRayResults(this.RaycastAllObject(ray, distance, layerMask), owner);
                    }
                    break;
                case eCollisionShapeType.VolumeRay:
                    {
                        //! Sphere Cast VolumeRay
                        JCollisionShape_Ray data = colShape as JCollisionShape_Ray;

                        Vector3 center = data.Position;
                        // Thickness serves as the sphere radius. Every result receives hitPoint,
                        // the end of the ray: position (0, 1, 0), direction (0, 0, 1) and length 5
                        // give (0, 1, 5).
                        float radius = data.Thickness;
                        Vector3 direction = data.Direction;
                        float distance = data.Length;
                        Vector3 hitPoint = data.Position + (data.Direction * data.Length);

                        colResult = makeCollisionRayResults(this.SphereCastAll(center, radius, direction, distance, layerMask), owner, hitPoint);
                    }
                    break;
				case eCollisionShapeType.RectArea:
					{
                        //! RectArea
                        JCollisionShape_Rect data = colShape as JCollisionShape_Rect;

                        // Size is a full extent, halved for OverlapRect; the rotation goes through
                        // as degrees about y.
                        colResult = makeCollisionResults(this.OverlapRect(data.Position, data.Size * 0.5f, data.Rotation, (int)layerMask), owner);
                    }
					break;
				case eCollisionShapeType.DiscArea:
					{
                        //! DiscArea
                        JCollisionShape_Disc data = colShape as JCollisionShape_Disc;

                        colResult = makeCollisionResults(this.OverlapDisc(data.Position, data.Radius, layerMask), owner);
                    }
					break;
                case eCollisionShapeType.ConeArea:
                    break;
				case eCollisionShapeType.Box:
					{
                        //! Box
                        JCollisionShape_Box data = colShape as JCollisionShape_Box;
                        // The box size is halved into half-extents, and data.Rotation is used as
                        // the box orientation.
                        colResult = makeCollisionResults(UnityEngine.Physics.OverlapBox(data.Position, data.Size * 0.5f, data.Rotation, (int)layerMask), owner);
                    }
                    break;
                case eCollisionShapeType.Sphere:
                    {
                        JCollisionShape_Sphere data = colShape as JCollisionShape_Sphere;
                        // The shape's Radius is halved before the sphere query, so Radius 2 tests
                        // a sphere of radius 1.
                        colResult = makeCollisionResults(UnityEngine.Physics.OverlapSphere(data.Position, data.Radius * 0.5f, (int)layerMask), owner);
                    }
                    break;

                case eCollisionShapeType.Capsule:
                    {
                        //! Capsule
                        JCollisionShape_Capsule data = colShape as JCollisionShape_Capsule;
                        Vector3 point1 = data.GetPoint(0);
                        Vector3 point2 = data.GetPoint(1);
                        // As with Sphere, the capsule radius is halved; the two end points come
                        // from GetPoint(0) and GetPoint(1).
                        float radius = data.Radius * 0.5f;
                        colResult = makeCollisionResults(UnityEngine.Physics.OverlapCapsule(point1, point2, radius, (int)layerMask), owner);
                    }
                    break;

                default:
					{
                        JLogger.WriteWarning("Wrong HitBox Type.");

                        return new List<JCollisionResult>();
					}
            }

            return colResult;
        }
		/// <summary>
		/// Convexes the detect.
		/// </summary>
		/// <returns><c>true</c>, if detect was convexed, <c>false</c> otherwise.</returns>
		/// <param name="attackPosition">Attack position.</param>
		/// <param name="demagedPosition">Demaged position.</param>
		/// <param name="attackForward">Attack forward.</param>
		/// <param name="attackRange">Attack range.</param>
		/// <param name="attackAngle">Attack angle.</param>
		public bool CollisionDetect(Vector3 attackPosition, Vector3 demagedPosition, Vector3 attackForward, float attackRange, float attackAngle)
		{
			// The range test runs first on squared lengths, which avoids a square root, and a
			// target exactly at attackRange still passes. Example: offset (1, 0, 1) has squared
			// length 2, inside a range of 2 (squared 4).
			Vector3 dirConvex = demagedPosition - attackPosition;
			float sqrRange = dirConvex.sqrMagnitude;

			if (attackRange * attackRange < sqrRange)
			{
				return false;
			}

			// The dot with the normalized offset is read as a cosine, which holds only for a
			// unit-length attackForward. The angle in degrees must be strictly below attackAngle,
			// so attackAngle is the half-width measured from forward. Example: forward (0, 0, 1)
			// and offset (1, 0, 1) give 45°, inside for attackAngle 60. A target at the attacker's
			// own position gives a zero offset and 90°.
			return Mathf.Acos(Vector3.Dot(attackForward, dirConvex.normalized)) * Mathf.Rad2Deg < attackAngle;
		}

		public JCollisionResult CollisionDetect(JCollisionVolume cv1, JCollisionVolume cv2)
        {
            eCollisionShapeType shapeType1 = cv1.CollisionShapeType;
            eCollisionShapeType shapeType2 = cv2.CollisionShapeType;

            switch(shapeType1)
            {
                //! Beam
                case eCollisionShapeType.Ray:
                case eCollisionShapeType.Line:
                case eCollisionShapeType.VolumeRay:
                    {
                        switch (shapeType2)
                        {
                            case eCollisionShapeType.Ray:
                            case eCollisionShapeType.Line:
                            case eCollisionShapeType.VolumeRay:

                            case eCollisionShapeType.RectArea:
                            case eCollisionShapeType.DiscArea:
                            case eCollisionShapeType.ConeArea:

                            case eCollisionShapeType.Sphere:
                            case eCollisionShapeType.Box:
                            case eCollisionShapeType.Capsule:
                                {
                                }
                                break;
                        }
                    }
                    break;
                //! Area
                //! RectArea
                case eCollisionShapeType.RectArea:
                    {
                        switch (shapeType2)
                        {
                            case eCollisionShapeType.Ray:
                            case eCollisionShapeType.Line:
                            case eCollisionShapeType.VolumeRay:

                            case eCollisionShapeType.RectArea:
                            case eCollisionShapeType.DiscArea:
                            case eCollisionShapeType.ConeArea:
                                {
                                }
                                break;

                            case eCollisionShapeType.Sphere:
                            case eCollisionShapeType.Box:
                            case eCollisionShapeType.Capsule:
                                {
                                }
                                break;
                        }
                    }
                    break;
                //! DiscArea
                case eCollisionShapeType.DiscArea:
                    {
                        switch (shapeType2)
                        {
                            case eCollisionShapeType.Ray:
                            case eCollisionShapeType.Line:
                            case eCollisionShapeType.VolumeRay:

                            case eCollisionShapeType.RectArea:
                            case eCollisionShapeType.DiscArea:
                            case eCollisionShapeType.ConeArea:
                                {
                                }
                                break;

                            case eCollisionShapeType.Sphere:
                            case eCollisionShapeType.Box:
                            case eCollisionShapeType.Capsule:
                                {
                                }
                                break;
                        }
                    }
                    break;
                //! ConeArea
                case eCollisionShapeType.ConeArea:
                    {
                        switch (shapeType2)
                        {
                            case eCollisionShapeType.Ray:
                            case eCollisionShapeType.Line:
                            case eCollisionShapeType.VolumeRay:

                            case eCollisionShapeType.RectArea:
                            case eCollisionShapeType.DiscArea:
                            case eCollisionShapeType.ConeArea:
                                {
                                }
                                break;

                            case eCollisionShapeType.Sphere:
                            case eCollisionShapeType.Box:
                            case eCollisionShapeType.Capsule:
                                {
                                }
                                break;
                        }
                    }
                    break;
                //! Body
                case eCollisionShapeType.Sphere:
                    {
                        switch (shapeType2)
                        {
                            case eCollisionShapeType.Ray:
                            case eCollisionShapeType.Line:
                            case eCollisionShapeType.VolumeRay:

                            case eCollisionShapeType.RectArea:
                            case eCollisionShapeType.DiscArea:
                            case eCollisionShapeType.ConeArea:
                                {
                                }
                                break;

                            case eCollisionShapeType.Sphere:
                            case eCollisionShapeType.Box:
                            case eCollisionShapeType.Capsule:
                                {
                                }
                                break;
                        }
                    }
                    break;
                case eCollisionShapeType.Capsule:
                    {
                        switch (shapeType2)
                        {
                            case eCollisionShapeType.Ray:
                            case eCollisionShapeType.Line:
                            case eCollisionShapeType.VolumeRay:

                            case eCollisionShapeType.RectArea:
                            case eCollisionShapeType.DiscArea:
                            case eCollisionShapeType.ConeArea:
                                {
                                }
                                break;

                            case eCollisionShapeType.Sphere:
                            case eCollisionShapeType.Box:
                            case eCollisionShapeType.Capsule:
                                {
                                }
                                break;
                        }
                    }
                    break;
            }

            return null;
        }
        /// <summary>
        /// Deferred: each collider becomes a JCollisionResult through Create only as the sequence
        /// is enumerated, and every result gets the same optional hitPoint.
        /// </summary>
        static IEnumerable<JCollisionResult> makeCollisionResults(IEnumerable<Collider> hitColliders, object owner, Vector3? hitPoint = null)
        {
            var results = hitColliders.Select((hit) =>
            {
                return JCollisionResult.Create(owner, hit, hitPoint);
            });

            return results;
        }
        static IEnumerable<JCollisionResult> makeCollisionRayResults(IEnumerable<RaycastHit> raycasthits, object owner, Vector3? hitPoint = null)
        {
            // ToArray copies the colliders out at once, so a result built from a view over the
            // shared hit buffer, such as SphereCastAll returns, no longer depends on that buffer
            // when it is enumerated later.
            IEnumerable<JCollisionResult> results = makeCollisionResults(raycasthits.Select((item) =>
                {
                    return item.collider;
                }).ToArray(),
                owner, hitPoint);

            return results;

		}
	}
}
