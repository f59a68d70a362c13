/*
 * Attack handling for an avatar's action controller: it refreshes renderer effects when an action
 * chart is applied, finds and hits targets for attack frame events, and applies or forwards the
 * resulting damage. An attack entry point clears the shared _attackDamageTargetList and
 * m_AttackHitType, then runs AttackCharacter per target. AttackCharacter runs in a fixed order:
 * collision test, damage-state gate, guard check, super-armor override, and finally either defence
 * effects or hit messages. After that the entry point hands the target list to
 * NetSendAttackDamage. In single mode that applies damage locally through
 * OnNetRecv_ApplyAttackDamage; with control authority it sends message 1006. Applying damage
 * lowers HP after the mana shield, and handles death, experience, drops, quest events and fury
 * points.
 */
using System.Collections.Generic;
using System.Linq;
using Zensator;
using Zensator.Game;
using Zensator.Network;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Pathfinding;

namespace Zensator.Game
{
    public partial class JAvatarActionScriptController : JPawnController
    {
        /// <summary>
        /// Resets outline, effect light and trail for a newly applied chart, and prunes cached C9
        /// particles to the ones the active action still uses. Trail and particle checks read
        /// ActiveActionChart, while the name and HP flags read the chart passed in.
        /// </summary>
        private void changeActionChartImpl_Effect(JActionChart actionChart)
        {
            AvatarRenderer.SetOffRenderOutline();
            AvatarRenderer.ResetEffectLightIntensity();

            AvatarRenderer.SetTrailOn(false, ActiveActionChart.ActionName);
            // The trail action flag follows whether the active chart carries attribute bit 131072.
            AvatarRenderer.SetTrailAction(ActiveActionChart.IsActionAttr(131072));
            // Pruning only runs when particles are cached; an empty cache skips both passes.
            if (AvatarRenderer.Effect.m_ActionC9ParticleList.Count > 0)
            {
                 // 액션의 스크립트에 목록을 모두 찾는다.
                 for (int i = 0; i < ActiveActionChart.FrameEvents.Count; i++)
                 {
                     JActionFrameEvent spActionFrameEvent = ActiveActionChart.FrameEvents[i];
                     // Only Effect events whose action-index list contains this avatar's
                     // ActionIndexHashCode can keep a particle alive; the others are skipped.
                     if (spActionFrameEvent.FrameEventType != eActionScriptFrameEventType.Effect || !JGameUtil.FindActionIndex(NetData.DataInfo.ActionIndexHashCode, spActionFrameEvent.lstActionIndexHashCode))
                     {
                         continue;
                     }
                     JActionFrameEventEffect frameEffect = spActionFrameEvent as JActionFrameEventEffect;
                     // Only effects that start on frame 0 and whose file name contains ".XME" are
                     // matched; the Contains test is case-sensitive.
                     if (frameEffect.Frame == 0 && (frameEffect.EffectFile.Contains(".XME")))
                     {
                         // The cache key is the hash of "file_index", so a hypothetical "Fire.XME"
                         // with Index 2 hashes "Fire.XME_2"; the same file at another index is a
                         // separate entry.
                         int hashCode = JGameUtil.ComputeHashCode($"{frameEffect.EffectFile}_{frameEffect.Index}");
                         JAvatarRenderer.ActionC9ParticleInfo actionC9ParticleInfo;
                         if (AvatarRenderer.Effect.m_ActionC9ParticleList.TryGetValue(hashCode, out actionC9ParticleInfo))
                         {
                             // The mark lasts only until the pass below, which reads it and then
                             // clears it.
                             actionC9ParticleInfo.bFind = true;
                         }
                     }
                 }

                 // 찾아서 바인드 처리
                 foreach (int key in AvatarRenderer.Effect.m_ActionC9ParticleList.Keys.ToList())
                 {
                     JAvatarRenderer.ActionC9ParticleInfo actionC9ParticleInfo = AvatarRenderer.Effect.m_ActionC9ParticleList[key];
                     if (actionC9ParticleInfo.bFind)
                     {
                         // Clearing the mark on kept entries lets the next chart change start with
                         // all entries unmarked, so anything it does not re-mark is removed then.
                         actionC9ParticleInfo.bFind = false;
                     }
                     else
                     {
                         // The keys are copied before the loop, so entries that were not marked
                         // found can be removed while iterating.
                         AvatarRenderer.Effect.m_ActionC9ParticleList.Remove(key);
                     }
                 }
             }

             AvatarRenderer.Setting.m_bShowName = actionChart.IsActionAttr(4); // 스크립트에서 이름을 바꿀 경우 true로 세팅됨.
             AvatarRenderer.Setting.m_bShowHp = actionChart.IsActionAttr(8); // 스크립트에서 hp를 띄워주고 싶을 경우 true로 세팅됨.
        }

        /// <summary>
        /// Overwrites the whole action state on AvatarStatus; the int overload casts and forwards
        /// here, so overrides of this method also catch int callers.
        /// </summary>
        public virtual void SetActionStatus(eAvatarActionState status)
        {
            AvatarStatus.ActionStatus = status;
        }

        public virtual void SetActionStatus(int status)
        {
            SetActionStatus((eAvatarActionState)status);
        }

        public bool IsActionStatus(eAvatarActionState status)
        {
            // ActionStatus is treated as a bit mask, so this checks the given state's bits rather
            // than testing for equality.
            return JBitMask.IsMaskSet((int)ActionStatus, (int)status);
        }

        public JActionChart FindActionChart(string pSzChartName)
        {
            // Names are hashed with the same JGameUtil.ComputeHashCode used for chart keys, so a
            // lookup by name and a lookup by precomputed hash find the same chart.
            int iHashcode = JGameUtil.ComputeHashCode(pSzChartName);
            return FindActionChart(iHashcode);

        }

        public JActionChart FindActionChart(int uiHashcode)
        {
            // A missing hash gives null instead of throwing.
            return ActionManager.ActionCharts.GetValue(uiHashcode, null);
        }

