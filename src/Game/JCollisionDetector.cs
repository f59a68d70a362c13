/*
 * Collects an entity's attack and react collision volumes on wake and switches them on and off in
 * response to owner, animation-frame, death and respawn events. It also passes range, overlap,
 * cast and shape queries on to the field scene and its physics. find_collision_volumes fills two
 * group dictionaries keyed by group ID, and every activation, detector-setup and attack-detection
 * method reads them, so it must run through Awake before those are used. Team filtering is static:
 * DistinctCollisions narrows a team mask and checks it against the caster-to-target relationship
 * that CompareTeam works out. The field scene is looked up lazily, from the owner pawn or else the
 * client instance, and cached for later queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 충돌 정보를 갱신하는 JEntity 컴포넌트
    /// </summary>
    public class JCollisionDetector : JEntityComponent
    {
        //콜리전 액터
        protected GameObject _collisionVolumeRoot;
        //메인 바디 콜라이더
        protected CapsuleCollider _mainBodyCollider;
        //공격 컬리젼 볼륨 그룹들
        protected Dictionary<int, JCollisionVolumeGroup> _attackCollisionVolumes = new Dictionary<int, JCollisionVolumeGroup>();
        //피격 컬리젼 볼륨 그룹들
        protected Dictionary<int, JCollisionVolumeGroup> _reactCollisionVolumes = new Dictionary<int, JCollisionVolumeGroup>();
        //오브젝트
        [ReadOnly]
        public virtual JObject Owner { get; set; }
        //오너 게임 폰
        [ReadOnly]
        public virtual JGamePawn OwnerGamePawn { get; set; }
        //오너 아바타
        [ReadOnly]
        public virtual JAvatar OwnerAvatar { get { return OwnerGamePawn as JAvatar; } }

        /// <summary>
        /// Reuses the cached scene when there is one; otherwise it resolves the scene through
        /// FieldScene, which also fills the cache, and yields null when no scene can be found.
        /// </summary>
        [ReadOnly]
        public virtual JFieldPhysics FieldPhysics
        {
            get
            {
                if (null != _fieldScene)
                {
                    return _fieldScene.FieldPhysics;
                }
                else
                {
                    _fieldScene = FieldScene;
                    return _fieldScene != null ? _fieldScene.FieldPhysics : null;
                }
            }
        }

        /// <summary>
        /// Cache shared by FieldScene and FieldPhysics; once set it is never replaced here, so a
        /// later change of the pawn's CurrentField is not picked up by this component.
        /// </summary>
        private JFieldScene _fieldScene = null;
        //필드 씬
        [ReadOnly]
        public virtual JFieldScene FieldScene
        {
            // Resolution order is the owner pawn's current field first, then the client-wide
            // instance; while both are null nothing is cached and the lookup repeats on every
            // access.
            get
            {
                if (null != _fieldScene)
                {
                    return _fieldScene;
                }
                else
                {
                    if (null != OwnerGamePawn)
                    {
                        _fieldScene = OwnerGamePawn.CurrentField;
                    }

                    if ( null == _fieldScene )
                    {
                        _fieldScene = JFieldScene.ClientInstance;
                    }
                }

                return _fieldScene;
            }
        }

        /// <summary>
        /// Changed by AddAttackPositionOffset, which adds to the current value, so only an explicit
        /// set through the property starts it from a new base.
        /// </summary>
        private Vector3 _attackPosition = Vector3.zero;

        public Vector3 AttackPosition
        {
            get { return _attackPosition; }
            set { _attackPosition = value; }
        }

        private Vector3 _damagePosition = Vector3.zero;

        public Vector3 DamagePosition
        {
            get { return _damagePosition; }
            set { _damagePosition = value; }
        }

        //셀리젼 맵 
        protected Dictionary<RaycastHit, Collider> _hitResultMap = new Dictionary<RaycastHit, Collider>();

        /// <summary>
        /// The dictionaries are returned directly, so callers share and can change the detector's
        /// own group maps.
        /// </summary>
        public virtual Dictionary<int, JCollisionVolumeGroup> AttackCollisionVolumeGroups
        {
            get 
            {
                return _attackCollisionVolumes;
            }
        }

        public virtual Dictionary<int, JCollisionVolumeGroup> ReactCollisionVolumeGroups
        { 
            get 
            { 
                return _reactCollisionVolumes; 
            } 
        }

        /// <summary>
        /// Filled by BodyColliderCast while its result is being enumerated, mapping each yielded
        /// hit to the body collider that produced it; it is cleared when each such enumeration
        /// begins.
        /// </summary>
        public virtual Dictionary<RaycastHit, Collider> HitResultMap
        { 
            get 
            { 
                return _hitResultMap; 
            } 
        }

        #region override methods...
        /// <summary>
        /// Collecting the volumes here fills the group dictionaries and sets Owner and
        /// OwnerGamePawn before OnEnable enables the react volumes and registers handlers against
        /// those owners.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            find_collision_volumes();
        }

        private void find_collision_volumes()
        {
            // Both owner properties come from the nearest JGamePawn on this object or a parent;
            // they stay null when there is none, and OnInitialize can replace them later.
            Owner = OwnerGamePawn = GetComponentInParent<JGamePawn>();

            // The volume root defaults to this component's own game object when no root was
            // assigned beforehand.
            if (null == _collisionVolumeRoot)
            {
                _collisionVolumeRoot = gameObject;
            }

            // The first React volume found below the root supplies the main body capsule; if that
            // object has no CapsuleCollider, the main body collider stays null.
            var body = _collisionVolumeRoot.GetComponentInChildren<JCollisionVolume_React>();
            if (body != null)
            {
                _mainBodyCollider = (body.GetComponent<CapsuleCollider>()) as CapsuleCollider;
            }
            else
            {
                // With no React volume at all, the root gets a capsule, reusing one already
                // present, and is tagged as a React volume, so the entity still ends up with one
                // body volume.
                _mainBodyCollider = _collisionVolumeRoot.GetOrAddComponent<CapsuleCollider>();
                _mainBodyCollider.gameObject.GetOrAddComponent<JCollisionVolume_React>();
            }

            // Without any group of React type, a new group is added to the root and every collider
            // on an active object below the root, including the capsule from the step above, is
            // tagged as a React volume.
            var react = _collisionVolumeRoot.GetComponentsInChildren<JCollisionVolumeGroup>().FirstOrDefault(g => g.CollisionVolumeType == eCollisionVolumeType.React);
            if (null == react)
            {
                react = _collisionVolumeRoot.AddComponent<JCollisionVolumeGroup>();
                _collisionVolumeRoot.GetComponentsInChildren<Collider>().ForEach(col =>
                {
                    col.gameObject.GetOrAddComponent<JCollisionVolume_React>();
                });
            }

            // Every group below the root, including one just added, is initialised with this
            // detector and filed by GroupID: Attack groups go in one dictionary and all other
            // types in the react one. Two groups on the same side sharing a GroupID make
            // Dictionary.Add throw and stop the rest of this setup.
            _collisionVolumeRoot.GetComponentsInChildren<JCollisionVolumeGroup>().ForEach(group =>
            {
                group.Initialize(this);

                if (group.CollisionVolumeType == eCollisionVolumeType.Attack)
                {
                    _attackCollisionVolumes.Add(group.GroupID, group);
                }
                else
                {
                    _reactCollisionVolumes.Add(group.GroupID, group);
                }
            });

            // Attack volumes start disabled; events, animation frames or the duration helpers open
            // them later.
            SetActiveAttackColliders(false);
        }

        /// <summary>
        /// Runs after Awake, so the owners are already resolved, and owner-event handlers are
        /// registered only when they are non-null; react volumes are switched back on every time
        /// the component is enabled.
        /// </summary>
        public virtual void OnEnable()
        {
            SetActiveReactColliders(true);

            // OnInitialize is keyed on this component itself, while the animation-frame event is
            // keyed on this game object.
            JEventHandler.RegisterEvent<JObject, JGamePawn, bool, JSkill_prev>(this, "OnInitialize", OnInitialize);
            JEventHandler.RegisterEvent<JPawnAnimator.JAttackFrameData>(gameObject, "OnAttackCollisionVolume", OnAttackCollisionVolume);
            if (null != OwnerGamePawn)
            {
                JEventHandler.RegisterEvent<Vector3, Vector3, GameObject>(OwnerGamePawn.gameObject, "OnDeath", OnDeath);
                JEventHandler.RegisterEvent(OwnerGamePawn.gameObject, "OnRespawn", OnRespawn);
            }
            if (null != Owner)
            {
                JEventHandler.RegisterEvent<bool>(Owner.gameObject, "OnActiveAllAttackCollider", SetActiveAttackColliders);
            }
        }

        /// <summary>
        /// Unregisters against the current Owner and OwnerGamePawn, so removal only matches if they
        /// are still the objects the handlers were registered on.
        /// </summary>
        public override void OnDisable()
        {
            base.OnDisable();

            JEventHandler.UnregisterEvent<JObject, JGamePawn, bool, JSkill_prev>(this, "OnInitialize", OnInitialize);
            JEventHandler.UnregisterEvent<JPawnAnimator.JAttackFrameData>(gameObject, "OnAttackCollisionVolume", OnAttackCollisionVolume);
            if (null != OwnerGamePawn)
            {
                JEventHandler.UnregisterEvent<Vector3, Vector3, GameObject>(OwnerGamePawn.gameObject, "OnDeath", OnDeath);            
                JEventHandler.UnregisterEvent(OwnerGamePawn.gameObject, "OnRespawn", OnRespawn);
            }
            if (null != Owner)
            {
                JEventHandler.UnregisterEvent<bool>(Owner.gameObject, "OnActiveAllAttackCollider", SetActiveAttackColliders);
            }
        }

        public void OnInitialize(JObject owner, JGamePawn owner_unit, bool init_active, JSkill_prev skill)
        {
            // A null owner leaves the current owners, volumes and skills untouched.
            if (null == owner)
            {
                return;
            }

            Owner = owner;
            OwnerGamePawn = owner_unit;

            // The true argument includes volumes on inactive objects, so disabled attack volumes
            // are given the new owner too.
            GetComponentsInChildren<JCollisionVolume>(true).ForEach(cv =>
            {
                cv.Owner = owner;
            });

            // Every attack group receives the same skill, which SetActiveAttackColliders(groupId,
            // true) clears again when that group is opened.
            _attackCollisionVolumes?.ForEach(v => 
            { 
                v.Value.SetSkill(skill); 
            }); 

            // Hooks the all-attack-collider toggle onto the new owner's object, which may differ
            // from the one OnEnable used.
            if (null != Owner)
            {
                JEventHandler.RegisterEvent<bool>(Owner.gameObject, "OnActiveAllAttackCollider", SetActiveAttackColliders);
            }
        }

        /// <summary>
        /// Death disables every react volume of the entity; OnRespawn enables them again.
        /// </summary>
        private void OnDeath(Vector3 position, Vector3 force, GameObject attacker)
        {
            SetActiveReactColliders(false);
        }

        public void OnRespawn()
        {
            SetActiveReactColliders(true);
        }

        /// <summary>
        /// Animation frame data names an attack group and how long it stays open; the group is
        /// enabled now and closed after ActiveDuration.
        /// </summary>
        private void OnAttackCollisionVolume(JPawnAnimator.JAttackFrameData attackFrameData)
        {
            JLogger.Write("[OnAttackCollisionVolume]:" + attackFrameData.CollisionVolumeId);
            SetActiveAttackCollidersDuration(attackFrameData.CollisionVolumeId, attackFrameData.ActiveDuration);
        }
        #endregion

        #region 충돌 비교 메소드
        /// <summary>
        /// 구별할 수 있는 비교 방식
        /// </summary>
        /// <param name="team_layer">팀 타입</param>
        /// <param name="col_react">상대 몸체 충돌 볼륨</param>
        public static bool DistinctCollisions(object OwnerGamePawn, eTeamLayer team_layer, JCollisionVolume_React col_react)
        {
            // With no target volume, the hit counts only if the mask includes Environment.
            if (null == col_react)
            {
                return (team_layer & eTeamLayer.Environment) > 0;
            }

            // A caster that is null or not a JGamePawn is judged only by the Neutrality bit.
            JGamePawn caster = OwnerGamePawn as JGamePawn;
            if (null == caster)
            {
                return (team_layer & eTeamLayer.Neutrality) > 0;
            }

            // All Player
            team_layer &= ~eTeamLayer.Alliance;

            // Alliance was cleared from the local mask just above, so allies never pass here: for
            // example, Enemy|Alliance reduces to Enemy, an allied avatar then gives a zero AND and
            // is rejected, and an enemy avatar is accepted.
            if (CompareTeam(team_layer, caster, col_react.OwnerGamePawn)
                && CompareState(caster, col_react.OwnerGamePawn))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 팀 비교
        /// </summary>
        public static bool CompareTeam(eTeamLayer team_layer, JGamePawn caster, JGamePawn target_unit)
        {
            // Targets that are not a JAvatar, including a null target, pass only through the
            // Environment bit.
            var target = target_unit as JAvatar;
            if (null == target)
            {
                return (team_layer & eTeamLayer.Environment) > 0;
            }

            eTeamLayer relationship;
            var caster_avatar = caster as JAvatar;
            // Matching Guids mean the target is the caster itself, and that maps to Self whatever
            // the team ids are; a null caster skips this test.
            if (null != caster && caster.Guid == target_unit.Guid)
            {
                // Self
                relationship = eTeamLayer.Self;
            }
            else
            {
                // caster_avatar is null when the caster is not a JAvatar; such a caster is
                // treated as neutral.
                switch (null == caster_avatar ? eAvatarTeamRelationship.Neutrality : JAvatarHelper.GetRelationship(caster_avatar.TeamId, target.TeamId))
                {
                    case eAvatarTeamRelationship.Alliance:
                        relationship = eTeamLayer.Alliance;
                        break;
                    case eAvatarTeamRelationship.Enemy:
                        relationship = eTeamLayer.Enemy;
                        break;
                    case eAvatarTeamRelationship.Neutrality:
                        relationship = eTeamLayer.Neutrality;
                        break;
                    // Any maps to All, so the target passes for any mask that shares a bit with
                    // All.
                    case eAvatarTeamRelationship.Any:
                        relationship = eTeamLayer.All;
                        break;
                    // A relationship value not listed above rejects the target outright.
                    default:
                        return false;
                }
            }

            // Passes when the relationship bit is in the mask; for example, Enemy against
            // Enemy|Self gives a nonzero AND and true, while Alliance against the same mask gives
            // zero and false.
            return (relationship & team_layer) > 0;
        }

        public static bool CompareState(JGamePawn attacker, JGamePawn target)
        {
            return true;
        }

        /// <summary>
        /// Builds a combined value by OR-ing one JUnityLayer constant for each type flag that is
        /// set; a value with none of the listed flags returns 0.
        /// </summary>
        public static int LayerToType(eTypeLayer type)
        {
            // All returns -1, whose bits are all set, instead of combining the individual
            // constants.
            if (type == eTypeLayer.All)
                return -1;

            int ret = 0;
            // For example, Character|Item yields JUnityLayer.Player | JUnityLayer.Item.
            if ((type & eTypeLayer.Object) > 0)
                ret |= JUnityLayer.Object;
            if ((type & eTypeLayer.Character) > 0)
                ret |= JUnityLayer.Player;
            if ((type & eTypeLayer.Building) > 0)
                ret |= JUnityLayer.Building;
            if ((type & eTypeLayer.Item) > 0)
                ret |= JUnityLayer.Item;
            if ((type & eTypeLayer.Environment) > 0)
                ret |= JUnityLayer.Environment;
            if ((type & eTypeLayer.Background) > 0)
                ret |= JUnityLayer.Background;

            return ret;
        }
        #endregion

        #region 기존 디버그용 테스트 함수....
        //부채꼴 범위 제작
        void DrawFanDebugLine(JAvatar Character, bool bAttackSuccess, float Angle, float fDistance, Color DefaultColor, Color SucessColor, float fRenderTime = 1.0f)
        {
            // Uses the success colour when the attack hit and passes the angle to the debug range
            // manager as two equal halves, so 90 becomes +45 and -45; nothing is drawn when the
            // avatar has no manager.
            Color NewColor = DefaultColor;
            if (true == bAttackSuccess)
            {
                NewColor = SucessColor;
            }

            if (null != Character.DebugRangeManager)
            {
                Character.DebugRangeManager.OnRange(JDebugRangeManager.eDebugRangeType.Fan, fRenderTime, fDistance, NewColor, Angle * 0.5f, -Angle * 0.5f);
            }
        }

        //원 범위 제작
        public void DrawCircleDebugLine(JAvatar Character, bool bAttackSuccess, float fDistance, Color DefaultColor, Color SucessColor, float fRenderTime = 1.0f)
        {
            // Same colour choice as the fan helper, drawn with the Fan range type and a +360/-360
            // sweep.
            Color NewColor = DefaultColor;
            if (true == bAttackSuccess)
            {
                NewColor = SucessColor;
            }

            if (null != Character.DebugRangeManager)
            {
                Character.DebugRangeManager.OnRange(JDebugRangeManager.eDebugRangeType.Fan, fRenderTime, fDistance, NewColor, 360.0f, -360.0f);
            }
        }
        #endregion

        #region Position 관련
        /// <summary>
        /// Rotates the offset about Y by the entity's RotationY and adds it to the stored attack
        /// position, so repeated calls accumulate.
        /// </summary>
        public void AddAttackPositionOffset(Vector3 vecOffset)
        {
            vecOffset = vecOffset.RotateY(RotationY);
            _attackPosition = _attackPosition + vecOffset;
        }

        /// <summary>
        /// 구와 충돌체크 (충돌볼륨 캡슐 기준)
        /// </summary>
        /// <param name="position">포지션</param>
        /// <param name="fCapsuleHeight">충돌볼륨 캡슐 높이</param>
        /// <param name="fCapsuleRadius">충돌볼륨 캡슐 레이어</param>
        /// <param name="vecSpherePosition">검출할 중심 포지션</param>
        /// <param name="fSphereRadius">검출할 크기</param>
        public static bool CheckCapsuleInSphere(Vector3 position, float fCapsuleHeight, float fCapsuleRadius, Vector3 vecSpherePosition, float fSphereRadius)
        {
            // 캡슐 양 끝 중심 좌표를 구한다.
            Vector3 vec0 = position + new Vector3(0, fCapsuleRadius, 0);
            // The capsule stands upright along world Y with position at its base, and rotation is
            // ignored: vec0 and vec1 are the centres of the bottom and top end spheres.
            Vector3 vec1 = position + new Vector3(0, fCapsuleHeight - fCapsuleRadius, 0);

            // 중심 좌표를 a에서 b로 향하는 벡터를 u 로 설정.
            Vector3 vecU = vec1 - vec0;
            // When the height equals twice the radius, the axis has zero length; Unity's Normalize
            // then yields a zero vector, fDistance becomes 0, and only the bottom end sphere is
            // tested.
            vecU.Normalize();
            // 시작점의 위치를 정규화.
            float fMinusD = -Vector3.Dot(vec0, vecU);

            // 검출하고 싶은 점의 중심 좌표와 구의 중심 거리를 측정.
            float fDistance = Vector3.Dot(vecU, vecSpherePosition) + fMinusD;
            // 캡슐의 범위와 구의 반경을 이용해 범위 체크.
            if (fDistance < (-fCapsuleRadius - fSphereRadius) ||
                (fDistance > fCapsuleRadius + fSphereRadius + fCapsuleHeight))
            {
                // fDistance is the signed projection of the sphere centre onto the axis, measured
                // from vec0; centres lying far enough below or above along the axis are rejected
                // before any point distance is computed.
                return false;
            }

            // 캡슐의 양 끝 구와 체크.
            // 닿았는지?
            if (fDistance <= 0)
            {
                if ((vecSpherePosition - vec0).magnitude < fCapsuleRadius + fSphereRadius)
                {
                    return true;
                }
            }
            else if (fDistance >= (vec1 - vec0).magnitude)
            {
                // A projection past the axis length makes vec1 the nearest axis point. For
                // example, position at the origin, height 2 and radius 0.5 give vec0 (0,0.5,0) and
                // vec1 (0,1.5,0); a radius 0.5 sphere at (0,3,0) projects to 2.5, at least 1, and
                // its distance 1.5 to vec1 is not below 1, so the result is false.
                if ((vecSpherePosition - vec1).magnitude < fCapsuleRadius + fSphereRadius)
                {
                    return true;
                }
            }
            else
            {
                // a 에서 b 방향으로 진행할때 닿는 구체의 중심 위치 g.
                Vector3 g = (fDistance * vecU) + vec0;
                // 닿았는지?
                if ((vecSpherePosition - g).magnitude < fCapsuleRadius + fSphereRadius)
                {
                    // Between the ends, the closest axis point is g. With the same capsule, a
                    // radius 0.5 sphere at (0.8,1,0) projects to 0.5, g is (0,1,0), and 0.8 < 1
                    // returns true; touching exactly at the summed radii counts as a miss because
                    // the comparison is strict.
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region IAttackColliderHandler
        /// <summary>
        /// Flattens the colliders of every attack group and casts each to JCollisionVolume_Attack;
        /// the query is lazy, is rebuilt on each enumeration, and Cast throws if a group holds a
        /// volume of another type.
        /// </summary>
        public virtual IEnumerable<JCollisionVolume_Attack> AllAttackColliders
        {
            get
            {
                return _attackCollisionVolumes.Values.SelectMany(acv => acv.Colliders).Cast<JCollisionVolume_Attack>();
            }
        }

        /// <summary>
        /// Filters on each volume's enabled flag at the moment of enumeration, so toggles made
        /// between creating and iterating the sequence are seen.
        /// </summary>
        public virtual IEnumerable<JCollisionVolume_Attack> ActiveAttackColliders
        {
            get
            {
                return AllAttackColliders.Where(col => col.enabled);
            }
        }

        /// <summary>
        /// The group id must be registered: an unknown id makes the lookup return null, and reading
        /// AttackColliders from that null throws.
        /// </summary>
        public virtual IEnumerable<JCollisionVolume_Attack> GetAttackColliders(int groupId)
        {
            return GetAttackCollisionVolume(groupId).AttackColliders;
        }

        public JCollisionVolumeGroup GetAttackCollisionVolume(int groupId)
        {
            if (_attackCollisionVolumes.ContainsKey(groupId))
            {
                return _attackCollisionVolumes[groupId];
            }

            return null;
        }

        /// <summary>
        /// Also serves as the OnActiveAllAttackCollider handler; it toggles every attack volume of
        /// every group directly and, unlike the per-group overload, leaves each group's skill as it
        /// is.
        /// </summary>
        public void SetActiveAttackColliders(bool active)
        {
            AllAttackColliders.ForEach(col =>
            {
                col.enabled = active;
            });
        }

        public void SetActiveAttackColliders(int groupId, bool active)
        {
            var group = GetAttackCollisionVolume(groupId);
            if (null == group)
            {
                return;
            }

            // Opening a group clears its skill with SetSkill(null), and closing it leaves the
            // skill in place; an unknown group id does nothing.
            if (active)
            {
                group.SetSkill(null);
            }

            group.AttackColliders?.ForEach(c => { c.enabled = active; });
        }

        /// <summary>
        /// Opens the group now and schedules its close through DelayRun after the duration; this
        /// method does not cancel timers left by earlier calls on the same group.
        /// </summary>
        public void SetActiveAttackCollidersDuration(int groupId, float duration)
        {
            SetActiveAttackColliders(groupId, true);
            DelayRun(duration, () =>
            {
                SetActiveAttackColliders(groupId, false);
            });
        }

        /// <summary>
        /// Does nothing when the component or its game object is inactive, as Unity's
        /// isActiveAndEnabled reports; the per-group duration helper has no such check.
        /// </summary>
        public void SetActiveAttackColliderDuration(float duration)
        {
            if (false == isActiveAndEnabled)
                return;

            SetActiveAttackColliders(true);
            DelayRun(duration, () =>
            {
                SetActiveAttackColliders(false);
            });
        }
        #endregion

        #region IReactColliderHandler
        /// <summary>
        /// Every non-attack group lands in the react dictionary, so this flattens all of them and
        /// casts each volume to JCollisionVolume_React; Cast throws for a volume of any other type.
        /// </summary>
        public virtual IEnumerable<JCollisionVolume_React> ReactCollisionVolumes
        {
            get
            {
                return _reactCollisionVolumes.Values.SelectMany(acv => acv.Colliders).Cast<JCollisionVolume_React>();
            }
        }

        public virtual IEnumerable<JCollisionVolume_React> ActiveReactCollisionVolumes
        {
            get
            {
                return ReactCollisionVolumes.Where(col => col.enabled);
            }
        }

        /// <summary>
        /// The subset of react volumes whose Body flag is set; OverlapCount and BodyColliderCast
        /// work on these.
        /// </summary>
        public virtual IEnumerable<JCollisionVolume_React> BodyCollisionVolumes
        {
            get
            {
                return ReactCollisionVolumes.Where(c => c.Body);
            }
        }

        public virtual IEnumerable<Collider> BodyColliders
        {
            get { return BodyCollisionVolumes.Select(cv => cv.Collider); }
        }

        public virtual JCollisionVolumeGroup GetReactCollisionVolumeGroup(int groupId)
        {
            return _reactCollisionVolumes.GetValue(groupId);
        }

        public virtual Collider MainBodyCollider
        {
            get { return _mainBodyCollider; }
        }

        /// <summary>
        /// Switches each react volume component, unlike SetActiveReactCollisionVolume, which sets
        /// enabled on the group component itself rather than on its volumes.
        /// </summary>
        public void SetActiveReactColliders(bool active)
        {
            ReactCollisionVolumes.ForEach(col =>
            {
                col.enabled = active;
            });
        }

        public void SetActiveReactCollisionVolume(int groupId, bool active)
        {
            var group = GetReactCollisionVolumeGroup(groupId);
            if (null == group)
            {
                return;
            }

            group.enabled = active;
        }
        #endregion

        #region IDetectorSetting
        /// <summary>
        /// The setup overloads either target one attack group by id, skipping unknown ids, or hand
        /// the same settings to every attack group.
        /// </summary>
        public void SetupDetectorProperty(int groupId, eTeamLayer team_layer, eTypeLayer type_layer, int target_count, eSkillTargetingOrder order)
        {
            var group = GetAttackCollisionVolume(groupId);
            if (null == group)
            {
                return;
            }

            group.SetupDetectorProperty(team_layer, type_layer, target_count, order);
        }

        public void SetupDetectorProperty(eTeamLayer team_layer, eTypeLayer type_layer, int target_count, eSkillTargetingOrder order)
        {
            _attackCollisionVolumes.ForEach(group =>
            {
                group.Value.SetupDetectorProperty(team_layer, type_layer, target_count, order);
            });
        }

        public void SetupDetectorProperty(int groupId, int volume_id, JCollisionVolume col_prop, int target_count, eSkillTargetingOrder order)
        {
            var group = GetAttackCollisionVolume(groupId);
            if (null == group)
            {
                return;
            }

            group.SetupDetectorProperty(volume_id, col_prop, target_count, order);
        }

        public void SetupDetectorProperty(JCollisionVolume col_prop, int target_count, eSkillTargetingOrder order)
        {
            foreach(var v in _attackCollisionVolumes.Values)
            {
                v.SetupDetectorProperty(col_prop, target_count, order);
            }
        }
        #endregion

        #region ICollisionDetector
        /// <summary>
        /// These lookups centre on CenterPosition and return null, not an empty result, when no
        /// field scene can be resolved.
        /// </summary>
        public JAvatar FindAvatar(float range, JGamePawn except = null, bool nearstPawn = true)
        {
            return FieldScene?.FindAvatar(CenterPosition, range, except, nearstPawn);
        }

        public JAvatar FindAvatar(float range, float maxAngle)
        {
            return FieldScene?.FindAvatar(CenterPosition, ForwardDirection, range, maxAngle, OwnerGamePawn);
        }

        /// <summary>
        /// OwnerGamePawn goes through an explicit (JPawn) cast, so a non-null owner that is not a
        /// JPawn throws InvalidCastException, while a null owner passes through as null.
        /// </summary>
        public JPawn FindPawn(float range, bool nearstPawn = true)
        {
            return FieldScene?.FindPawn(CenterPosition, range, (JPawn)OwnerGamePawn, nearstPawn);
        }

        public IEnumerable<JAvatar> FindAvatars(float range)
        {
            return FieldScene?.FindAvatars(CenterPosition, range, OwnerGamePawn);
        }

        public IEnumerable<JAvatar> FindAvatars(float range, float maxAngle)
        {
            return FieldScene?.FindAvatars(CenterPosition, ForwardDirection, range, maxAngle, OwnerGamePawn);
        }

        public IEnumerable<JPawn> FindPawns(float range)
        {
            return FieldScene?.FindPawns(CenterPosition, range, OwnerGamePawn);
        }

        /// <summary>
        /// The physics helpers from here on read FieldPhysics without a null check, so they need a
        /// field scene that can be resolved.
        /// </summary>
        public IEnumerable<JRaycastHit> OverlapSphereAll<T>(
            Vector3 center, float radius, eCollisionGroupMask layerMask, bool orderByDistance)
            where T : MonoBehaviour
        {
            return FieldPhysics.OverlapSphereAll<T>(center, radius, layerMask, orderByDistance);
        }

        public IEnumerable<JGamePawn> OverlapSphereAll(bool avatarOnly,
            Vector3 center, float radius, eCollisionGroupMask layerMask, bool orderByDistance)
        {
            return FieldPhysics.OverlapSphereGamePawns(center, radius, orderByDistance);
        }

        public IEnumerable<JGamePawn> OverlapSphereGamePawns(Vector3 center, float radius, bool orderByDistance = false)
        {
            return FieldPhysics.OverlapSphereGamePawns(center, radius, orderByDistance);
        }

        public IEnumerable<JFieldObject> OverlapSphereFieldObjects(Vector3 center, float radius, bool orderByDistance = false)
        {
            return FieldPhysics.OverlapSphereFieldObjects(center, radius, orderByDistance);
        }

        /// <summary>
        /// Sums the overlaps of each body volume after shifting it by offset, so a collider
        /// touching two body volumes is counted twice; for example, counts of 1 and 2 return 3.
        /// </summary>
        public int OverlapCount(Vector3 offset, eCollisionGroupMask layerMask = eCollisionGroupMask.CCGM_MOVE_NO_COLLISION)
        {
            return BodyCollisionVolumes.Sum(cv => FieldPhysics.OverlapCount(cv.Collider, offset, layerMask));
        }

        /// <summary>
        /// Collider 범위에 닿는 JavaPawn 검색
        /// </summary>
        public IEnumerable<JRaycastHit> OverlapCone(bool avatarOnly,
            Vector3 center, float radius, Vector3 direction,
            float angle, eCollisionGroupMask layerMask, bool orderByDistance)
        {
            return FieldPhysics.OverlapCone(
                avatarOnly, center, radius, direction, angle, layerMask, orderByDistance);
        }

        public IEnumerable<JAvatar> OverlapConeAvatars(
            Vector3 center, float radius, Vector3 direction,
            float angle, bool orderByDistance = false, params long[] exceptionsAvatars)
        {
            return FieldPhysics.OverlapConeAvatars(center, radius, direction, angle, orderByDistance, exceptionsAvatars);
        }

        public Collider[] OverlapDisc(Vector3 position, float radius, eCollisionGroupMask layerMask)
        {
            return FieldPhysics.OverlapDisc(position, radius, layerMask);
        }

        public Collider[] OverlapRect(Vector3 position, Vector2 halfExtents, float rotation, int layerMask)
        {
            return FieldPhysics.OverlapRect(position, halfExtents, rotation, layerMask);
        }

        public IEnumerable<JAvatar> OverlapSphereAvatars(Vector3 center, float radius, bool orderByDistance = false, params long[] exceptionsAvatars)
        {
            return FieldPhysics.OverlapSphereAvatars(center, radius, orderByDistance, exceptionsAvatars);
        }

        public bool OverlapAvatar(JAvatar avatarB)
        {
            return FieldPhysics.OverlapAvatar(OwnerAvatar, avatarB);
        }

        public bool OverlapGamePawn(JGamePawn gamePawnB)
        {
            return FieldPhysics.OverlapGamePawn(OwnerGamePawn, gamePawnB);
        }

        public IEnumerable<Collider> OverlapColliders(
            Collider colliderA, Vector3 positionA, Quaternion rotationA, float radiusA, eCollisionGroupMask layerMask)
        {
            return FieldPhysics.OverlapColliders(colliderA, positionA, rotationA, radiusA, layerMask);
        }

        public IEnumerable<JGamePawn> OverlapGamePawns(params long[] exceptionsAvatars)
        {
            return FieldPhysics.OverlapGamePawns(OwnerAvatar, exceptionsAvatars);
        }

        public IEnumerable<JAvatar> OverlapAvatars(params long[] exceptionsAvatars)
        {
            return FieldPhysics.OverlapAvatars(OwnerAvatar, exceptionsAvatars);
        }

        public IEnumerable<T> OverlapGamePawns<T>(
            eCollisionGroupMask layerMaskGroup, params long[] exceptionsAvatars) where T : JGamePawn
        {
            return FieldPhysics.OverlapGamePawns<T>(OwnerAvatar, layerMaskGroup, exceptionsAvatars);
        }

        #endregion


        #region BodyColliderCast
        /// <summary>
        /// This is an iterator: nothing is cast and HitResultMap is not cleared until enumeration
        /// starts, and the map holds only the hits yielded so far, so read it after the sequence
        /// has been fully consumed.
        /// </summary>
        public IEnumerable<RaycastHit> BodyColliderCast(Vector3 direction, Vector3 offset,
            eCollisionGroupMask layers = eCollisionGroupMask.CCGM_MOVE_NO_COLLISION)
        {
            // Casts through the owner pawn's own FieldPhysics, so OwnerGamePawn must be set before
            // the sequence is enumerated.
            var fieldPhysics = OwnerGamePawn.FieldPhysics;
            _hitResultMap.Clear();

            foreach (var bc in BodyCollisionVolumes)
            {
                // Body volumes that are neither capsules nor spheres leave this null and add no
                // hits.
                IEnumerable<RaycastHit> hitted = null;

                if (bc.IsCapsuleCollider)
                {
                    Vector3 capsuleStartPos, capsuleEndPos; //캡슐 시작위치, 종료 위치
                    CapsuleCollider capsule = bc.CapsuleCollider;
                    JUtil.CapsuleColliderEndCaps(capsule, capsule.transform.position + offset, capsule.transform.rotation,
                        out capsuleStartPos, out capsuleEndPos);

                    // The radius is scaled by ColliderRadiusMultiplier and shrunk by 0.01, and the
                    // sweep is lengthened by 0.01; for example, radius 0.5 with a multiplier of 2
                    // sweeps a 0.99 radius along direction (0,0,3) for 3.01.
                    float colliderRadius = capsule.radius * JUtil.ColliderRadiusMultiplier(capsule);
                    float checkRange = colliderRadius - 0.01f;

                    hitted = fieldPhysics.CapsuleCastAll(
                        capsuleStartPos, capsuleEndPos, checkRange, direction.normalized,
                        direction.magnitude + 0.01f, layers);
                }
                else if (bc.IsShpereCollider)
                {
                    SphereCollider sphere = bc.SphereCollider;
                    float colliderRadius = sphere.radius * JUtil.ColliderRadiusMultiplier(sphere);                    
                    float checkRange = colliderRadius - 0.01f;

                    // The sphere sweep starts from the sphere's world centre, its center passed
                    // through TransformPoint and shifted by offset, with the same 0.01 radius and
                    // distance adjustments as the capsule.
                    hitted = fieldPhysics.SphereCastAll(
                        sphere.transform.TransformPoint(sphere.center) + offset, checkRange,
                        direction.normalized, direction.magnitude + 0.01f, layers);
                }

                if (null != hitted)
                {
                    foreach (var h in hitted)
                    {
                        // Each hit is recorded against the body collider that produced it before
                        // being yielded; a hit found by several body volumes is yielded once for
                        // each of them.
                        _hitResultMap.TryAdd<RaycastHit, Collider>(h, bc.Collider);

                        yield return h;
                    }
                }
            }
        }

        /// <summary>
        /// OrderBy buffers the whole sequence, so ordering runs every body cast before the first
        /// hit comes back.
        /// </summary>
        public IEnumerable<RaycastHit> BodyColliderCast(Vector3 direction, Vector3 offset, bool orderByDistance,
            eCollisionGroupMask layers = eCollisionGroupMask.CCGM_MOVE_NO_COLLISION)
        {
            var result = BodyColliderCast(direction, offset, layers);
            if (orderByDistance)
            {
                result = result.OrderBy(h => h.distance);
            }
            return result;
        }

        /// <summary>
        /// Returns the first hit in body-volume order, not necessarily the nearest; only that one
        /// element is enumerated, so HitResultMap ends with at most one entry. A default RaycastHit
        /// has a null transform, which signals that nothing was hit.
        /// </summary>
        public bool BodySingleCast(Vector3 direction, Vector3 offset,
            eCollisionGroupMask layers, ref RaycastHit result)
        {
            var hitter = BodyColliderCast(direction, offset, layers);
            result = hitter.FirstOrDefault();
            return result.transform != null;
        }
        #endregion

        /// <summary>
        /// Returns null when no field physics is available; the AttackCV overloads iterate this
        /// result directly and so need a field scene.
        /// </summary>
        public IEnumerable<JCollisionResult> CollisionDetect(JCollisionShape colShape,
            eCollisionGroupMask layerMask = eCollisionGroupMask.CCGM_ALL)
        {
            return FieldPhysics?.CollisionDetect(colShape, Owner, layerMask);
        }

        /// <summary>
        /// Lazy: each attack volume's shape is tested only as the caller iterates, and results from
        /// all volumes are chained in volume order.
        /// </summary>
        public IEnumerable<JCollisionResult> CollisionDetect_AttackCV(IEnumerable<JCollisionVolume_Attack> attackCV,
            eCollisionGroupMask layerMask = eCollisionGroupMask.CCGM_ALL)
        {
            foreach (var v in attackCV)
            {
                var result = CollisionDetect(v.CollisionShape, layerMask);
                foreach (var r in result)
                {
                    yield return r;
                }
            }
        }

        /// <summary>
        /// The enabled filter is applied during iteration, so only the volumes open at that moment
        /// are tested.
        /// </summary>
        public IEnumerable<JCollisionResult> CollisionDetect_ActiveAttackCV(
            eCollisionGroupMask layerMask = eCollisionGroupMask.CCGM_ALL)
        {
            return CollisionDetect_AttackCV(ActiveAttackColliders, layerMask);
        }

        public IEnumerable<JCollisionResult> CollisionDetect_AttackCV(int attackCollisionGroupId,
            eCollisionGroupMask layerMask = eCollisionGroupMask.CCGM_ALL)
        {
            return CollisionDetect_AttackCV(GetAttackColliders(attackCollisionGroupId), layerMask);
        }

        public IEnumerable<JCollisionResult> CollisionDetect_AttackCV(JCollisionVolume_Attack attackCV,
            eCollisionGroupMask layerMask = eCollisionGroupMask.CCGM_ALL)
        {
            return CollisionDetect(attackCV.CollisionShape, layerMask);
        }

        /// <summary>
        /// Returns false when there is no field physics. With drawDebugInfo set and an owner that
        /// is a JAvatar, it draws the fan for 0.7, red on a hit and green on a miss.
        /// </summary>
        public bool CollisionDetect(Vector3 attackPosition, Vector3 demagedPosition, Vector3 attackForward,
            float attackRange, float attackAngle, bool drawDebugInfo)
        {
            var collision = FieldPhysics?.CollisionDetect(
                attackPosition, demagedPosition, attackForward, attackRange, attackAngle) ?? false;
            if (drawDebugInfo && OwnerAvatar)
            {
                DrawFanDebugLine(OwnerAvatar, collision, attackAngle, attackRange, Color.green, Color.red, 0.7f);
            }
            return collision;
        }

        public void EnableColliderCollisionLayer(bool enable)
        {
        }


    }
}
