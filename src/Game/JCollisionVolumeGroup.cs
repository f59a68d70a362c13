/*
 * Gathers the collision volumes under one GameObject into a group of a single kind, Attack or
 * React, and turns attack hits into Enter, Stay and Exit events sent to the owner. Initialize must
 * run first, because it sets Detector and fills Colliders. During each physics step, an Attack
 * group collects hits into _checkCollisions from two sources: shape tests in attackCollisionDetect
 * and trigger callbacks that call AddCollisionDetectResult. It then compares them with the
 * previous step's set to choose each target's event. TargetCount and Order sort and cap each event
 * list, and disabling the group clears all tracked hits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.Game
{
    public class JCollisionVolumeGroup : JObject
    {
        #region SERIALIZE FIELD
        [SerializeField] private int _groupId = default;
        [SerializeField] private eCollisionVolumeType _collisionVolumeType = eCollisionVolumeType.React;
        [SerializeField] private bool _overlapEnter = false;
        [SerializeField] private bool _overlapExit = false;
        #endregion SERIALIZE FIELD

        #region PRIVATE VARIABLE
        /// <summary>
        /// 충돌한 컬리전 볼륨
        /// 충돌 판정에서 설정된다.
        /// </summary>
        Dictionary<long, JCollisionResult> _checkCollisions = new Dictionary<long, JCollisionResult>();
        /// <summary>
        /// Hits applied in the previous physics step, keyed like _checkCollisions; a key found here
        /// but not in the current set produces an Exit event.
        /// </summary>
        Dictionary<long, JCollisionResult> _checkCollisionsPrev = new Dictionary<long, JCollisionResult>();
        /// <summary>
        /// Guids already sent OnAttackCollisionEnter, consulted only when _overlapEnter is true, so
        /// Enter fires once per target until OnDisable clears the list; _checkOverlapExit does the
        /// same for Exit.
        /// </summary>
        List<long> _checkOverlapEnter = new List<long>();
        List<long> _checkOverlapExit = new List<long>();
        #endregion PRIVATE VARIABLE

        #region PROPERTY

        /// <summary>
        /// Order and TargetCount feed sortCollisionDetectResults: Near or Far sorts by distance,
        /// and a positive TargetCount keeps only that many results of each event kind per step.
        /// </summary>
        public eSkillTargetingOrder Order { get; set; }
        public int TargetCount { get; set; }

        public JSkill_prev Skill { get; set; }
        public int GroupID { get => _groupId; set => _groupId = value; }
        public eCollisionVolumeType CollisionVolumeType => _collisionVolumeType;
        public JCollisionDetector Detector { get; private set; }
        public JGamePawn OwnerGamePawn => Detector?.OwnerGamePawn;
        public JObject Owner => Detector?.Owner;
        public Dictionary<long, JCollisionResult> CheckCollisions => _checkCollisions;
        public JCollisionVolume[] Colliders { get; set; }
        /// <summary>
        /// When Initialize filled Colliders, the array's runtime type is the exact subclass array,
        /// so this cast gives the array for an Attack group and null for a React group;
        /// ReactColliders mirrors this.
        /// </summary>
        public JCollisionVolume_Attack[] AttackColliders => Colliders as JCollisionVolume_Attack[];
        public JCollisionVolume_React[] ReactColliders => Colliders as JCollisionVolume_React[];
        public bool OverlapEnter { set => _overlapEnter = value; }
        public bool OverlapExit { set => _overlapExit = value; }
        #endregion PROPERTY

        #region UNITY CALLBACK METHOD

        public override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Sets Detector and fills Colliders with the child volumes whose class matches
        /// CollisionVolumeType, including any on this GameObject.
        /// </summary>
        public void Initialize(JCollisionDetector actor_collision)
        {
            Detector = actor_collision;

            var col_count = GetComponentsInChildren<Collider>();
            switch (CollisionVolumeType)
            {
                case eCollisionVolumeType.Attack:
                    Colliders = gameObject.GetComponentsInChildren<JCollisionVolume_Attack>();
                    break;

                case eCollisionVolumeType.React:
                    Colliders = gameObject.GetComponentsInChildren<JCollisionVolume_React>();
                    break;
            }

            JFieldPhysics.IgnoreCollision(Colliders.Select(item => item.Collider).ToArray());
        }

        /// <summary>
        /// With no stored skill, this takes the argument, or for null the current skill of an owner
        /// that is a JAvatar; any other owner leaves Skill null. Once a skill is stored, only a
        /// different non-null argument replaces it.
        /// </summary>
        public void SetSkill(JSkill_prev skill = null)
        {
            if (Skill == null)
            {
                var hero = OwnerGamePawn as JAvatar;
                if (hero == null)
                    return;

                Skill = skill == null ? hero.SkillStateManager.CurrentSkill : skill;
            }
            else
            {
                if (skill != null && Skill != skill)
                {
                    Skill = skill;
                }
            }
        }

        /// <summary>
        /// Clearing every collection makes a re-enabled group start fresh: no Exit fires for
        /// targets touched before disabling, and Enter can fire again for them.
        /// </summary>
        public override void OnDisable()
        {
            base.OnDisable();
            _checkCollisions.Clear();
            _checkCollisionsPrev.Clear();

            _checkOverlapEnter.Clear();
            _checkOverlapExit.Clear();
        }

        /// <summary>
        /// Unity runs FixedUpdate before the physics step's trigger callbacks. Hits added by
        /// OnTriggerEnter or OnTriggerStay during one step are therefore applied in the next
        /// FixedUpdate, together with that step's shape hits.
        /// </summary>
        public void FixedUpdate()
        {
            if (CollisionVolumeType == eCollisionVolumeType.Attack)
            {
                attackCollisionDetect();

                // The previous set is checked too, so a step with no current hits still fires Exit
                // for last step's targets and then empties the previous set.
                if (_checkCollisions.Count > 0 || _checkCollisionsPrev.Count > 0)
                {
                    applyAttackCollisionResult();
                }
            }
        }
        #endregion UNITY CALLBACK METHOD

        /// <summary>
        /// 열거형 타입으로 데이터 보정 설정합니다.
        /// </summary>
        public void SetupDetectorProperty(eTeamLayer team_layer, eTypeLayer type_layer, int target_count, eSkillTargetingOrder order)
        {
            // Stamps the team and type layers on every attack volume; a React group only logs a
            // warning and changes nothing.
            if (CollisionVolumeType == eCollisionVolumeType.Attack)
            {
                var attack_cvs = Colliders.Cast<JCollisionVolume_Attack>();
                foreach (var col_attack in attack_cvs)
                {
                    col_attack.TeamLayer = team_layer;
                    col_attack.TypeLayer = type_layer;
                }

                TargetCount = target_count;
                Order = order;
            }
            else
            {
                JLogger.WriteWarning("Wrong Initialize. (This is JCollisionVolume_Attack, not JCollisionVolume_React.)");
            }
        }

        /// <summary>
        /// 열거형 타입으로 데이터 보정 설정. 전체기준 컬리전 그룹 수정입니다
        /// </summary>
        public void SetupDetectorProperty(int volume_id, JCollisionVolume col_prop, int target_count, eSkillTargetingOrder order)
        {
            if (CollisionVolumeType == eCollisionVolumeType.Attack)
            {
                var detector = GetAttackVolume(volume_id);
                // If no attack volume has volume_id, TargetCount and Order stay unchanged.
                if (detector == null)
                    return;
                TargetCount = target_count;
                Order = order;
            }
            else
            {
                JLogger.WriteWarning("Wrong Initialize. (This is JCollisionVolume_Attack, not JCollisionVolume_React.)");
            }
        }

        public void SetupDetectorProperty(JCollisionVolume col_prop, int target_count, eSkillTargetingOrder order)
        {
            if (CollisionVolumeType == eCollisionVolumeType.Attack)
            {
                var attack_cvs = Colliders.Cast<JCollisionVolume_Attack>();
                foreach (var col_attack in attack_cvs)
                {
                }

                TargetCount = target_count;
                Order = order;
            }
            else
            {
                JLogger.WriteWarning("Wrong Initialize. (This is JCollisionVolume_Attack, not JCollisionVolume_React.)");
            }
        }

        public JCollisionVolume_Attack GetAttackVolume(int volume_id)
        {
            return AttackColliders.FirstOrDefault((col) => col.VolumeID == volume_id);
        }

        public JCollisionVolume_React GetReactVolume(int volume_id)
        {
            return ReactColliders.FirstOrDefault((col) => col.VolumeID == volume_id);
        }

        /// <summary>
        /// 그룹 내 공격용 컬리전 볼륨의 충돌 여부를 감지합니다.
        /// HitBox가 여러개면 `OnAttackCollisionEnter` 이벤트는 여러 번 발생될 수 있다. 
        /// </summary>
        protected void attackCollisionDetect()
        {
            if (Colliders == null) return;

            var attack_cvs = Colliders.Cast<JCollisionVolume_Attack>();
            foreach (var col_attack in attack_cvs)
            {
                // Volumes with a Unity collider are skipped here because they report hits through
                // their trigger callbacks.
                if (col_attack.gameObject.activeSelf == false || col_attack.enabled == false) continue;
                if (col_attack.HasUnityCollider == true) continue;

                col_attack.SyncPosition();

                var collisions = Detector.CollisionDetect_AttackCV(col_attack);
                var foreach_Wtf = collisions;
                foreach (var collision in foreach_Wtf)
                {
                    // Avatar hits are keyed by the avatar's guid and other hits by the react
                    // volume's guid, so AddCollisionDetectResult keeps one result per target per
                    // step.
                    var guid = collision.TargetAvatar != null ? collision.TargetAvatar.Guid : collision.ReactCV.Guid;
                    AddCollisionDetectResult(guid, collision);
                }
            }
        }

        /// <summary>
        /// 충돌 감지 결과를 반영합니다.
        /// </summary>
        protected void applyAttackCollisionResult()
        {
            // The three lists start as copies. After the loop, stay_cols holds only keys new this
            // step, exit_cols only keys gone this step, and enter_cols the keys present in both.
            List<JCollisionResult> stay_cols = _checkCollisions.Values.ToList();
            List<JCollisionResult> exit_cols = _checkCollisionsPrev.Values.ToList();
            var enter_cols = new List<JCollisionResult>();

            // 검색하여 교집합에 대해서는 STAY 처리
            foreach (var curr in _checkCollisions)
            {
                // Example: previous {A, B}, current {B, C}. B goes to enter_cols and is removed
                // from the other two lists by matching Target, leaving stay_cols [C] and exit_cols
                // [A]. The events sent are Enter for C, Stay for B and Exit for A.
                if (_checkCollisionsPrev.ContainsKey(curr.Key))
                {
                    enter_cols.Add(curr.Value);

                    // STAY 는 리스트에서 제외
                    stay_cols.RemoveAt(stay_cols.FindIndex((JCollisionResult val) => val.Target == curr.Value.Target));
                    exit_cols.RemoveAt(exit_cols.FindIndex((JCollisionResult val) => val.Target == curr.Value.Target));
                }
            }

            _checkCollisionsPrev = new Dictionary<long, JCollisionResult>(_checkCollisions);
            _checkCollisions.Clear();

            // Results new this step are sent as OnAttackCollisionEnter; with _overlapEnter set, a
            // target already in _checkOverlapEnter is skipped.
            if (stay_cols.Count > 0)
            {
                sortCollisionDetectResults(ref stay_cols, Order, TargetCount);
                foreach (var col in stay_cols)
                {
                    var guid = col.TargetUnit == null ? col.ReactCV.Guid : col.TargetUnit.Guid;
                    if (_overlapEnter == false || _checkOverlapEnter.Contains(guid) == false)
                    {
                        JEventHandler.ExecuteEvent(Owner.gameObject, "OnAttackCollisionEnter", col);
                        _checkOverlapEnter.Add(guid);
                    }
                }
            }

            // Targets present in both steps are sent as OnAttackCollisionStay on every step, with
            // no overlap filter.
            if (enter_cols.Count > 0)
            {
                sortCollisionDetectResults(ref enter_cols, Order, TargetCount);
                foreach (var col in enter_cols)
                {
                    JEventHandler.ExecuteEvent(Owner.gameObject, "OnAttackCollisionStay", col);
                }
            }

            if (exit_cols.Count > 0)
            {
                sortCollisionDetectResults(ref exit_cols, Order, TargetCount);
                foreach (var col in exit_cols)
                {
                    var guid = col.TargetUnit == null ? col.ReactCV.Guid : col.TargetUnit.Guid;
                    if (_overlapExit == false || _checkOverlapExit.Contains(guid) == false)
                    {
                        JEventHandler.ExecuteEvent(Owner.gameObject, "OnAttackCollisionExit", col);
                        _checkOverlapExit.Add(guid);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the first result per guid in the current step and returns false for later ones. A
        /// target touched by several volumes, or by both trigger enter and stay, is counted once.
        /// </summary>
        public bool AddCollisionDetectResult(long react_guid, JCollisionResult result)
        {
            if (_checkCollisions.ContainsKey(react_guid))
            {
                return false;
            }

            _checkCollisions.Add(react_guid, result);
            return true;
        }

        private void sortCollisionDetectResults(ref List<JCollisionResult> col_results, eSkillTargetingOrder order = eSkillTargetingOrder.None, int target_count = 0)
        {
            switch (order)
            {
                case eSkillTargetingOrder.Near:
                    col_results = col_results.OrderBy(collider => collider.Distance).ToList();
                    break;
                case eSkillTargetingOrder.Far:
                    col_results = col_results.OrderByDescending(collider => collider.Distance).ToList();
                    break;
                default:
                    break;
            }

            // Example: five results with target_count 3 keep the first three after sorting,
            // target_count 8 keeps all five, and 0 or less keeps all.
            if (target_count > 0)
            {
                col_results = col_results.GetRange(0, target_count > col_results.Count() ? col_results.Count() : target_count);
            }
        }

        public void SetScaleRatio(float ratio)
        {
            Colliders.ForEach((c) => { 
                c.SetScaleRatio(ratio); 
            });
        }
    }
}