        /// <summary>
        /// Resolves the level-specific chart of a learned skill. It returns null, logging only when
        /// writeLog is set, if the skill is not learned or the built chart name does not exist.
        /// </summary>
        public JActionChart FindSkillActionChart(string actionBaseName, int skillType, int skillLevel = -1, bool writeLog = true)
        {
            // 액션의 BaseName, 습득 스킬, 스킬 레벨을 가지고 액션을 찾는다.
            var skillController = SkillController;
            JAvatarSkill avatarSkill = skillController.FindSkillByType(skillType);
            if (avatarSkill == null)
            {
                JLogger.WriteError(writeLog, "[{0}]액션의 ActionEnd 에서 [{1}]스킬을 배우지 않았습니다.", actionBaseName, skillType);
                return null;
            }

            // A negative level (the default -1) means the avatar's current learned level; any
            // level of zero or more is used as given, even if it has not been learned.
            if (skillLevel < 0)
            {
                skillLevel = avatarSkill.SkillLevel;
            }

            // For base name "Slash" at level 3 this builds "Slash_Lv3", which is then hashed and
            // looked up.
            string strNextAction = string.Format("{0}_Lv{1}", actionBaseName, skillLevel);

            JActionChart actionChart = FindActionChart(strNextAction);
            if (actionChart == null)
            {
                JLogger.WriteError(writeLog, "[{0}]액션의 ActionEnd 에서 [{1}]액션을 찾을수 없습니다.", actionBaseName, strNextAction);
                return null;
            }

            return actionChart;
        }

        /// <summary>
        /// AI 캐릭터 일 경우 랜덤 파일을 체크해서 액션 데이터를 변경해주는 함수
        /// </summary>
        public virtual bool ResetAIActionChartList(bool bCheckData = true)
        {
            // Base version changes nothing and reports success; it is virtual so AI controllers
            // can replace it.
            return true;
        }

        #region ActionState

        /// <summary>
        /// Pass-through to the terrain normal kept in ActionState.
        /// </summary>
        public Vector3 VecTerrainNormal
        {
            get => ActionState.m_vecTerrainNormal;
            set => ActionState.m_vecTerrainNormal = value;
        }
        /// <summary>
        /// Pass-through to the locomotion jump state, so writes here change the fall velocity used
        /// by the jump.
        /// </summary>
        public float FallVelocity
        {
            get => AvatarLocomotion.JumpState.FallVelocity;
            set => AvatarLocomotion.JumpState.FallVelocity = value;
        }

        #endregion

        /// <summary>
        /// 마우스를 이용한 이동처리 프로세스를 사용하는 지에 대한 설정
        /// </summary>
        public bool IsMouseProcessInput => JEngineBase.IsNetServer || ActionLocomotionState.UsingMouseProcessInput;

        /// <summary>
        /// Runs one attack frame event against characters and against physics objects. Both calls
        /// always run, because they are evaluated as separate statements before being combined.
        /// </summary>
        public bool AttackAllEntities(JActionFrameEventAttackNormal frameEvent, eAttackCollisionDetectType collisionDetectType, int frameEventIndex, Vector3 attackDirection, float attackRange)
        {
            bool executed = AttackAllCharacter(attackDirection, attackRange, ActiveActionChart.Attack.AddAttackDirection, collisionDetectType, frameEvent);
            bool physicsObjExecuted = AttackAllPhysicsObject(attackDirection, attackRange, ActiveActionChart.Attack.AddAttackDirection, collisionDetectType, frameEvent);
            var allExecuted = executed || physicsObjExecuted;
            // The per-event result is stored by frameEventIndex, so the index must fall inside
            // FrameEventExecutedResults.
            AvatarAnimator.FrameEventInfo.FrameEventExecutedResults[frameEventIndex] = allExecuted;
            if (allExecuted)
            {
                // After a hit, a chart with attribute bit 512 sets AttackFrameEventSkip on the
                // animator's frame-event info.
                if (ActiveActionChart.IsActionAttr(512))
                {
                    AvatarAnimator.FrameEventInfo.AttackFrameEventSkip = true;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 범위형 공격
        /// </summary>
        /// <param name="fAttackAddDirection">방어 시 공격 데미지를 받는 방향 오차 범위</param>
        public bool AttackAllCharacter(Vector3 attackDirection, float attackRange, float fAttackAddDirection, eAttackCollisionDetectType collisionDetectType,
                                       JActionFrameEventAttackNormal frameEventAttackNormal, bool bChackAlreadyTarget = false)
        {
            // Area attack around AttackPosition. The result is true when at least one target
            // passed AttackCharacter, including targets that defended.
            bool executed = false;

            // 그랩한 캐릭터가 있다면 그랩한 캐릭터에게 인덱스에 있는 그랩 데미지를 준다.
            List<long> catchTargetControlIDs = ActionGrab.TargetAvatarIDs;
            // A Catch attack while something is grabbed bypasses the area search and hits the
            // grabbed avatar chosen by CatchIndex.
            if (frameEventAttackNormal.AttackType == eAvatarAttackType.Catch && catchTargetControlIDs.Count > 0)
            {
                return attackAllCharacterImpl_Catch(frameEventAttackNormal, catchTargetControlIDs);
            }

            // The target list is shared across attack calls, so it is emptied before a new area
            // attack.
            if (_attackDamageTargetList.Count > 0)
            {
                _attackDamageTargetList.Clear();
            }

            // Sphere search at AttackPosition with radius attackRange; the attacker's own Guid is
            // excluded so it cannot hit itself.
            var avatars = FieldPhysics.OverlapSphereAvatars(AttackPosition, attackRange, false, new long[] { Avatar.Guid });
            var targetAvatars = avatars.ToList();
            if (targetAvatars.Count() <= 0)
            {
                // With nothing in range the method returns before the damage send, so no message
                // goes out.
                return false;
            }

            foreach (var findAvatar in targetAvatars)
            {
                long targetControlId = findAvatar.Guid;
                var target = findAvatar.ActionScriptController;

                // Reset per target so one target's defence does not carry over to the next.
                bool defenceSuccues = false;
                // The outer IsAttackable test (target type, already-hit check) filters targets
                // before the heavier collision and state checks in AttackCharacter.
                if (IsAttackable(target, frameEventAttackNormal.AttackValue.AttackTargetType, false, bChackAlreadyTarget))
                {
                    // Every attackable target in range is processed, and each one that is hit is
                    // added to the already-hit list.
                    if (AttackCharacter(target, attackRange, fAttackAddDirection, collisionDetectType, frameEventAttackNormal, ref defenceSuccues))
                    {
                        // Targets are recorded in m_lstCheckAlreadyTargetID only when the caller
                        // asked for already-hit checking, and only after a successful
                        // AttackCharacter.
                        if (bChackAlreadyTarget)
                        {
                            ActionTarget.m_lstCheckAlreadyTargetID.AddUnique(targetControlId);
                        }
                        executed = true;
                    }
                }
            }


            // The hit type is forced to normal before the send, whatever it was before.
            m_AttackHitType = (int)(eEVENT_ATTACK.EA_NORMAL);
            NetSendAttackDamage(_attackDamageTargetList, m_AttackHitType, frameEventAttackNormal, UseItemUID, UseItemData);
            return executed;
        }

        /// <summary>
        /// 범위형 스킬 공격.
        /// </summary>
        public bool AttackRoundOtherCharacter(long targetAvatarId, float attackRange, JActionFrameEventAttackNormal pAttackNormal)
        {
            // Single-target skill attack. It fails at once if the avatar is not on the current
            // field or fails the outer attackability test.
            var findTargetAvatar = CurrentField.FindAvatarActionScriptController(targetAvatarId);
            if (findTargetAvatar == null || !IsAttackable(findTargetAvatar, pAttackNormal.AttackValue.AttackTargetType, false, false))
            {
                return false;
            }

            bool defenceSuccue = false;

            _attackDamageTargetList.Clear();
            m_AttackHitType = (int)(eEVENT_ATTACK.EA_NORMAL);

            // C9CAT_RANGE has no case in the collision switch, so it falls to the default and
            // always collides. It also makes a crouching target immune in
            // attackCharacterImpl_IsAttackable. A zero add-direction is passed.
            var result = AttackCharacter(findTargetAvatar, attackRange, 0.0f, eAttackCollisionDetectType.C9CAT_RANGE, pAttackNormal, ref defenceSuccue);

            NetSendAttackDamage(_attackDamageTargetList, m_AttackHitType, pAttackNormal, UseItemUID, UseItemData);
            return result;
        }

        /// <summary>
        /// Hits the avatar held in grab slot CatchIndex directly, without collision, damage-state
        /// or guard checks.
        /// </summary>
        private bool attackAllCharacterImpl_Catch(JActionFrameEventAttackNormal frameEventAttackNormal, List<long> catchTargetControlIds)
        {
            // CatchIndex must be below the number of grabbed IDs: with one grabbed avatar only
            // index 0 passes, and index 1 returns false.
            if (catchTargetControlIds.Count <= frameEventAttackNormal.CatchIndex)
            {
                return false;
            }

            var findTargetAvatar = CurrentField.FindAvatarActionScriptController(catchTargetControlIds[frameEventAttackNormal.CatchIndex]);

            // The truth test fails when the controller was not found on the field.
            if (findTargetAvatar)
            {
                // Rotation and movement of the held target are frozen before the hit is delivered.
                findTargetAvatar.AvatarLocomotion.SetRotationCalcEnable(false);
                findTargetAvatar.AvatarLocomotion.SetMovementSequence(new Vector3(0, 0, 0));

                // Resizing to zero empties the shared target list, the same as the Clear used by
                // the other entry points.
                _attackDamageTargetList.Resize(0, 0);
                m_AttackHitType = (int)(eEVENT_ATTACK.EA_NORMAL);

                // Both flags are set, so the held target always updates its action and processes
                // the attack frame, unlike the gated path in attackCharacterImpl_IsAttackable.
                JAttackTempState attackTempState = new JAttackTempState
                {
                    Attacker = this,
                    Target = findTargetAvatar,
                    FrameEventAttack = frameEventAttackNormal,
                    TargetDamageDirection = frameEventAttackNormal.DamageDirection,
                    NeedEventFrameProcessAttack = true,
                    NeedTargetActionUpdate = true
                };
                
                OnMessage_AttackSucceed(findTargetAvatar, true, frameEventAttackNormal);
                findTargetAvatar.OnMessage_Hit(attackTempState);
                NetSendAttackDamage(_attackDamageTargetList, m_AttackHitType, frameEventAttackNormal, UseItemUID, UseItemData);
                return true;
            }

            // When the held avatar is gone, the first grab slot is zeroed.
            ActionGrab.TargetAvatarIDs[0] = 0;
            return false;
        }

        /// <summary>
        /// Tests one target and delivers either a defence or a hit. It returns false if the
        /// collision or state gate fails. pbDefenceSuccues is only ever set to true here, so across
        /// several calls it reports whether any target defended.
        /// </summary>
        public bool AttackCharacter(JAvatarActionScriptController target, float attackRange, float fAttackAddDirection, eAttackCollisionDetectType collisionDetectType, JActionFrameEventAttackNormal pAttackNormal, ref bool pbDefenceSuccues, bool bRangeAttack = false)
        {
            JAttackTempState attackParam = new JAttackTempState
            {
                Attacker = this, Target = target, FrameEventAttack = pAttackNormal, CollisionDetectType = collisionDetectType
            };

            // Collision runs first, so the cheaper geometric test rejects targets before any state
            // is read.
            if (!attackCharacterImpl_CollisionDetect(attackParam, attackRange))
            {
                return false;
            }
            
            // The attack type is validated against the target before the state gate reads it as
            // ActionAttackType.
            attackParam.ActionAttackType = validCheckAttackType(target, pAttackNormal.AttackType);
            attackParam.TargetActionSituation = target.ActionSituation;
            attackParam.TargetDamageDirection = pAttackNormal.DamageDirection;

            
            // Guard and super armor are checked only for attackable targets; a false here leaves
            // the target untouched.
            bool isAttackable = attackCharacterImpl_IsAttackable(attackParam);

            if (!isAttackable) return false;
            
            // The order matters: guard may clear DefenceSucceed, then super armor may override the
            // attack type and direction that the state gate set.
            attackCharacterImpl_CheckGuardDamage(attackParam, bRangeAttack);
            attackCharacterImpl_CheckSuperArmor(attackParam);


            // On a successful defence no hit message is sent; attacker and defender effects are
            // played with the frame event's DelayFrame.
            if (attackParam.DefenceSucceed)
            {
                attackCharacterImpl_Defence(target, attackParam.TargetActionAttackType, attackParam.TargetDamageDirection
                                          , attackParam.NeedTargetActionUpdate, attackParam.NeedEventFrameProcessAttack
                                          , pAttackNormal.AttackValue.DelayFrame);

                if (!pbDefenceSuccues)
                {
                    pbDefenceSuccues = true;
                }
            }
            else
            {
                OnMessage_AttackSucceed(target, true, pAttackNormal);
                target.OnMessage_Hit(attackParam);
            }

            // Always true at this point, since false returned earlier.
            return isAttackable;
        }

        /// <summary>
        /// Geometric hit test chosen by CollisionDetectType. The distance runs from AttackPosition
        /// to the target's DamagePosition, and the target's AvatarProperty height and width adjust
        /// it.
        /// </summary>
        private bool attackCharacterImpl_CollisionDetect(JAttackTempState attackParam, float attackRange)
        {
            JAvatarActionScriptController target = attackParam.Target;

            JAvatar targetControl = target.Avatar;

            bool result = false;

            Vector3 targetDamagePosition = target.DamagePosition;

            Vector3 distance = targetDamagePosition - AttackPosition;

            float fTargetHeight = target.ActionScript.AvatarProperty.Height;
            float fTargetFieldObjSize = target.ActionScript.AvatarProperty.Width;

            // A grabbed target that this controller itself holds is never hit by the area test;
            // the Catch path handles it instead.
            if (target.ActionGrab.SourceAvatarID != 0)
            {
                if (ActionGrab.TargetAvatarIDs.Exists(c => c == target.AvatarGuid))
                {
                    return false;
                }
            }


            bool bBigMonster = target.IsBigMonster;


            switch (attackParam.CollisionDetectType)
            {
                case eAttackCollisionDetectType.C9CAT_NORMAL:
                {
                    // attackRange 만큼 공격을 하고 거주지점까지 상대의 크기만큼 빼준다.
                    Vector3 checkPoint = targetDamagePosition - (distance.normalized * (target.Avatar.WorldBound.size.x * 0.5f));
                    // The attack-angle check uses ForwardDirection, so targets outside the cone
                    // miss even within range.
                    result = CollisionDetector.CollisionDetect(AttackPosition, checkPoint, ForwardDirection, attackRange, attackParam.FrameEventAttack.AttackValue.AttackAngle, UsingDebugDrawGizmo);
                }
                    break;

                case eAttackCollisionDetectType.C9CAT_BOMB:
                {
                    // The target point is lifted by half the target's height, aiming the sphere
                    // test at mid-body.
                    distance.y = distance.y + fTargetHeight * 0.5f;
                    float fCheckBound = attackRange + fTargetFieldObjSize;
                    // Compares squared lengths to avoid a square root. With range 3 and width 1
                    // the limit is 4, so a squared distance of 15 hits and 16 does not.
                    if (distance.sqrMagnitude < fCheckBound * fCheckBound)
                        result = true;

                    // Debug drawing only happens while the collision helper singleton exists;
                    // yellow marks a controller with authority and cyan one without.
                    if (JSingleton<JCollisionHelper>.Instance != null)
                    {
                        if(HasControlAuthority)
                            CollisionDetector.DrawCircleDebugLine(Avatar, result, fCheckBound, Color.yellow, Color.red, 0.7f);
                        else
                            CollisionDetector.DrawCircleDebugLine(Avatar, result, fCheckBound, Color.cyan, Color.red, 0.7f);
                        
                    }
                }
                    break;

                case eAttackCollisionDetectType.C9CAT_RIGIDBODY:
                {
                    // Overlap needs the target's avatar and its collision detector; otherwise the
                    // result stays false.
                    if (targetControl != null && targetControl.CollisionDetector != null)
                    {
                        result = targetControl.FieldPhysics.OverlapAvatar(Avatar, target.Avatar);
                    }
                }
                    break;

                case eAttackCollisionDetectType.C9CAT_BONE:
                {
                    // Same lifted-distance test as the bomb case, but with the plain magnitude and
                    // no debug drawing.
                    distance.y = distance.y + fTargetHeight * 0.5f;
                    if (distance.magnitude < attackRange + fTargetFieldObjSize)
                        result = true;
                }
                    break;

                default:
                {
                    // Unlisted types, including C9CAT_RANGE, always count as a collision.
                    result = true;
                }
                    break;
            }

            return result;
        }

        /// <summary>
        /// State gate. It rejects by body state and attack type, then maps the target's damage
        /// state to the reaction written into attackParam. States with no case here are rejected.
        /// </summary>
        private bool attackCharacterImpl_IsAttackable(JAttackTempState attackParam)
        {
            JAvatarActionScriptController target = attackParam.Target;
            JActionFrameEventAttackNormal frameEvent = attackParam.FrameEventAttack;
            eAvatarAttackType actionAttackType = attackParam.ActionAttackType;
            Vector3 targetDamagePosition = target.DamagePosition;
            float targetHeight = target.ActionScript.AvatarProperty.Height;
            eAvatarBodyState targetActionSituation = target.ActionSituation;

            // An avoiding target cannot be hit by anything.
            if (targetActionSituation == eAvatarBodyState.Avoid)
            {
                return false;
            }

            if (targetActionSituation == eAvatarBodyState.Crouch)
            {
                // Crouching only protects against C9CAT_RANGE attacks.
                if (attackParam.CollisionDetectType == eAttackCollisionDetectType.C9CAT_RANGE)
                {
                    return false;
                }
            }

            if (actionAttackType == eAvatarAttackType.TagetCatch)
            {
                // A catchable target is grabbed instead of hit, and false is returned. A
                // catch-disabled target falls through and is gated like a normal attack.
                if (!target.ActionScript.ActionOption.CatchDisable)
                {
                    GrabAvatar(frameEvent.CatchIndex, target, ActiveActionChart, 0);

                    // Target의 액션을 정지하지 않는다.
                    return false;
                }
            }


            eAvatarDamageState targetDamageState = target.AvatarStatus.DamageState;
            // A target whose active chart has attribute bit 262144 is treated as KNOCKDOWN for the
            // rest of the gate.
            if (target.ActiveActionChart.IsActionAttr(262144))
            {
                targetDamageState = eAvatarDamageState.KNOCKDOWN;
            }


            // 그랩 공격인데 상대가 그랩 상태가 아닌 경우
            if (actionAttackType == eAvatarAttackType.Catch && targetDamageState != eAvatarDamageState.CATCH)
            {
                return false;
            }

            // 상대가 다운 상태가 아닌데 다운상태 만을 제외하고 타격할수있는 공격이 들어오는경우
            if (actionAttackType == eAvatarAttackType.Down || actionAttackType == eAvatarAttackType.DownFly)
            {
                if (targetDamageState != eAvatarDamageState.DOWN)
                {
                    return false;
                }
            }

            // 상대가 넉다운 상태가 아닌데 공중 콤보 공격이 들어오는 경우
            if (actionAttackType == eAvatarAttackType.FlyInAttack)
            {
                if (targetDamageState != eAvatarDamageState.KNOCKDOWN)
                {
                    return false;
                }
            }

            // 상대가 다운 상태인데, 다운 / 넉다운 타입이 아닌 공격 & 다운 공격이 불가능 한 경우
            if (targetDamageState == eAvatarDamageState.DOWN)
            {
                // A downed target rejects other attacks unless the frame event allows DownAttack.
                // So KnockDown reaches the DOWN case below only with DownAttack set.
                if (actionAttackType != eAvatarAttackType.Down
                 && actionAttackType != eAvatarAttackType.DownFly
                 && frameEvent.AttackValue.DownAttack == false)
                {
                    return false;
                }
            }

            bool bIsAttackable = false;
            switch (targetDamageState)
            {
                // Standing and light damage states take the full reaction: the target updates its
                // action and processes the attack frame.
                case eAvatarDamageState.NONE:
                case eAvatarDamageState.NORMAL:
                case eAvatarDamageState.SKILL:
                case eAvatarDamageState.PULL:
                case eAvatarDamageState.DEFENCE_PUSH:
                case eAvatarDamageState.RIGID:
                {
                    attackParam.TargetActionAttackType = actionAttackType;
                    attackParam.NeedTargetActionUpdate = true;
                    attackParam.NeedEventFrameProcessAttack = true;
                    bIsAttackable = true;
                }
                    break;

                case eAvatarDamageState.CATCH:
                {
                    attackParam.TargetActionAttackType = actionAttackType;
                    attackParam.NeedEventFrameProcessAttack = true;

                    // A Catch attack on a caught target does not update the target's action, so
                    // the hold animation is kept; other attacks do update it.
                    if (actionAttackType != eAvatarAttackType.Catch)
                    {
                        attackParam.NeedTargetActionUpdate = true;
                    }

                    bIsAttackable = true;
                }
                    break;

                case eAvatarDamageState.DOWN:
                {
                    // DownFly and KnockDown keep their type on a downed target; any other type
                    // becomes Up, and the direction is always DownDamage.
                    if (actionAttackType == eAvatarAttackType.DownFly || actionAttackType == eAvatarAttackType.KnockDown)
                    {
                        attackParam.TargetActionAttackType = actionAttackType;
                    }
                    else
                    {
                        attackParam.TargetActionAttackType = eAvatarAttackType.Up;
                    }
                    // NeedTargetActionUpdate is not set here, so it keeps whatever value it had.
                    attackParam.TargetDamageDirection = eAvatarDamageDirection.DownDamage;
                    attackParam.NeedEventFrameProcessAttack = true;
                    bIsAttackable = true;
                }
                    break;

                case eAvatarDamageState.STANDUP:
                {
                    attackParam.TargetActionAttackType = actionAttackType;
                    attackParam.NeedTargetActionUpdate = true;
                    attackParam.NeedEventFrameProcessAttack = true;
                    bIsAttackable = true;
                }
                    break;
                case eAvatarDamageState.KNOCKDOWN:
                {
                    // The attacker's hit height is its avatar height times AttackHeightRate;
                    // CheckFlyInAttack compares it with the target's position and height before an
                    // airborne hit can land.
                    if (!CheckFlyInAttack(AttackPosition, ActionScript.AvatarProperty.Height * frameEvent.AttackHeightRate,
                                         targetDamagePosition, targetHeight))
                    {
                        return false;
                    }

                    // Only a directed attack turns into a FlyInAttack with FlyingDamage and an
                    // action update; with no direction the target only processes the attack frame.
                    if (attackParam.TargetDamageDirection != eAvatarDamageDirection.None)
                    {
                        attackParam.TargetActionAttackType = eAvatarAttackType.FlyInAttack;
                        attackParam.TargetDamageDirection = eAvatarDamageDirection.FlyingDamage;
                        attackParam.NeedTargetActionUpdate = true;
                    }

                    attackParam.NeedEventFrameProcessAttack = true;
                    bIsAttackable = true;
                }
                    break;

                // Dead targets are never hit.
                case eAvatarDamageState.DEAD:
                {
                    return false;
                }

                case eAvatarDamageState.ICED:
                case eAvatarDamageState.STUN:
                case eAvatarDamageState.WALLSTUN:
                case eAvatarDamageState.HOOK:
                    // These states accept the hit but set no reaction type or flags, so
                    // attackParam keeps its initial values.
                    bIsAttackable = true;
                    break;
            }

            return bIsAttackable;
        }

        /// <summary>
        /// 공격시 상대가 방어중이면 가드 차감 수치를 체크한다.
        /// </summary>
        private void attackCharacterImpl_CheckGuardDamage(JAttackTempState attackParam, bool bRangeAttack)
        {
            var target = attackParam.Target;
            var frameEvent = attackParam.FrameEventAttack;
            var targetActionSituation = attackParam.TargetActionSituation;

            // Cleared on every call, so a guard crash is reported only by this attack.
            attackParam.GuardCrashDamage = false;
            switch (targetActionSituation)
            {
                case eAvatarBodyState.Defence:
                case eAvatarBodyState.PerpectDefence:
                {
                    attackParam.DefenceSucceed = IsFrontSide(this, target);
                }
                    break;

                case eAvatarBodyState.ArrowDefence:
                case eAvatarBodyState.ArrowPerpectDefence:
                {
                    // Arrow-defence stances block only attacks flagged as range attacks; other
                    // attacks pass, because DefenceSucceed is left unchanged.
                    if (bRangeAttack)
                    {
                        attackParam.DefenceSucceed = IsFrontSide(this, target);
                    }
                }
                    break;
            }

            // 공격측에서만 처리를 한다.
            if (attackParam.DefenceSucceed && target.HasControlAuthority)
            {
                // Only the normal Defence and ArrowDefence stances can crash; the perfect stances
                // block without losing guard.
                if (targetActionSituation == eAvatarBodyState.Defence || targetActionSituation == eAvatarBodyState.ArrowDefence)
                {
                    // 가드가 파괴되는 데미지 여부를 체크한다.
                    if (frameEvent.AttackValue.DefenseCrashRate > 0)
                    {
                        // A rate of 100 or more crashes the guard without rolling; below that the
                        // guard crashes when the roll is under the rate, so 30 crashes on rolls
                        // under 30.
                        if (frameEvent.AttackValue.DefenseCrashRate >= 100 || JUtil.RandomRange(0, 100) < frameEvent.AttackValue.DefenseCrashRate)
                        {
                            attackParam.DefenceSucceed = false; // 가드 실패 처리
                            attackParam.GuardCrashDamage = true; // 가드가 파괴되는 데미지
                            return;
                        }
                    }


                    // 현재 캐릭터의 최대 방어수치에 대한 정보를 가져와서 GuardCrash를 곱한 만큼 차감시킨다.
                    int iMaxDD = NetData.DataInfo.DefaultStat.MaxDD;
                    // MaxDD is read from this attacker's data; a player attacker uses its level
                    // times 10 instead, so a level-20 player gives 200.
                    if (ControllerType == eAvatarControllerType.Player)
                        iMaxDD = NetData.Level * 10;

                    // The guard loses MaxDD times GuardCrash. With MaxDD 200 and GuardCrash 2, a
                    // guard of 300 drops to -100; that is then clamped to 0 and the guard crashes.
                    target.NetData.GuardValue = target.NetData.GuardValue - (iMaxDD * frameEvent.AttackValue.GuardCrash);
                    if (target.NetData.GuardValue <= 0)
                    {
                        target.NetData.GuardValue = 0; // 방어수치가 0 .. 
                        attackParam.DefenceSucceed = false; // 가드 실패 처리
                        attackParam.GuardCrashDamage = true; // 가드가 파괴되는 데미지
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the guard check. A target in super armor has its reaction reduced to Ice (if
        /// the attack is Ice) or None, with no direction and no action update. DefenceSucceed is
        /// left as it is.
        /// </summary>
        private void attackCharacterImpl_CheckSuperArmor(JAttackTempState attackParam)
        {
            if (attackParam.Target.IsSuperArmorSituation(attackParam.FrameEventAttack.AttackValue.BreakSemiSuperArmor, IsAIObjectType))
            {
                if (attackParam.ActionAttackType == eAvatarAttackType.Ice)
                {
                    attackParam.TargetActionAttackType = eAvatarAttackType.Ice;
                }
                else
                {
                    attackParam.TargetActionAttackType = eAvatarAttackType.None;
                }

                attackParam.TargetDamageDirection = eAvatarDamageDirection.None;
                attackParam.NeedTargetActionUpdate = false;
            }
        }

        /// <summary>
        /// Plays this attacker's blocked-attack effect and then the target's defence effect,
        /// passing both the same reaction data.
        /// </summary>
        private void attackCharacterImpl_Defence(JAvatarActionScriptController target, eAvatarAttackType TargetActionAttackType
                                               , eAvatarDamageDirection ActionDamageDirection, bool bNeedTargetActionUpdate, bool bNeedEventFrameProcessAttack, float fDelayFrame)
        {
            // 나의 공격 이펙트를 보여준다.
            Act_AttackDefenceEffect(target, TargetActionAttackType, ActionDamageDirection, bNeedTargetActionUpdate, bNeedEventFrameProcessAttack, fDelayFrame);

            // 타겟의 방어 이펙트를 보여준다.
            target.Act_DefenceEffect(this, TargetActionAttackType, ActionDamageDirection, bNeedTargetActionUpdate, bNeedEventFrameProcessAttack, fDelayFrame);
        }

        /// <summary>
        /// Resolves the skill behind a frame event, then forwards the targets. A failed skill check
        /// (unlearned skill or an exhausted channeling count) returns false and nothing is sent.
        /// Only the item ID, skill key and range flag are passed on.
        /// </summary>
        public bool NetSendAttackDamage(List<long> targetList, int iAttackHitType, JActionFrameEventAttackNormal pAttackNormal
            , long useItemID, JDataInfo_Item useItem, bool bRangeAttack = false, Vector3? pSummonPosition = null)
        {
            JDataInfo_Skill attackSkill = null;
            if (!applyAttackDamage_Skill(pAttackNormal, ref attackSkill))
            {
                return false;
            }

            int attackSkillKey = attackSkill != null ? attackSkill.Key : 0;
            return NetSendAttackDamage(targetList, useItemID, attackSkillKey, bRangeAttack);
        }

        public bool NetSendAttackDamage(List<long> targetList, long useItemID, int skillKey, bool bRangeAttack, Vector3? pSummonPosition = null)
        {
            // An empty target list sends nothing and returns false.
            if (targetList.Count <= 0)
                return false;

            JDataInfo_Skill attackSkill = JGameDataInfoManager.FindSkill(skillKey);
            // A key with no matching skill data is sent as 0.
            int iSkillKey = attackSkill != null ? attackSkill.Key : 0;

            var netDamage = new JNetData_Damage
            {
                Attacker = AvatarID,
                TargetAvatars = targetList,
                UseItemID = useItemID,
                UseSkillKey = iSkillKey,
                IsRangeAttack = bRangeAttack,
            };

            // Single mode applies the damage directly and reports true whatever the apply returns.
            if (JEngineBase.IsSingleMode)
            {
                OnNetRecv_ApplyAttackDamage(netDamage);
                return true;
            }

            // A controller without authority returns true without sending, so only the owning side
            // emits message 1006.
            if (HasControlAuthority == false)
            {
                return true;
            }

            NetSendDamage(netDamage);
            return true;
        }

        public void NetSendDamage(JNetData_Damage netDamage)
        {
            NetSendMessage(JNetMessage.Make(1006, netDamage));
        }

        /// <summary>
        /// Applies a damage message, whether it came in or was looped back in single mode. A
        /// nonzero item ID takes the item path; otherwise the skill path applies skill damage to
        /// each target.
        /// </summary>
        public bool OnNetRecv_ApplyAttackDamage(JNetData_Damage netDamage)
        {
            List<long> targetList = netDamage.TargetAvatars;
            long useItemID = netDamage.UseItemID;
            int skillKey = netDamage.UseSkillKey;
            bool bRangeAttack = netDamage.IsRangeAttack;

            if (targetList.Count <= 0)
            {
                return false;
            }

            // 물약 사용일 경우.
            if (useItemID != 0)
            {
                // The item data comes from GetUseItemData, not from the ID in the message.
                JDataInfo_Item itemData = GetUseItemData();

                var totalApply = applyAttackDamage_UseItem(targetList, useItemID, itemData);
                if (!totalApply)
                {
                    return false;
                }
            }
            else
            {
                eHandType pHandType = eHandType.Right;

                // 공격 Skill 정보를 구함.
                JDataInfo_Skill atttackSkill = JGameDataInfoManager.FindSkill(skillKey);
                // Targets missing from the field are logged and skipped inside the per-target
                // call; the batch itself still counts as applied.
                var totalApply = applyAttackDamageImpl(atttackSkill, targetList, pHandType, bRangeAttack);
                if (!totalApply)
                {
                    return false;
                }

                int skillId = (atttackSkill != null) ? atttackSkill.Key : 0;

                UnityEngine.Debug.Log("[TODO] Network Send Attack Damage");

                // On the server, the applied damage message is sent on again with NetSendDamage.
                if (JEngineBase.IsNetServer)
                {
                    NetSendDamage(netDamage);
                }
            }

            return true;
        }

        /// <summary>
        /// Item damage. Without authority or item data it returns false. Single mode applies the
        /// item's effects and damage locally; otherwise targets are batched into a use-item message
        /// for the network event.
        /// </summary>
        private bool applyAttackDamage_UseItem(List<long> targetList, long useItemID, JDataInfo_Item pUseItemData, Vector3? pSummonPosition = null)
        {
            const int MAX_SKILL_MULTI_DAMAGE_NUM = 12;

            if (HasControlAuthority == false || pUseItemData == null)
            {
                return false;
            }

            // 혼자 플레이할때
            if (JEngineBase.IsSingleMode)
            {
                for (int i = 0; i < targetList.Count; i++)
                {
                    JAvatarActionScriptController targetCharacter = CurrentField.FindAvatarActionScriptController(targetList[i]);
                    if (targetCharacter != null)
                    {
                        // The item's abnormal state is applied at the summon position, or at the
                        // target's position if there is none; WrapErrors handles errors from the
                        // async call.
                        AwaitExtensions.WrapErrors(
                            targetCharacter.AvatarStatus.AddItemAbnoraml(pUseItemData, AvatarGuid, pSummonPosition ?? targetCharacter.Position));
                    }
                    else
                    {
                        continue;
                    }

                    // 아이템에 설정된 데미지를 얻어온다.
                    int itemDDValue = Random.Range(pUseItemData.MinDD, pUseItemData.MaxDD);
                    if (itemDDValue > 0)
                    {
                        // Damage is scaled by x / (x + defence), as in the attack formula; a roll
                        // of 50 against defence 50 gives 25.
                        itemDDValue = (itemDDValue * itemDDValue / (itemDDValue + targetCharacter.NetData.BaseStat.DDV)); // 대상의 방어력에 따른 방어 감소.
                    }

                    int itemMDValue = Random.Range(pUseItemData.MinMD, pUseItemData.MaxMD);
                    if (itemMDValue > 0)
                    {
                        // Same reduction against magic defence with integer division: 30 against
                        // MDV 10 gives 900 / 40 = 22.
                        itemMDValue = (itemMDValue * itemMDValue / (itemMDValue + targetCharacter.NetData.BaseStat.MDV)); // 대상의 방어력에 따른 방어 감소.
                    }

                    int iDamageValue = itemDDValue + itemMDValue;
                    // A total of zero or less skips HP changes, fury points included.
                    if(iDamageValue > 0)
                        applyAttackDamage_Damage(targetCharacter, iDamageValue, false);
                }
            }
            else
            {
                JMESSAGE_NETWORK_SEND_SERVER_USE_ITEM m_sendAttackMessage
                    = new JMESSAGE_NETWORK_SEND_SERVER_USE_ITEM(eC9_NETWORK_SEND_SERVER_ATTACK_TYPE.NST_USE_ITEM, useItemID, pUseItemData.Key, pSummonPosition ?? Position, AvatarLocomotion.TargetLocalRotationY, false);
                for (int i = 0; i < targetList.Count; i++)
                {
                    m_sendAttackMessage.AddTarget(targetList[i]);
                    // A batch is sent when it reaches twelve targets; the reset then clears it and
                    // the loop stops.
                    if (m_sendAttackMessage.m_iCount >= MAX_SKILL_MULTI_DAMAGE_NUM)
                    {
                        JEventHandler.ExecuteNetworkEvent(JGameEvents.OnMessageType_NetWorkSendServerUseItem, m_sendAttackMessage);
                        m_sendAttackMessage.ResetSize();
                        break;
                    }
                }

                // 보낼 데이터가 남아 있어서 한번 더 보냄
                if (m_sendAttackMessage.m_iCount > 0)
                {
                    JEventHandler.ExecuteNetworkEvent(JGameEvents.OnMessageType_NetWorkSendServerUseItem, m_sendAttackMessage);
                }
            }

            return true;
        }

        /// <summary>
        /// Picks the skill for a frame event. It returns false only for an unlearned skill or a
        /// channeling attack past its limit. pAttackSkill stays null when no skill applies.
        /// </summary>
        private bool applyAttackDamage_Skill(JActionFrameEventAttackNormal pAttackNormal, ref JDataInfo_Skill pAttackSkill)
        {
            int attackSkillType = pAttackNormal.SkillType;

            int iMonsterSkillNum = 0;
            if (NetData.DataInfo.SkillKeys != null)
            {
                iMonsterSkillNum = NetData.DataInfo.SkillKeys.Length;
            }

            // UseMonsterSkillKeyIndex counts from 1: index 2 with three keys uses SkillKeys[1].
            // Zero, or an index past the array length, keeps the frame event's own SkillType.
            if (0 < pAttackNormal.UseMonsterSkillKeyIndex && iMonsterSkillNum >= pAttackNormal.UseMonsterSkillKeyIndex)
            {
                attackSkillType = NetData.DataInfo.SkillKeys[pAttackNormal.UseMonsterSkillKeyIndex - 1];
            }

            // A skill type of zero or less means a plain attack, with no skill lookup.
            if (0 < attackSkillType)
            {
                pAttackSkill = GetSkillInfo(attackSkillType);

                if (pAttackSkill == null)
                {
                    JLogger.WriteWarning("습득하지 않은 스킬[{0}]을 사용하였습니다({1}).", attackSkillType, NetData.DataInfo.Name);
                    return false;
                }
            }

            if (pAttackNormal.FrameEventType == eActionScriptFrameEventType.AttackChanneling && pAttackSkill != null && pAttackSkill.SkillType.IsActionSkill)
            {
                JActionFrameEventAttackChanneling channelingAttack = (JActionFrameEventAttackChanneling)pAttackNormal;
                // The round counter allows hits while it is at most MaxSkillIndex: with
                // MaxSkillIndex 3, a counter of 3 passes and becomes 4, and the next hit is
                // refused.
                if (channelingAttack.MaxSkillIndex < SkillController._currentRoundSkillIndex)
                {
                    return false;
                }

                SkillController._currentRoundSkillIndex++;
            }

            return true;
        }

        /// <summary>
        /// Applies skill damage to every listed target. Each target is handled on its own, and the
        /// method returns true whatever the per-target results are.
        /// </summary>
        private bool applyAttackDamageImpl(JDataInfo_Skill attackSkill, List<long> targetList, eHandType handType, bool bRangeAttack)
        {
            foreach (long key in targetList)
            {
                applyAttackDamage_AbnormalState(key, attackSkill, handType, bRangeAttack);
            }

            return true;
        }

        private bool applyAttackDamage_AbnormalState(long targetId, JDataInfo_Skill pAttackSkill, eHandType iHandType, bool bRangeAttack
            , Vector3? pSummonPosition = null)
        {
            // A target that is not on the current field is logged and skipped with false.
            JAvatarActionScriptController target = CurrentField.FindAvatarActionScriptController(targetId);
            if (target == null)
            {
                JLogger.WriteError("[ApplyAttackDamage]  Target (ID : {0}) 을 찾을 수 없습니다.", targetId);
                return false;
            }

            bool bCriticalDamage = false;

            var netAttacker = NetData;
            var netTarget = target.NetData;


            // Only player types pass their sub-shoot equipment slot to the damage formula.
            var netAttackerItem = IsPlayerObjectType ? NetItemInventory.GetEquipItem(eEquipItemSlot.PS_CE_SUBSHOOT) : null;

            // The formula may set bCriticalDamage, which is passed on to the damage application
            // below.
            int damageValue = JGameStatFormula.ComputeAttackDamage(
                C9AttackParam.Make(netAttacker, netTarget, IsPlayerObjectType, pAttackSkill, netAttackerItem, iHandType, bRangeAttack),
                ref bCriticalDamage);

            // Damage events and the attack/damage abnormal triggers for both sides fire only for
            // positive damage.
            if (0 < damageValue)
            {
                WriteLog_AttackDamage(this, target, pAttackSkill, bRangeAttack, damageValue);

                applyAttackDamage_Damage(target, damageValue, bCriticalDamage);

                AvatarStatus.AddCachedAbnormalState(eAbnormalStateType.ABN_ATTACK_SELF);
                AvatarStatus.AddCachedAbnormalState(eAbnormalStateType.ABN_ATTACK_TARGET, target.Avatar);
                target.AvatarStatus.AddCachedAbnormalState(eAbnormalStateType.ABN_DAMAGE_SELF);
                target.AvatarStatus.AddCachedAbnormalState(eAbnormalStateType.ABN_DAMAGE_TARGET, Avatar);
            }

            // 스킬 능력치 계산.
            if (pAttackSkill != null)
            {
                AwaitExtensions.WrapErrors(target.AvatarStatus.AddSkillAbnormal(pAttackSkill, AvatarGuid, damageValue));
            }

            return true;
        }

        /// <summary>
        /// Lowers HP after the mana shield and handles death once, when HP reaches zero. Fury
        /// points are added afterward, even when HP was already zero.
        /// </summary>
        private void applyAttackDamage_Damage(JAvatarActionScriptController target, int damageValue, bool critical, bool bMessage = false)
        {
            if (null == target)
            {
                return;
            }

            JNetData_Avatar targetNetData = target.NetData;
            // A target already at zero HP takes no damage and cannot die again.
            if (0 < targetNetData.HP)
            {
                if (0 < damageValue)
                {
                    int tempValue = damageValue;
                    int manaShieldCost = 0;

                    // The mana shield may reduce tempValue and report its cost; the event below
                    // gets both the original and the reduced amount.
                    applyAttackDamage_ManaShield(target, targetNetData, ref tempValue, ref manaShieldCost);

                    // 체력 감소.
                    targetNetData.HP -= tempValue;
                    // HP is clamped at zero so overkill damage never leaves a negative value.
                    if (targetNetData.HP < 0)
                        targetNetData.HP = 0;

                    applyAttackDamage_ExecuteEvent(target, critical, damageValue, tempValue, manaShieldCost, bMessage);

                    // The field UI refreshes only when the damaged avatar is the one with control
                    // authority.
                    if (target.HasControlAuthority)
                    {
                        JEventHandler.ExecuteEvent(JGameEvents.OnUpdateFieldUI);
                    }
                }

                // Death follows this order: experience, dead flag, quest event (attacker with
                // authority only), item drop, then the dead event.
                if (0 >= targetNetData.HP)
                {
                    applyAttackDamage_TargetDeadExp(targetNetData);

                    target.SetDead(true);
                    if (HasControlAuthority)
                    {
                        JQuestSystem.Instance.OnEvent(eQuestEvent.KillNpc, Avatar, target.Avatar);
                    }
                    
                    applyAttackDamage_TargetDeadItemDrop(target);
                    
                    JEventHandler.ExecuteEvent(JGameEvents.OnAvatar_Dead, target.Avatar);
                }
                
            }

            // A player target always gains HIT fury on its status.
            if (target.IsPlayerObjectType)
            {
                target.AvatarStatus.AddFuryValue((int)eAvatarFuryEmotionPoint.HIT);
            }
            else
            {
                // A non-player target hit by another player gets KILL_MONSTER fury on its status,
                // plus ASSIST if it is now dead.
                if (this != target && IsPlayerObjectType)
                {
                    int iFuryValue = (int)eAvatarFuryEmotionPoint.KILL_MONSTER;
                    if (target.AvatarStatus.IsDead)
                    {
                        iFuryValue += (int)eAvatarFuryEmotionPoint.ASSIST;
                    }

                    target.AvatarStatus.AddFuryValue(iFuryValue);
                }
            }
        }

    }
}
