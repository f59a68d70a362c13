/*
 * Runs an avatar's AI each frame by driving data-defined AI action charts on top of the base
 * action-script controller. UpdateAction does per-frame bookkeeping first. When this side has
 * control authority, UpdateAIState then scans the active chart's execute entries, checking each
 * entry's conditions and applying its effect: switching chart, toggling the condition timer,
 * writing script variables, editing skill cooldowns or emitting speech. After that come
 * locomotion, animation, rendering, any chart switch the animator requested, and the per-type run
 * handler. Every chart switch goes through ChangeAIActionChart, which runs a per-type start
 * handler, resets per-chart state, swaps the linked action chart and can broadcast the change.
 * checkAIActionChartEnd decides when a chart has finished and chains to a queued chart or to the
 * chart's configured end chart, while target, threat and process-control IDs are shared through
 * ActionTarget and ProcessControlID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Drawing;
using UnityEngine;

namespace Zensator.Game
{
    public  partial class JAvatarActionScriptAIController : JAvatarActionScriptController
    {
        /// <summary>
        /// Scratch state for one AI condition, kept in NAIActionState.ConditionStates under the
        /// condition's UniqueId. Checked makes checkAIConditionMain report false for that condition
        /// until the next chart switch clears the dictionary. Timer holds the ConditionDeltaTime
        /// snapshot taken by run-timer conditions.
        /// </summary>
        [Serializable]
        public class NAIActionConditionState
        {
            public bool Checked = false;
            public float Timer = 0.0f;

            public void Reset()
            {
                Checked = false;
                Timer = 0.0f;
            }
        }

        //AI 수행 상태
        [Serializable]
        public class NAIActionState
        {
            /// <summary>
            /// One flag per execute entry of the active chart, at the same index as
            /// ActiveAIActionChart.Executes. runAIActionExecute sets the flag before dispatching. A
            /// set flag stops non-RunAIAction executes from running again, and the flag survives a
            /// chart switch unless that execute is marked RefreshSetAction.
            /// </summary>
            public List<bool> AIActionExecuted = new ();
            public JAIActionChart ActiveAIActionChart = null;
            /// <summary>
            /// Hash of the AI chart to start when the current one ends; 0 means none is queued.
            /// While it is nonzero, checkAllAIActionExecuteCondition rejects every execute, so
            /// queuing a chart freezes execute evaluation until checkAIActionChartEnd consumes it.
            /// </summary>
            public int NextAIActionChartHashOnEndAction = 0;
            //AI 조건, 수행 상태
            public Dictionary<int, NAIActionConditionState> ConditionStates = new ();

            /// <summary>
            /// Seconds accumulated only while RunTimer is set (see updateTimer). It is zeroed on
            /// every chart start and by a RunTimer execute with Reset, and CheckRunTimer conditions
            /// compare against it.
            /// </summary>
            public float ConditionDeltaTime = 0.0f;
                                
            /// <summary>
            /// One-shot bypass of the RunAIAction feasibility check, set by matching Damage or
            /// Attack state conditions. checkAllAIActionExecuteCondition clears it the next time an
            /// execute reaches that check, either by skipping the check or because the execute was
            /// not RunAIAction.
            /// </summary>
            public bool IgnoreExecuteCheckResult = false;
            //AIActionChart에 보낸 프레임 수     
            public static int s_AIFrameExecuteCount = 0;
            
            /// <summary>
            /// Whether ConditionDeltaTime advances. It is copied from the chart's StartTimer on
            /// chart start and overwritten by RunTimer executes.
            /// </summary>
            public bool RunTimer;


            /// <summary>
            /// Time.time at which the current AI chart started. updateAction_Locomotion also
            /// re-stamps it once more than 10 seconds have passed while gravity is on.
            /// </summary>
            public float AIActionStartTime = 0.0f;
            public float AIPosUpdateTime = 0.0f;
            /// <summary>
            /// Counts down by the frame delta in updateAction_PreUpdate with no floor.
            /// </summary>
            public float CheckResourceTime = 0.0f;
            /// <summary>
            /// True from a successful chart switch until the first UpdateAIState pass that finishes
            /// without firing an execute. CheckFrame conditions of type FirstFrame read it.
            /// </summary>
            public bool IsAIActionChartFirstFrame = false;
            /// <summary>
            /// Blend time handed to ChangeAIActionChart together with the queued
            /// NextAIActionChartHashOnEndAction.
            /// </summary>
            public int NextMotionBlendTime = 0;

            /// <summary>
            /// Called on every chart switch. It matches the flag list length to the new chart's
            /// execute count so indexing by execute position stays in range. Only executes flagged
            /// RefreshSetAction get their flag cleared; the others keep whatever value sat at that
            /// index for the previous chart. Dropping all condition states re-arms once-only and
            /// frame conditions.
            /// </summary>
            public void ResetAIActionExecuteList()
            {
                int size = ActiveAIActionChart.Executes.Count;
                AIActionExecuted.Resize(size, false);

                for (int i = 0; i < size; i++)
                {
                    if (ActiveAIActionChart.Executes[i].RefreshSetAction)
                        AIActionExecuted[i] = false;
                }
                ConditionStates.Clear();
            }

            /// <summary>
            /// Lazily creates the state on first request, so callers always get a non-null entry
            /// that persists until ResetAIActionExecuteList.
            /// </summary>
            public NAIActionConditionState GetConditionState(JAIActionCondition condition)
            {
                NAIActionConditionState state;
                if (false == ConditionStates.TryGetValue(condition.UniqueId, out state))
                {
                    state = new NAIActionConditionState();
                    ConditionStates.Add(condition.UniqueId, state);
                }
                return state;
            }

            public void SetConditionChecked(JAIActionCondition condition)
            {
                NAIActionConditionState state = GetConditionState(condition);
                state.Checked = true;
            }

            /// <summary>
            /// Read-only counterpart of GetConditionState: it never creates an entry, and an unseen
            /// condition reads as not checked.
            /// </summary>
            public bool IsConditionChecked(JAIActionCondition condition)
            {
                NAIActionConditionState state;
                if (ConditionStates.TryGetValue(condition.UniqueId, out state))
                    return state.Checked;
                return false;
            }

        }

        /// <summary>
        /// A command queued by SetParentOrder or SetParentOrderByParam. UpdateAIState applies only
        /// the most recently queued order and discards the rest.
        /// </summary>
        [Serializable]
        public class NParentOrder
        {
            public JAIActionChart AIActionChart;
            public Vector3 TargetPosition;
            public long TargetCharacterID;
            public float TargetRotation;
            public int BlendTime;
            public bool WaitEndAction;
        }

        //AI 목표
        [Serializable]
        public class NAIActionTarget
        {
            /// <summary>
            /// Target to adopt at the next chart switch: ChangeAIActionChart copies it into
            /// SearchTargetID and then zeroes it. It is set by SetNextAIActionChartOnEndAction.
            /// </summary>
            public long NextTargetID = 0;
            /// <summary>
            /// Candidate target found by conditions such as SearchAttackTarget or CheckOtherStates.
            /// startAIActionChartMain turns it into the real target through ChangeTargetID and
            /// zeroes it; a failing AND condition also zeroes it.
            /// </summary>
            public long SearchTargetID = 0;
            public Vector3 TargetPosition;
            /// <summary>
            /// Guids of targets a Target move failed to find a path to, each added once through
            /// AddUnique.
            /// </summary>
            public List<long> SkipTargetControlID = new ();
            /// <summary>
            /// Seconds since the last chart start, advanced in updateTimer.
            /// </summary>
            public float CheckRunTargetTime = 0.0f;
            /// <summary>
            /// Seconds since the last target change. ChangeTargetID zeroes it, and AddThreat only
            /// switches to a higher-threat target once it exceeds 3.
            /// </summary>
            public float ChangeTargetTime = 0.0f;
        }

        [Serializable]
        public class NAILocomotion
        {
            /// <summary>
            /// Consecutive path-finding failures of Move charts. Success or findNewTargetAvatar
            /// resets it, and 5 failures on a Target move trigger a new target search.
            /// </summary>
            public int m_iNoFindPath = 0;

            /// <summary>
            /// Gate for CheckTargetRange conditions with ClosestPosMode: those conditions fail
            /// while this is false.
            /// </summary>
            public bool m_bClosestPosMode = false;

            public float m_fFallTime = 0.0f;
            public Vector3 m_vecClosetPos;

            /// <summary>
            /// Set in updateAnimationEnd when a MoveJump chart's take-off action ends and the jump
            /// begins.
            /// </summary>
            public bool m_bMoveJump = false;
            /// <summary>
            /// Jump speed computed in the MoveJump start handler as distance * 1400 / FallVelocity.
            /// </summary>
            public float m_fMoveJumpSpeed;

            /// <summary>
            /// Completion flag for FlyTurning and FlyTarget charts; checkAIActionChartEnd consumes
            /// it and ends the chart.
            /// </summary>
            public bool m_bCompleteTurn = false;


            /// <summary>
            /// Position at the last AI broadcast. updateAction_NetworkTransform moves it to the
            /// current position once the avatar has drifted more than 1 unit from it.
            /// </summary>
            public Vector3 m_prevNetworkPosition = new Vector3(0.0f, 0.0f, 0.0f);
            public float m_fWallRideProcTime = 0.0f;
            public int m_iIndexWallRidePosition = 0;

            public Vector3 m_vecWallRidePreDirectionToTarget = new(1.0f, 0.0f, 0.0f);
            public Vector3 m_vecWallRidePreMoveDirection = new(1.0f, 0.0f, 0.0f);
            public Vector3 m_vecWallRideCurrentTerrainNormal = new Vector3(0.0f, 1.0f, 0.0f);
            public Vector3 m_vecWallRidePreTerrainNormal = new Vector3(0.0f, 1.0f, 0.0f);

            public int m_iIndexWallRidePath = -1;

        }

        /// <summary>
        /// Skill cooldown table kept as two parallel containers: _activeSkillParams maps a skill
        /// key to its slot in _activeSkillRemainTimeList. Stored slots must stay a dense 0..Count-1
        /// range, so deletes re-number later slots and DELETE_ALL clears both containers together.
        /// </summary>
        [Serializable]
        public class NAISkillState
        {
            public class SkillValue
            {
                public int Key;
                public float RemainTime;
            }
            //Os에서 실행할 수 있는 스킬 검색용
            public Dictionary<int , int >_activeSkillParams = new();
            /// <summary>
            /// Remaining cooldown in seconds per slot. updateTimer lowers it toward 0, and 0 means
            /// CheckSkill conditions report the skill as ready.
            /// </summary>
            public List<float> _activeSkillRemainTimeList = new();

        }

        /// <summary>
        /// Accumulated threat toward one avatar guid, summed by AddThreat and overwritten by
        /// SetThreat.
        /// </summary>
        [Serializable]
        public class NThreat
        {
            public long Guid;
            public int Threat;
        }

        /// <summary>
        /// AI charts of this avatar's action script, keyed by the ComputeHashCode of the chart
        /// name, plus the WAIT chart used as the fallback base chart.
        /// </summary>
        [Serializable]
        public class NAIActionManager
        {
            public JAIActionChart BaseAIActionChart;
            public Dictionary<int, JAIActionChart> AIActionCharts = new();
            /// <summary>
            /// Seconds since the last execute scan. Scans wait until it exceeds 0.1 unless the
            /// chart checks every frame, and failed path finds subtract from it to push the next
            /// scan back.
            /// </summary>
            public float AIActionUpdateTime = 0.0f;
        }

        /// <summary>
        /// Smoothed forward-motion vector for root-motion movement, damped toward the next
        /// movement's length in updateMovePosition.
        /// </summary>
        private  Vector3 _moveDirection;
        /// <summary>
        /// Velocity state owned by Vector3.SmoothDamp for _moveDirection; it must persist between
        /// frames for the damping to work.
        /// </summary>
        private  Vector3 _moveDirectionVelocity ;

        /// <summary>
        /// Per-chart execution state, reset in part on every chart switch.
        /// </summary>
        public  NAIActionState AIActionState = new NAIActionState();
        /// <summary>
        /// Orders queued between updates; only the last one survives the next UpdateAIState.
        /// </summary>
        public  List<NParentOrder> ParentOrders = new();

        public  NAIActionTarget AIActionTarget = new();

        public  NAILocomotion AILocomotion = new NAILocomotion();

        public  NAISkillState AISkillState = new();

        /// <summary>
        /// Threat entries in insertion order. AddThreat never removes entries, it only skips dead,
        /// missing or non-enemy ones while scanning.
        /// </summary>
        public  List<NThreat> TargetThreats = new ();

        public  NAIActionManager AIActionManager = new();

        /// <summary>
        /// Random spread in degrees around each evasion direction; BACK, for example, picks a
        /// rotation between 168 and 192 degrees.
        /// </summary>
        private const float OFFSET_ANGLE = 12;

        /// <summary>
        /// Time.time of the last owner-distance check in an Owner move; the check repeats at most
        /// every 2 seconds.
        /// </summary>
        private  float _followOwnerTimer = 0.0f;
        private const float c_pathFindRepeatDuration = 0.5f;
    }

    //이하는 AI관련
    public partial class JAvatarActionScriptAIController
    {
        public  eActionScript_AI_OBJECT_TYPE GetAIObjectType()
        {
            return eActionScript_AI_OBJECT_TYPE.AI_OBJECT_TYPE_NOMAL;
        }

        /// <summary>
        /// Shortcut to the chart stored in AIActionState; null until the first successful
        /// ChangeAIActionChart.
        /// </summary>
        public  JAIActionChart ActiveAIActionChart => AIActionState.ActiveAIActionChart;
        
        //AI 상태 초기화/////////////////////////////////////////////////////
        public override void OnActionScriptInit()
        {   

            // The base initialisation must run first because the steps below read NetData,
            // AvatarStatus and the loaded chart dictionary.
            base.OnActionScriptInit();
      
            // Resets the guard value from the default stat, passing that same value for both
            // arguments.
            AvatarStatus.SetGuardValue(NetData.DataInfo.DefaultStat.GuardValue, NetData.DataInfo.DefaultStat.GuardValue);

            // A team ID of 0 is replaced by the fixed team 2000, so team comparisons never see 0
            // for this avatar.
            if (0 == NetData.TeamID)
                NetData.TeamID = 2000;

            // The start chart is the one named by StartActionName. Otherwise FindBaseAIActionChart
            // supplies the "Start_Action" chart or, failing that, the WAIT base chart.
            JAIActionChart aiActionChart = FindAIActionChart(NetData.StartActionName);
            if (aiActionChart == null)
                aiActionChart = FindBaseAIActionChart();

            // The linked action chart is switched first. ChangeAIActionChart then finds it already
            // active and does not switch it again, and passing false keeps this initial state off
            // the network.
            ChangeActionChart(aiActionChart.RunActionChartCode, true);
            ChangeAIActionChart(aiActionChart, 0, false);

            // Avatars that generate an obstacle but still have an AI agent start unlocked, as
            // moving agents.
            if (true == ActionScript.AvatarProperty.GenerateObstacle && false == ActionScript.AvatarProperty.NoAiAgent)
                ToggleObstacle(false);
        }

        /// <summary>
        /// An avatar that generates an obstacle (GenerateObstacle) is either a fixed obstacle that
        /// other agents steer around (true) or a moving agent itself (false).
        /// </summary>
        protected void ToggleObstacle(bool isObstacle)
        {
            // A locked RVO controller stays fixed and other agents steer around it; without a
            // PathFinder nothing changes.
            if (null != PathFinder)
                PathFinder.RVOController.locked = isObstacle;
        }

        //타겟 바꾸기 (여기만 치면 프로세스 컨트롤 변환.) 
        public  void ChangeTargetID(long targetID, long processID, bool bSend = true)
        {            
            // An avatar excluded from targeting cannot become the target: the request is replaced
            // by the current target ID, turning it into a no-op for the target part.
            var excludeMe = CurrentField.FindAvatarActionScriptController(targetID);

            if (null != excludeMe)
            {
                if (excludeMe.ActionScript.ActionOption.ExcludeTargeting) targetID = ActionTarget._targetAvatarID;
            }
       

            // bSend true is the locally originated path: it derives the new IDs and broadcasts
            // only real changes. bSend false applies the given IDs as they are, with a log line
            // and no broadcast or authority check.
            if (bSend == true)
            {
                long newProcessID = ProcessControlID;
                long newTargetID = ActionTarget._targetAvatarID;

                // Only the side with control authority may originate a change; without it nothing
                // is touched.
                if (HasControlAuthority == false)
                    return;

                // A process ID of 0 releases process control outright.
                if (processID == 0)
                {
                    newProcessID = 0;
                }
                else if (ProcessControlID != processID)
                {
                    //무조건 Process Control은 From_Owner로 돌려버린다
                    JAvatarActionScriptController pProcessedActionScriptController = null;
                    // When this avatar has a parent, the parent's controller decides. The
                    // requested process owner is considered only if that parent is not found or is
                    // controlled locally.
                    if (Avatar.m_ParentID != 0)
                    {
                        pProcessedActionScriptController = CurrentField.FindAvatarActionScriptController(Avatar.m_ParentID);
                    }

                    if (null == pProcessedActionScriptController || pProcessedActionScriptController.HasControlAuthority == true)
                    {
                        JAvatarActionScriptController pControllerProcessing = CurrentField.FindAvatarActionScriptController(processID);
                        if (pControllerProcessing != null)
                        {
                            // If the requested process avatar has a parent other than the current
                            // process controller, that parent is taken as the candidate instead,
                            // one level up the chain.
                            if (pControllerProcessing.Avatar.GetParentID() != 0 && pControllerProcessing.Avatar.GetParentID() != ProcessControlID)
                                pControllerProcessing = CurrentField.FindAvatarActionScriptController(pControllerProcessing.Avatar.GetParentID());

                            // The candidate becomes the process owner only if it is controlled
                            // locally; otherwise newProcessID keeps the current ProcessControlID.
                            if (pControllerProcessing != null && pControllerProcessing.HasControlAuthority == true)
                                newProcessID = pControllerProcessing.AvatarGuid;
                        }
                    }
                }

                if (ActionTarget._targetAvatarID != targetID)
                {
                    newTargetID = targetID;
                }

                // The event goes out only if the target or the process owner actually changed.
                // Zeroing ChangeTargetTime restarts the 3-second lock AddThreat respects.
                if (ProcessControlID != newProcessID ||
                    ActionTarget._targetAvatarID != newTargetID)
                {
                    JEventHandler.ExecuteNetworkEvent<long, long, long>(
                        JGameEvents.OnProcessEngineParam3Type_SetProcessTargetID, Guid, newTargetID, newProcessID);

                    ActionTarget._targetAvatarID = newTargetID;
                    ProcessControlID = newProcessID;
                    AIActionTarget.ChangeTargetTime = 0.0f;

                    // Re-resolves the cached controller so later code sees the new target
                    // immediately; an ID of 0 or a missing avatar leaves it null.
                    ActionTarget._targetAvatarController = CurrentField.FindAvatarActionScriptController(ActionTarget._targetAvatarID);                
                }

            }
            else
            {
                JLogger.WriteFormat("ChangeProcess({0}) . ChangeTarget [{1}. {2}] processID[{3} . {4}] bSend[{5}] \n"
                    , Guid, ActionTarget._targetAvatarID, targetID, ProcessControlID, processID, bSend == true ? "True" : "False");

                // Received changes are applied as they are, including zero IDs, so remote state
                // mirrors the sender.
                ActionTarget._targetAvatarID = targetID;
                ProcessControlID = processID;
                AIActionTarget.ChangeTargetTime = 0.0f;

                ActionTarget._targetAvatarController = CurrentField.FindAvatarActionScriptController(ActionTarget._targetAvatarID);              
            }
        }

        /// <summary>
        /// Takes the first attackable enemy in field order that is neither this avatar nor the
        /// current target. The target moves to it, and process control moves with it when that
        /// enemy is controlled locally. If no such enemy exists, nothing changes except the failure
        /// counter.
        /// </summary>
        private void findNewTargetAvatar()
        {
            // Resetting the failure counter first means another five consecutive failures are
            // needed before the next search.
            AILocomotion.m_iNoFindPath = 0;
            foreach (var target in CurrentField.AvatarActionScriptControls)
            {
                if (target == this) continue;

                if (target == TargetAvatarController) continue;

                if (IsAttackable(target, eActionTargetType.Enemy) == false)
                {
                    continue;
                }
                
                {
                    long processID = ProcessControlID;
                    if (target.HasControlAuthority)
                    {
                        processID = target.AvatarGuid;
                    }

                    JLogger.WriteFormat("ChangeProcess({0}). Start_C9AIActionChart_RunTarget", Guid);
                    ChangeTargetID(target.AvatarGuid, processID, true);

                    return;
                }
            }
        }

        //타겟과의 각도 계산
        public  float GetTargetAngle(Vector3 vecPosition, Vector3 vecTargetPosition)
        {
            // Returns the world yaw in degrees, 0 to 360, of the direction from vecPosition to
            // vecTargetPosition; a target straight along +Z gives 0.
            Quaternion cq = Quaternion.LookRotation(vecTargetPosition - vecPosition);
            return cq.eulerAngles.y;
        }
        
        //타겟과 특정거리만큼만 떨어지도록 조정해라
        public  Vector3 GetTargetPositionCalcLens(Vector3 vecSource, Vector3 vecTarget, float fLens, float fTargetFormationAngle)
        {
            // The direction from target toward source is flattened to XZ and normalised before
            // being combined with the Y rotation. With a rotation of 0, a source at (10,5,0), a
            // target at the origin and fLens 3 give (3,0,0).
            Vector3 vecDirectionFromTarget = vecSource - vecTarget;
            vecDirectionFromTarget.y = 0.0f;
            vecDirectionFromTarget.Normalize();

            Matrix4x4 tRotationMatrix = default;
            Matrix4x4Extensions.YRotation(ref tRotationMatrix, fTargetFormationAngle);
            Matrix4x4 tTranslateMatrix = default;
            Matrix4x4Extensions.Translation(ref tTranslateMatrix, vecDirectionFromTarget);

            // The product's location component is normalised again and scaled by fLens, so the
            // result lies at distance fLens from vecTarget in the XZ plane.
            Matrix4x4 tResultMatrix = tTranslateMatrix * tRotationMatrix;
            Vector3 tVector = Matrix4x4Extensions.GetLoc(ref tResultMatrix);
            tVector.Normalize();
            vecTarget = vecTarget + (tVector * fLens);
            return vecTarget;
        }

        //메인./////////////////////////////////////////////////////////////
        public override void UpdateAction(float deltaTime)
        {
            // Delta time becomes 0 unless this side has authority and AI is enabled in user
            // settings, so every timer, cooldown and movement step fed from it freezes. It is
            // stored in _deltaTime for helpers that read it directly.
            _deltaTime = HasControlAuthority && JUserSetting.m_bActiveAI ? deltaTime : 0f;
            deltaTime = _deltaTime;

            // Runs even without authority, so target and process-controller lookups stay current
            // on remote copies.
            updateAction_PreUpdate();

            AvatarAnimator.ResetFrame();

            if (HasControlAuthority)
            {
                // Only the authoritative side makes AI decisions; in single mode it also
                // regenerates HP and MP locally.
                UpdateAIState(deltaTime);
                if (JEngineBase.IsSingleMode)
                    AvatarStatus.UpdateHPMP();
            }

            // When the dead avatar has just been removed from the field, the rest of the frame is
            // skipped.
            if (UpdateDeadStatus(deltaTime) == true)
                return;

            UpdateGrab();
            AvatarStatus.UpdateAbnormalStates();
            AvatarStatus.UpdateGuardValue();
            updateDamageMain();
            UpdateResetStun();

            // Movement runs before animation so updateAnimationEnd sees this frame's damage and
            // action state.
            updateAction_Locomotion(deltaTime);
            updateAction_Animator();
            updateAction_Rendering();
            updateAction_NetworkTransform();

            // Chart names requested by the animator are applied before the run handler, so the
            // handler already acts on the newly chosen chart.
            updateAction_NextActionChart();
            // Per-type run handlers are skipped entirely while jumping.
            if (!AvatarStatus.IsJumping)
                runAIActionChartMain();
        }

        private void updateAction_PreUpdate()
        {
            // CheckResourceTime counts down while ChangeTargetTime counts up, both by the gated
            // delta, so neither moves on non-authoritative copies.
            AIActionState.CheckResourceTime -= _deltaTime;
            AIActionTarget.ChangeTargetTime += _deltaTime;

            updateAction_FindTargetAvatar();
            updateAction_ProcessControllerAvatar();
            updateAction_LoadResource();
        }

        /// <summary>
        /// Re-resolves the target every frame and drops it when it has become excluded from
        /// targeting. A target ID whose avatar is missing stays set, with a null controller.
        /// </summary>
        protected  void updateAction_FindTargetAvatar()
        {
            if (ActionTarget._targetAvatarID != 0)
            {
        
                ActionTarget._targetAvatarController = CurrentField.FindAvatarActionScriptController(ActionTarget._targetAvatarID);
                if (null != ActionTarget._targetAvatarController)
                {
                    if (ActionTarget._targetAvatarController.ActionScript.ActionOption.ExcludeTargeting)
                    {
                        ActionTarget._targetAvatarController = null;
                        ActionTarget._targetAvatarID = 0;
                    }
                }
            }
        }

        /// <summary>
        /// When the process-controlling avatar has left the field, process control falls back to 0.
        /// </summary>
        protected  void updateAction_ProcessControllerAvatar()
        {
            if (ProcessControlID != 0 && CurrentField.FindAvatarActionScriptController(ProcessControlID) == null)
            {
                //컨트롤러가 없어졌다.
                JLogger.WriteFormat("ChangeProcess({0}) UpdateAction : {1} . NULL", Guid, ProcessControlID);
                ProcessControlID = 0;
            }
        }

        //AI 상태 갱신/////////////////////////////////////////////////////////////

        #region AISTATE_UPDATE

        private  void updateTimer(float deltaTime)
        {
            // The condition timer advances only while a chart or a RunTimer execute has it
            // running.
            if (AIActionState.RunTimer)
            {
                AIActionState.ConditionDeltaTime += deltaTime;
            }

            //스킬쿨타임 리스트
            var skillParam = AISkillState._activeSkillParams;
            var remainTimeList = AISkillState._activeSkillRemainTimeList;
            // Iterates the stored slot indices and lowers each cooldown by the delta, clamped at
            // 0; 0.3 seconds left with a delta of 0.5 becomes 0.
            foreach (var index in skillParam.Values)
            {
                remainTimeList[index] = Mathf.Max((remainTimeList[index] - deltaTime), 0);
            }

            AIActionTarget.CheckRunTargetTime += deltaTime;

            // Path-find failures subtract from this timer, so it can go negative. Once it falls
            // below -3 it jumps back to 0, bounding the delay a run of failures can add to the
            // next scan.
            AIActionManager.AIActionUpdateTime += deltaTime;
            if (AIActionManager.AIActionUpdateTime < -3.0f)
            {
                AIActionManager.AIActionUpdateTime = 0.0f;
            }
        }
        
        /// <summary>
        /// Authoritative AI step: it applies a pending parent order, advances timers, scans execute
        /// entries and finally checks whether the active chart has ended. It does nothing while
        /// jumping or dead, so charts neither switch nor end in those states.
        /// </summary>
        protected  void UpdateAIState(float deltaTime)
        {
            //공중에서는 AI 강제 수행 -> 예외처리
            if (AvatarStatus.FlyState.m_bJump == true || AvatarStatus.DamageState == eAvatarDamageState.DEAD || AvatarStatus.IsDead == true)
                return;

            // Without an active chart the base chart is started and the rest of this update is
            // skipped.
            if (ActiveAIActionChart == null)
            {
                ChangeAIActionChart(AIActionManager.BaseAIActionChart, 0, true);
                return;
            }

            // Only the newest order applies; Clear throws away any older ones queued in the same
            // interval.
            if (ParentOrders.Count > 0)
            {
                NParentOrder order = ParentOrders[ParentOrders.Count - 1];

                ParentOrders.Clear();

                ActionTarget._targetAvatarID = order.TargetCharacterID;
                AIActionTarget.TargetPosition = order.TargetPosition;
                ActionTarget._targetAvatarController = CurrentField.FindAvatarActionScriptController(ActionTarget._targetAvatarID);
                ActionLocomotionState.EndFrameRotation = order.TargetRotation; 
                // Path finding toward the order's position starts before the chart switch, so the
                // new chart's start handler sees the order's destination.
                PathFinder.FindPath(order.TargetPosition);

                // A waiting order only queues its chart, which blocks further executes until
                // checkAIActionChartEnd starts it.
                if (order.WaitEndAction == true)
                {
                    AIActionState.NextMotionBlendTime = order.BlendTime;
                    AIActionState.NextAIActionChartHashOnEndAction = order.AIActionChart.Hashcode;                    
                }
                else
                    ChangeAIActionChart(order.AIActionChart, order.BlendTime, true);

            }

            //시간 갱신
            updateTimer(deltaTime);

            //AI 조건 검색
            if (ActiveAIActionChart.CheckAllFrame == true || (NAIActionState.s_AIFrameExecuteCount < 5 && AIActionManager.AIActionUpdateTime > 0.1f))
            {
                // Scans happen every frame for CheckAllFrame charts. Other charts scan only after
                // more than 0.1 seconds and while the static s_AIFrameExecuteCount, shared by
                // every controller and reset only by InitFrameExecuteCount, is below 5. At a
                // 0.033-second delta a scan occurs about every fourth frame, and zeroing the timer
                // starts the next interval.
                AIActionManager.AIActionUpdateTime = 0.0f;

                // Executes are tried in list order. The first whose conditions hold and whose
                // effect returns true ends both the scan and this update. Effects returning false,
                // such as timers, variables, cooldowns, speech or a waiting RunAIAction, let later
                // entries run in the same scan.
                for (int j = 0, size = ActiveAIActionChart.Executes.Count; j < size; ++j)
                {
                    JAIActionExecute execute = ActiveAIActionChart.Executes[j];

                    bool CheckNextAIActionExecute;
                    if (checkAllAIActionExecuteCondition(AIActionState.AIActionExecuted[j], execute) &&
                        runAIActionExecute(execute, j, out CheckNextAIActionExecute))
                    {
                        // Each execute that fires counts toward the cross-controller limit of
                        // five.
                        JAvatarActionScriptAIController.NAIActionState.s_AIFrameExecuteCount++;

                        return;
                    }
                }
            }

            // The first-frame flag is cleared only after a pass in which no execute fired, so a
            // chart switched during the scan keeps it for the next pass.
            AIActionState.IsAIActionChartFirstFrame = false;

            checkAIActionChartEnd();
        }

        /// <summary>
        /// On the authoritative side it refreshes the cached target and treats a target ID of 0, a
        /// missing controller or a dead avatar as dead. Other sides always get false.
        /// </summary>
        protected  bool IsTargetDead()
        {
            if (HasControlAuthority)
            {
                ActionTarget._targetAvatarController = ActionTarget._targetAvatarID == 0 ? null : CurrentField.FindAvatarActionScriptController(ActionTarget._targetAvatarID);
                if ((null == ActionTarget._targetAvatarController) || ActionTarget._targetAvatarController.AvatarStatus.IsDead == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// On the authoritative side a parent that is no longer on the field clears both the target
        /// and process control.
        /// </summary>
        protected  bool CheckParentDead()
        {
            if (HasControlAuthority == true)
            {
                if (null == CurrentField.FindAvatarActionScriptController(Avatar.m_ParentID))
                {
                    JLogger.WriteFormat("ChangeProcess({0}). CheckParentDead\n", Guid);
                    ChangeTargetID(0, 0, true);
                    return true;
                }
            }
            return false;
        }

        #endregion AISTATE_UPDATE

        //기본//////////////////////////////////////////////////////////////
        protected  bool UpdateDeadStatus(float fDeltaTime)
        {
            // Summon lifetimes are counted down here only in single mode.
            if (JEngineBase.IsSingleMode)
                checkSummonAvatarDeadState();

            // Removal waits only when DeadRemain is off. With an Avatar present, the death
            // animation must finish and more than 2 further seconds must pass; with no Avatar,
            // removal happens at once.
            if (AvatarStatus.DamageState == eAvatarDamageState.DEAD || IsDead)
            {
                if (false == ActionScript.RenderOption.DeadRemain)
                {
                    bool needToDestroy = true;
                    if (null != Avatar)
                    {
                        needToDestroy = false;
                        if (AvatarAnimator.GetAnimationEnd() == true)
                        {
                            // Dead time accumulates only after the death animation has ended, so a
                            // 1-second animation followed by frames of 0.05 seconds removes the
                            // pawn about 3 seconds after death.
                            AvatarLocomotion.BodyState.DeadUpdateTime += fDeltaTime;
                            if (2 < AvatarLocomotion.BodyState.DeadUpdateTime)
                            {
                                needToDestroy = true;
                            }
                        }
                    }

                    if (true == needToDestroy)
                    {
                        // RemovePawn's result is returned so UpdateAction stops the frame when
                        // removal happened.
                        return CurrentField.RemovePawn(Avatar);
                    }
                }
            }
            return false;
        }
    
      
        //소환수 수명이 있는 경우 AI 쪽에서 수명을 처리한다
        protected void checkSummonAvatarDeadState()
        {
            // Only a positive lifetime counts down. A lifetime of 1.0 at a delta of 0.4 goes 0.6,
            // 0.2, -0.2 and triggers SetDead on the third frame; because _deltaTime is gated, the
            // countdown runs only on the authoritative side.
            if (false == IsDead && 0.0f < NetData.SummonLifeTime)
            {
                NetData.SummonLifeTime -= _deltaTime;   // 수명값을 조정하고
                if (NetData.SummonLifeTime <= 0.0f)    // 수명값을 끝냈다면 사망 프로세스를 진행한다
                {
                    SetDead(false,0);
                }
            }
        }

        //Locomotion 상태 변경/////////////////////////////////////////////////
        private  void updateAction_Locomotion(float deltaTime)
        {
            // Steering and jump-branch checks run only outside every damage state. The extra tilt
            // and input force are cleared first so nothing from an earlier frame carries over.
            if (eAvatarDamageState.NONE == AvatarStatus.DamageState)
            {
                AvatarLocomotion.SetAdditionalTargetLocalRotationXZ(0, 0);
                AvatarLocomotion.InputForce = Vector3.zero;

                updateMovePosition(deltaTime);
                updateActionChartBranches_Land();
            }

            if (Avatar.IsGMKCharacter == false ||
                Avatar.IsChestCharacter == false ||
                Avatar.IsShrineCharacter == false)
            {
                if (AvatarLocomotion.SettingPhysics.UseGravity == true)
                {
                    // Under gravity the chart start time is re-stamped whenever more than 10
                    // seconds have passed since it.
                    if (Time.time - AIActionState.AIActionStartTime > 10)
                    {
                        AIActionState.AIActionStartTime = Time.time;
                    }
                }
            }
        }

        protected  void updateMovePosition(float deltaTime)
        {
            // Movement runs only along a valid path: root-motion avatars steer their rigidbody and
            // drive the animator, while the others let the path finder move them.
            if (Avatar.PathFinder.HasValidPath)
            {
                var imClient = JEngineBase.IsNetClient;

                AvatarLocomotion.SettingMotor.RotationSpeed = 10;

                if (AvatarLocomotion.UsingRootMotionPosition)
                {
                    Vector3 vecNextMove = Vector3.zero;

                    if (PathFinder.FindNextMovement(AvatarLocomotion, ActionLocomotionState.Movement,
                            100, AvatarLocomotion.SettingMotor.RotationSpeed, imClient, deltaTime, out vecNextMove))
                    {
                        var rotationSpeed = 15.0f;

                        // Each frame turns by angle * delta * 15 on top of the current rotation, a
                        // fraction of the remaining angle; 30 degrees at a 0.02 delta turns 9
                        // degrees.
                        var angle = GetAngleFromForward(vecNextMove);

                        Rigidbody rigidbody = AvatarLocomotion.m_Rigidbody;
                        rigidbody.MoveRotation(
                            Quaternion.AngleAxis(angle * deltaTime * rotationSpeed, this.transform.up) *
                            rigidbody.rotation
                        );

                        //속도 세터

                        var timeSpeed = 0.2f;
                        var speed = 3;

                        
                            // The forward vector is first damped over 0.2 seconds toward the next
                            // movement's length, then limited to change by at most 3 units per
                            // second.
                            _moveDirection = Vector3.SmoothDamp(_moveDirection,
                                new Vector3(0.0f, 0.0f, vecNextMove.magnitude), ref _moveDirectionVelocity,
                                timeSpeed);

                            _moveDirection = Vector3.MoveTowards(_moveDirection,
                                new Vector3(0.0f, 0.0f, vecNextMove.magnitude), deltaTime * speed);

                        AvatarAnimator.SetFloat("Forward", 1.0f);
                    }
                }
                else
                {
                    // On a server sync event the local rotation snaps to the target rotation
                    // instead of easing toward it.
                    PathFinder.Move(AvatarLocomotion, ActionLocomotionState.Movement,
                        100, AvatarLocomotion.SettingMotor.RotationSpeed, imClient, deltaTime);

                    if (JEngineBase.IsNetServerSyncEvent)
                        AvatarLocomotion.LocalRotation = AvatarLocomotion.TargetLocalRotation;
                }

                // The position and rotation update is sent only on frames that followed a valid
                // path.
                SendNetworkPosAndRotInfo();
            }

            AvatarLocomotion.SetCurrentFallStartPositionY();

            //타겟 쳐다보기
            JAvatarActionScriptController target = ActionTarget._targetAvatarController;
            // The cached target controller is used only if it matches TargetCharacterID; otherwise
            // the ID is looked up again.
            if (null == target || TargetCharacterID != ActionTarget._targetAvatarController.AvatarGuid)
                target = CurrentField.FindAvatarActionScriptController(TargetCharacterID);

            // Direct_Continue snaps to face the target each frame. SmoothLook moves a delta-sized
            // fraction toward it, about 2 percent of the remaining turn at a 0.02 delta. Direct
            // and LookAt do not rotate here.
            if (AvatarLocomotion.SettingMovement.UsingLookAtTarget == true && null != target)
            {
                switch (ActiveAIActionChart.RotType)
                {
                    case eAIActionChartRotType.Direct_Continue:
                        {
                            AvatarLocomotion.TargetLocalRotation = Quaternion.LookRotation((target.Position - Position).normalized);
                        }
                        break;
                    case eAIActionChartRotType.SmoothLook:
                        {
                            AvatarLocomotion.TargetLocalRotation = Quaternion.Slerp(AvatarLocomotion.TargetLocalRotation, Quaternion.LookRotation((target.Position - Position).normalized), deltaTime);
                        }
                        break;
                    case eAIActionChartRotType.Direct:
                    case eAIActionChartRotType.LookAt:
                    default:
                        break;
                }
            }

        }


        ////상태 갱신////////////////////////////////////////////////////////
        protected  void updateActionChartBranches_Land()
        {
            // Only the first branch whose input carries the JUMP bit is handled, and every outcome
            // ends the scan. An airborne avatar handles none.
            if (null == ActiveActionChart)
                return;
            for (int i = 0; i < ActiveActionChart.ActionBranches.Count(); ++i)
            {
                var branch = ActiveActionChart.ActionBranches[i];

                if (JBitMask.IsMaskSet(branch.InputCondition.Input, (long)eKeyStateMask.JUMP))
                {
                    if (!AvatarLocomotion.IsGround)
                        break;

                    // A nonzero AI code targets an AI chart, started at once or queued until the
                    // action ends; a missing AI chart silently ends the scan.
                    if (branch.TargetAction.AIActionCode != 0)
                    {
                        var actionchart = FindAIActionChart(branch.TargetAction.AIActionCode);

                        if (null == actionchart)
                            break;

                        if (branch.StateCondition.WaitActionEnd == true)
                        {
                            SetNextAIActionChartOnEndAction(actionchart.Hashcode, branch.TargetAction.BlendFrame);
                        }
                        else
                            ChangeAIActionChart(actionchart, branch.TargetAction.BlendFrame, true);
                    }
                    else if (branch.StateCondition.WaitActionEnd == true)
                    {
                        // A waiting plain-action branch only sets NextActionChart, which
                        // updateAnimationEnd uses when the current action finishes.
                        ActionManager.NextActionChart = FindActionChart(branch.TargetAction.ActionCode);
                    }
                    else
                    {
                        ChangeActionChart(branch.TargetAction.ActionCode, true, branch.TargetAction.BlendFrame);
                    }

                    break;
                }
            }
        }

        //애니메이션들 업데이트/////////////////////////////////////////////////////
        private  void updateAction_Animator()
        {
            // A dead avatar skips end-of-action handling; move speed is applied only outside every
            // damage state.
            AvatarRenderer.UpdateAttachSound();

            var damageState = AvatarStatus.DamageState;
            switch (damageState)
            {
                case eAvatarDamageState.DEAD: break;
                default:
                    {
                        updateAnimationEnd();

                        switch (damageState)
                        {
                            case eAvatarDamageState.NONE:
                                AvatarAnimator.Act_MoveSpeed();
                                break;
                        }
                    }
                    break;
            }

        }

        //렌더링 처리/////////////////////////////////////////////////
        private  void updateAction_Rendering()
        {
            // The invincibility outline and environment elements refresh every frame regardless of
            // state.
            ApplyInvincibleOutline();
            AvatarRenderer.UpdateEnviromentElement();
        }

        /// <summary>
        /// Detects the end of the current action chart and chooses what plays next, so AI charts
        /// that wait on action status see the result.
        /// </summary>
        protected  void updateAnimationEnd()
        {
            // An animation that has not started yet is started by re-applying the active chart
            // with no blend.
            if (AvatarAnimator.CurrentAnimationExecuted == false)
            {
                ChangeActionChart(ActiveActionChart, true, 0);
            }
            //Animator 작업이 끝났다. ActionChart 변경.
            var actionProperty = ActiveActionChart.ActionProperty;
            var endType = actionProperty.EndActionType;
            bool endActionChart = false;
            // EndAction ends when the animation has finished and is not kept; Timer ends once the
            // elapsed time reaches EndActionTimer, so with 1.5 seconds and a start at 10.0 it ends
            // at 11.5. Other end types never end here.
            switch (endType)
            {
                case eActionChartBranch_EndCondition.EndAction:
                    endActionChart = AvatarAnimator.GetAnimationInfo().m_bAnimationEnd == true && ActionState.m_bAnimationKeep == false;
                    break;
                case eActionChartBranch_EndCondition.Timer:
                    endActionChart = Time.time - ActionState.ActiveActionTimer >= actionProperty.EndActionTimer;
                    break;
            }

            if (endActionChart == false)
                return;

            // End handling runs only in these four damage states; in the others the current action
            // is left alone.
            switch (AvatarStatus.DamageState)
            {
                case eAvatarDamageState.NONE:
                case eAvatarDamageState.NORMAL:
                case eAvatarDamageState.PULL:
                case eAvatarDamageState.HOOK:
                    {
                        //공격, 스킬 Action은 Wait로 가도록 만든다
                        if (IsActionStatus(eAvatarActionState.CAS_ATTACK) == true || IsActionStatus(eAvatarActionState.CAS_SKILL) == true)
                        {
                            // Returning to WAIT status is the signal by which Attack, Skill and
                            // Order AI charts detect their end in checkAIActionChartEnd.
                            SetActionStatus(eAvatarActionState.CAS_WAIT);
                        }
                        else if (null != ActiveActionChart &&
                                ActiveActionChart.ActionName == "JUMP_A")
                        {
                            // The jump chain advances from JUMP_A to JUMP_B, and on JUMP_C it
                            // lands: the jump flag and fall velocity are cleared before WAIT.
                            ChangeActionChart("JUMP_B", true);
                        }
                        else if (null != ActiveActionChart &&
                            ActiveActionChart.ActionName == "JUMP_C")
                        {
                            AvatarStatus.FlyState.m_bJump = false;
                            FallVelocity = 0.0f;
                            ChangeActionChart("WAIT", true);
                        }
                        else if (null != ActiveAIActionChart)
                        {
                            // For MoveJump charts, the end of the take-off action starts the jump
                            // with the chart's fall velocity and jump action. The end of the
                            // landing action sets EndMove, which ends the AI chart.
                            if (ActiveAIActionChart.AIActionChartType == eAIActionChartType.MoveJump)
                            {
                                C9AIActionChart_MoveJump aIActionChart_MoveJump = ActiveAIActionChart as C9AIActionChart_MoveJump;
                                if (ActiveActionChart.Hashcode == aIActionChart_MoveJump.RunActionChartCode)
                                {
                                    AILocomotion.m_bMoveJump = true;
                                    FallVelocity = aIActionChart_MoveJump.FallVelocity;
                                    AvatarStatus.FlyState.m_bJump = true;
                                    FallVelocity = aIActionChart_MoveJump.FallVelocity;

                                    ChangeActionChart(aIActionChart_MoveJump.JumpActionName, true);
                                
                                }
                                else if (null != aIActionChart_MoveJump.LandActionChart && ActiveActionChart == aIActionChart_MoveJump.LandActionChart)
                                {
                                    aIActionChart_MoveJump.EndMove = true;
                                }
                            }
                        }

                        // The next chart is chosen in order: an explicitly queued NextActionChart,
                        // then the chart's EndActionCode, then the default action chart.
                        JActionChart nextChart = ActionManager.NextActionChart;
                        if (null == nextChart)
                        {
                            nextChart = FindActionChart(actionProperty.EndActionCode);
                        }

                        if (null == nextChart)
                        {
                            ChangeDefaultActionChart();
                        }
                        else
                        {
                            ChangeActionChart(nextChart, true, actionProperty.EndActionBlendFrame);
                        }

                        // Every handled end clears the input force and leaves the damage state at
                        // NONE.
                        AvatarLocomotion.InputForce = Vector3.zero;
                        AvatarStatus.DamageState = eAvatarDamageState.NONE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws, in the avatar's local space, the AI chart name, a body cylinder, a facing arc and
        /// one circle per AI script variable whose radius is the variable's value.
        /// </summary>
        protected  void drawDebugInfo()
        {
            if (GameClientRoot.GameDebugSetting.DrawGizmo == false || AvatarStatus.DamageState == eAvatarDamageState.DEAD || AvatarStatus.IsDead == true)
                return;

            using var scope = Draw.InLocalSpace(Avatar.transform);

            float fRadius = Avatar.WorldBound.size.x * 0.5f;

            Draw.Label2D(Vector3.up, ActiveAIActionChart.Name, 20, LabelAlignment.Center, Color.cyan);
            Draw.WireCylinder(new Vector3(0, 0.1f, 0), Vector3.up, Avatar.WorldBound.size.y, fRadius, PathFinder.GizmoSetting.GizmoColor);
            Draw.ArrowheadArc(new Vector3(0, 0.1f, 0), Vector3.forward, fRadius + fRadius * 0.1f, Color.cyan);

            var iScriptVariablesCount = ActionScript.AIScriptBaseVariables.Count;
            var ScriptVariables = ActionScript.AIScriptBaseVariables;

            // Colours ramp through red, then green, then blue in steps of 3/count. With six
            // variables the step is 0.5, giving black, (0.5,0,0), (1,0,0), (1,0.5,0), (1,1,0) and
            // (1,1,0.5).
            float fColorRatio = (0 < iScriptVariablesCount) ? 3.0f / iScriptVariablesCount : 0.5f;
            Color color = (0 < iScriptVariablesCount) ? new Color(0, 0, 0) : Color.cyan;

            for (int i = 0; i < iScriptVariablesCount; ++i)
            {
                Draw.Label2D(new Vector3(ScriptVariables[i].Value, 0.1f, 0), ScriptVariables[i].Name, 20, LabelAlignment.Center, color);
                Draw.CircleXZ(Vector3.zero, ScriptVariables[i].Value, color);

                if (color.r < 1.0f)
                {
                    color.r += fColorRatio;
                }
                else if (color.g < 1.0f)
                {
                    color.g += fColorRatio;
                }
                else
                {
                    color.b += fColorRatio;
                }
            }
        }

        //보간 계산 (현재는 코드 하나에 해당)/////////////////////////////////////////////////
        private  void updateAction_NetworkTransform()
        {
            // For authoritative monster and event characters, the broadcast anchor is moved to the
            // current position once the avatar has drifted more than 1 unit from it.
            if (HasControlAuthority == true)
            {
                //네트웍 나에대한 Sync Transform 처리
                if (Avatar.IsMonsterCharacter == true || Avatar.IsEventCharacter == true)
                {
                    if ((AILocomotion.m_prevNetworkPosition - Position).magnitude > 1.0f)
                    {
                        AILocomotion.m_prevNetworkPosition = Position;
                    }
                }
            }
        }

        //ActionChart를 바뀌라고 한다/////////////////////////////////
        private  void updateAction_NextActionChart()
        {
            //일반 Action
            string nextChartName = AvatarAnimator.NextActionChartName;
            // Animator requests are one-shot: the chart is changed only if it differs, and the
            // name is cleared either way so it is not re-applied next frame.
            if (!string.IsNullOrEmpty(nextChartName))
            {
                if (ActiveActionChart == null || ActiveActionChart.ActionName != nextChartName)
                {
                    ChangeActionChart(nextChartName, true, AvatarAnimator.AnimationBlendTime);
                }

                AvatarAnimator.NextActionChartName = string.Empty;
            }

            //AI Action
            if (!string.IsNullOrEmpty(AvatarAnimator.NextAIActionChartName))
            {
                if (ActiveActionChart == null || ActiveAIActionChart.Name != AvatarAnimator.NextAIActionChartName)
                {
                    // An unknown AI chart name yields null, which ChangeAIActionChart rejects; the
                    // request is still cleared.
                    ChangeAIActionChart(FindAIActionChart(AvatarAnimator.NextAIActionChartName), 0, true);
                }

                AvatarAnimator.NextAIActionChartName = string.Empty;
            }
        }

        //AI 수행하기/////////////////////////////////////////////////////////////////
        #region AIEXECUTE

        private  bool runAIActionExecute(JAIActionExecute pExecute, int iExecuteCount, out bool checkNextAIActionExecute)
        {
            // The execute is marked as done before dispatch, whatever the outcome. Only a
            // successful chart switch or SkipExecute returns true, which stops the scan; unknown
            // types return false.
            AIActionState.AIActionExecuted[iExecuteCount] = true;
            checkNextAIActionExecute = false;

            switch (pExecute.ExecuteType)
            {
                case eActionScriptAI_ActionExecute.RunAIAction:
                    {
                        return RunExecuteRunAIAction(pExecute as JAIActionExecute_RunAIAction, out checkNextAIActionExecute);
                    }
                case eActionScriptAI_ActionExecute.SkipExecute:
                    {
                        // SkipExecute does nothing but stop the scan once its conditions hold,
                        // shielding later entries for this pass.
                        return true;
                    }
                case eActionScriptAI_ActionExecute.RunTimer:
                    {
                        return RunExecuteRunRunTimer(pExecute as JAIActionExecute_RunTimer);
                    }
                case eActionScriptAI_ActionExecute.SetValue:
                    {
                        return RunExecuteRunSetValue(pExecute as JAIActionExecute_SetValue);
                    }
                case eActionScriptAI_ActionExecute.SetSkillCoolTime:
                    {
                        return RunExecuteRunSetSkillCoolTime(pExecute as JAIActionExecute_SetSkillCoolTime);
                    }
                case eActionScriptAI_ActionExecute.AISpeech:
                    {
                        return RunExecuteRunAISpeech(pExecute as JAIActionExecute_AISpeech);
                    }
                default: break;
            }
            return false;
        }

        /// <summary>
        /// A waiting execute only queues the chart and returns false; the queued hash then blocks
        /// all further executes until the chart ends. Otherwise the run chart is tried first and
        /// then, if configured, the fail chart, and true is returned only when one of them started.
        /// </summary>
        private  bool RunExecuteRunAIAction(JAIActionExecute_RunAIAction pExecute, out bool checkNextAIActionExecute)
        {
            checkNextAIActionExecute = pExecute.CheckNextAIActionExecute;

            if (pExecute.WaitActionEnd == true)
            {
                AIActionState.NextAIActionChartHashOnEndAction = pExecute.RunAIActionCode;
                AIActionState.NextMotionBlendTime = pExecute.BlendTime;

                return false;
            }
            else
            {
                if (ChangeAIActionChart(pExecute.RunAIActionCode, pExecute.BlendTime, true) == true)
                {
                    return true;
                }
                else if (0 != pExecute.FailAIActionCode && ChangeAIActionChart(pExecute.FailAIActionCode, pExecute.BlendTime, true) == true) // 실패시 AI액션으로 넘어가게된다
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts or stops the condition timer, optionally zeroing it, and returns false so later
        /// executes in the same scan still run.
        /// </summary>
        private  bool RunExecuteRunRunTimer(JAIActionExecute_RunTimer pExecute)
        {
            AIActionState.RunTimer = pExecute.Run;
            if (pExecute.Reset)
                AIActionState.ConditionDeltaTime = 0;
            return false;
        }

        /// <summary>
        /// Integer read-modify-write of a script variable, stored back as float. A missing variable
        /// counts as old -10000 with a base of 1, so Inc 2 stores 3 and is sent. An existing 5.7 is
        /// truncated to 5, so Dec 1 stores 4. A Set that leaves the value unchanged sends nothing.
        /// </summary>
        private  bool RunExecuteRunSetValue(JAIActionExecute_SetValue pExecute)
        {
            int nNewValue = 1;
            int nOldValue = -10000;

            float fValue = 0.0f;
            if (ScriptVariable._aiScriptVariables.TryGetValue(pExecute.NameCode, out fValue) == true)
            {
                nNewValue = nOldValue = (int)fValue;
            }

            switch (pExecute.OperationType)
            {
                case eActionScriptVariableOperation.Set:
                    nNewValue = pExecute.Value;
                    break;
                case eActionScriptVariableOperation.Inc:
                    nNewValue += pExecute.Value;
                    break;
                case eActionScriptVariableOperation.Dec:
                    nNewValue -= pExecute.Value;
                    break;
                default:
                    break;
            }

            ScriptVariable._aiScriptVariables[pExecute.NameCode] = (float)nNewValue;

            //네트웍으로 보내기
            if (nNewValue != nOldValue)
            {
                JMESSAGE_PROCESS_CLIENT_PARAM2 param2 = new JMESSAGE_PROCESS_CLIENT_PARAM2();
                // Boss monsters use the boss message variant; everything else uses the regular
                // monster message.
                if (NetData.DataInfo.IsMonsterCharacter == true && Avatar.IsMonsterBossCharacter == true)
                {
                    param2.SetBossMonsterValue(Guid, pExecute.NameCode, nNewValue);
                }
                else
                {
                    param2.SetMonsterValue(Guid, pExecute.NameCode, nNewValue);
                }
                JEventHandler.ExecuteNetworkEvent<JMESSAGE_PROCESS_CLIENT_PARAM2>(JGameEvents.OnMessageType_ProcessClientParam2, param2);
            }

            return false;
        }

        private  bool RunExecuteRunSetSkillCoolTime(JAIActionExecute_SetSkillCoolTime pExecute)
        {
            JDataInfo_Skill skillData = JGameDataInfoManager.FindSkill(pExecute.SkillKey);
            // Skill data is required for every operation except DELETE_ALL.
            if (skillData == null && pExecute.SetType != eActionScriptAISkillCoolTimeSetType.DELETE_ALL)
                return false;

            var type = pExecute.SetType;
            switch(type)
            {
                case eActionScriptAISkillCoolTimeSetType.ADD:
                    int skillIndex;
                    if (AISkillState._activeSkillParams.TryGetValue(pExecute.SkillKey, out skillIndex) == false)
                    {
                        // A newly added skill starts with its full cooldown, so it is not ready
                        // until that much time passes. Adding a key already present changes
                        // nothing.
                        AISkillState._activeSkillRemainTimeList.Add(skillData.CoolTime);
                        AISkillState._activeSkillParams.Add(pExecute.SkillKey, AISkillState._activeSkillRemainTimeList.Count - 1);
                        Debug.Log($"스킬쿨타임목록에 추가 => SkillKey:{pExecute.SkillKey} CoolTime:{skillData.CoolTime}");
                    }
                    break;
                case eActionScriptAISkillCoolTimeSetType.DELETE:
                    int index;
                    if (AISkillState._activeSkillParams.TryGetValue(pExecute.SkillKey, out index))
                    {
                        // RemoveAt shifts later slots down, so the indices stored in
                        // _activeSkillParams for those later skills are shifted down with them.
                        AISkillState._activeSkillRemainTimeList.RemoveAt(index);
                        AISkillState._activeSkillParams.Remove(pExecute.SkillKey);
                        // Re-numbers the remaining slots: with A at 0, B at 1 and C at 2, deleting
                        // B leaves A at 0 and C at 1, matching the shortened list.
                        foreach (var key in AISkillState._activeSkillParams.Keys.ToList())
                        {
                            if (AISkillState._activeSkillParams[key] > index)
                                AISkillState._activeSkillParams[key]--;
                        }
                    }
                    break;
                case eActionScriptAISkillCoolTimeSetType.DELETE_ALL:
                    AISkillState._activeSkillParams.Clear();
                    AISkillState._activeSkillRemainTimeList.Clear();
                    break;
                case eActionScriptAISkillCoolTimeSetType.RESET:
                    int skillIndex2;
                    if (AISkillState._activeSkillParams.TryGetValue(pExecute.SkillKey, out skillIndex2) == true)
                    {
                        // RESET restarts the full cooldown only for skills already in the table.
                        AISkillState._activeSkillRemainTimeList[skillIndex2] = skillData.CoolTime;
                    }
                    break;
            }            

            return false;
        }
        
        private  bool RunExecuteRunAISpeech(JAIActionExecute_AISpeech pExecute)
        {
            // An empty list gives 0, and the bounds check below then rejects any index outside
            // the list.
            int randIdx = JUtil.RandomRange(0, pExecute.lstSpeechIndex.Count);

            if (randIdx < 0 || pExecute.lstSpeechIndex.Count <= randIdx)
                return false;

            // The chosen speech entry is raised as a local event under this avatar's guid; the
            // method always returns false, so the scan continues.
            JEventHandler.ExecuteEvent<long, int>(JGameEvents.OnProcessClientParam2Type_AddAISpeech, Guid, pExecute.lstSpeechIndex[randIdx]);

            return false;
        }

        /// <summary>
        /// Combines the execute's conditions with AND or OR. A condition matches when its result
        /// equals CheckReturn, so CheckReturn false inverts it. An empty list passes under AND and
        /// fails under OR. Under OR every condition is still evaluated, including its side effects.
        /// </summary>
        private  bool checkAllAIActionExecuteCondition(bool AIActionExecuted, JAIActionExecute execute)
        {
            bool ConditionCheckOr = execute.ConditionCheckOR;
            bool bCheck = !ConditionCheckOr;

            // Executes limited to certain action indices are skipped for avatars whose data does
            // not list a matching index.
            if (false == JGameUtil.FindActionIndex(NetData.DataInfo.ActionIndexHashCode, execute.lstActionIndexHashCode))
                return false;

            // RunAIAction executes ignore the executed flag and may fire on every scan; any queued
            // end-of-action chart blocks every execute.
            if ((true == AIActionExecuted && execute.ExecuteType != eActionScriptAI_ActionExecute.RunAIAction) || 0 != AIActionState.NextAIActionChartHashOnEndAction)
                return false;

            foreach (JAIActionCondition condition in execute.lstCondition)
            {
                if (checkAIConditionMain(condition) == condition.CheckReturn)
                {
                    if (ConditionCheckOr == true)
                        bCheck = true;
                    continue;
                }
                // The first mismatch under AND fails the execute and discards any search candidate
                // the earlier conditions produced.
                if (ConditionCheckOr == false)
                {
                    AIActionTarget.SearchTargetID = 0;
                    return false;
                }
            }

            //AI가 수행 가능한지 체크한다.
            if (execute.ExecuteType == eActionScriptAI_ActionExecute.RunAIAction && AIActionState.IgnoreExecuteCheckResult == false)
            {
                // A RunAIAction whose target chart cannot start, such as a move to a missing owner
                // or an attack on a target in the wrong damage state, is rejected here unless the
                // one-shot bypass is set.
                if (checkAIActionExecute_RunAIAction(execute as JAIActionExecute_RunAIAction) == false)
                    return false;
            }
            else
            {
                // Consumes the one-shot bypass; this branch also runs for every non-RunAIAction
                // execute, so the flag lasts at most until the next execute that gets this far.
                AIActionState.IgnoreExecuteCheckResult = false;
            }

            // Under AND this is still true; under OR it is true only if some condition matched.
            return bCheck;
        }

        #region AISTATE_CONDITION

        public bool checkAIConditionMain(JAIActionCondition condition)
        {
            // A condition already marked checked, by OnceCheck or a matched CheckFrame, reports
            // false until the next chart switch. With CheckReturn false it therefore counts as
            // matched.
            if (AIActionState.IsConditionChecked(condition) == true)
                return false;

            switch (condition.ConditionType)
            {
                case eActionScriptAIConditionType.SearchAttackTarget: return checkAICondition(condition as JAIActionCondition_SearchAttackTarget);
                case eActionScriptAIConditionType.Random: return checkAICondition(condition as JAIActionCondition_Random);
                case eActionScriptAIConditionType.CheckTargetRange: return checkAICondition(condition as JAIActionCondition_CheckTargetRange);
                case eActionScriptAIConditionType.CheckRunTimer: return checkAICondition(condition as JAIActionCondition_CheckRunTimer);
                case eActionScriptAIConditionType.SearchTargetAngle: return checkAICondition(condition as JAIActionCondition_SearchTargetAngle);
                case eActionScriptAIConditionType.CheckSelfStates: return checkAICondition(condition as JAIActionCondition_CheckSelfStates);
                case eActionScriptAIConditionType.CheckTargetStates: return checkAICondition(condition as JAIActionCondition_CheckTargetStates);
                case eActionScriptAIConditionType.CheckValue: return checkAICondition(condition as JAIActionCondition_CheckValue);
                case eActionScriptAIConditionType.CheckTutorialValue: return checkAICondition(condition as JAIActionCondition_CheckTutorialValue);
                case eActionScriptAIConditionType.CheckOurStates: return checkAICondition(condition as JAIActionCondition_CheckOurStates);
                case eActionScriptAIConditionType.CheckOtherStates: return checkAICondition(condition as JAIActionCondition_CheckOtherStates);
                case eActionScriptAIConditionType.CheckEventValue: return checkAICondition(condition as JAIActionCondition_CheckEventValue);
                case eActionScriptAIConditionType.CheckFrame: return checkAICondition(condition as JAIActionCondition_CheckFrame);
                case eActionScriptAIConditionType.CheckSpawnRange: return checkAICondition(condition as JAIActionCondition_CheckSpawnRange);
                case eActionScriptAIConditionType.CheckSkill: return checkAICondition(condition as JAIActionCondition_CheckSkill);
                case eActionScriptAIConditionType.CheckSkillType: return checkAICondition(condition as JAIActionCondition_CheckSkillType);
                default: break;
            }
            return false;
        }

        /// <summary>
        /// Feasibility check for a RunAIAction target: the chart must exist, Move charts defer to
        /// the owner check and Attack charts to the target-state check, and every other type
        /// passes.
        /// </summary>
        private  bool checkAIActionExecute_RunAIAction(JAIActionExecute_RunAIAction execute)
        {
            var actionChart = FindAIActionChart(execute.RunAIActionCode);
            if (null == actionChart)
                return false;

            switch (actionChart.AIActionChartType)
            {
                case eAIActionChartType.Move: return checkAIActionExecute_RunAIAction_Move(execute);
                case eAIActionChartType.Attack: return checkAIActionExecute_RunAIAction_Attack();
                default: break;
            }


            return true;
        }

        private  bool checkAICondition(JAIActionCondition_SearchAttackTarget condition)
        {
            float SERARCH_MIN_RANGE = condition.MinSearchRange;
            float SERARCH_MAX_RANGE = condition.SearchRange; // + bbox 반지름
            float SEARCH_MIN_HEIGHT = condition.SearchHeight;
            float SERARCH_MAX_HEIGHT = condition.SearchHeight;

            if (condition.SearchType == eActionScript_SEARCHTARGET_SEARCHTYPE.SEARCH_TARGET)
            {
                AIActionTarget.SearchTargetID = 0;
                // SEARCH_TARGET mode stores the avatar found within the maximum range both as the
                // search candidate and directly as the current target ID.
                JAvatar pTarget = SearchTarget(condition.TargetType, SERARCH_MAX_RANGE);
                if (null != pTarget)
                {
                    AIActionTarget.SearchTargetID = ActionTarget._targetAvatarID = pTarget.AvatarID;
                    return true;
                }
            }
            else if (condition.SearchType == eActionScript_SEARCHTARGET_SEARCHTYPE.TARGET_NUM)
            {
                int targetNum = condition.TargetNum;
                int searchCount = 0;
                // TARGET_NUM mode counts every hit collider whose GameObject carries a controller
                // and passes once the count reaches TargetNum: with TargetNum 3, three such
                // colliders pass.
                Collider[] hittedCollider = Physics.OverlapSphere(this.transform.position, SERARCH_MAX_RANGE);
                foreach (Collider hit in hittedCollider)
                {
                    JAvatarActionScriptController controller =
                        hit.transform.gameObject.GetComponent<JAvatarActionScriptController>();

                    if (controller == null)
                        continue;

                    if (false == controller.HasControlAuthority &&  controller == this)
                        continue;

                    ++searchCount;
                }

                if (targetNum <= searchCount)
                    return true;
            }

            return false;
        }

        private  bool checkAICondition(JAIActionCondition_CheckTargetRange condition)
        {
            Vector3 vecAtoB = Vector3.zero;
            float distance = 0;

            // With a positive TargetCount, the condition counts attackable enemies whose distance
            // lies strictly between MinRange and MaxRange and passes as soon as the count reaches
            // TargetCount.
            if (0 < condition.TargetCount)
            {
                int DistanceCheckCount = 0;
                foreach (JAvatarActionScriptController controller in CurrentField.AvatarActionScriptControls)
                {                    
                    if (IsAttackable(controller, eActionTargetType.Enemy) == false)
                        continue;

                    // ClosestPosMode conditions never pass while closest-position mode is off.
                    if (condition.ClosestPosMode && false == AILocomotion.m_bClosestPosMode)
                        continue;

                    vecAtoB = Position - controller.Position;
                    if (false == condition.CalcAxisY)
                        vecAtoB.y = 0;

                    // Distance is the offset length, 3D or XZ depending on CalcAxisY, minus the
                    // target's width, taken as absolute. An offset of 5 with width 1 gives 4,
                    // which counts for a range of 2 to 6.
                    distance = Mathf.Abs(vecAtoB.GetLens() - controller.Avatar.AvatarWidth);

                    if (condition.MinRange < distance && distance < condition.MaxRange)
                    {
                        ++DistanceCheckCount;
                    }

                    if (condition.TargetCount <= DistanceCheckCount)
                        return true;
                }

                return false;
            }

            // Single-target mode looks for a target within MaxRange and falls back to the avatar
            // already found as search candidate.
            var pTarget = SearchTarget(condition.TargetType, condition.MaxRange);
            if (null == pTarget && 0 != AIActionTarget.SearchTargetID)
            {
                pTarget = CurrentField.FindAvatar(AIActionTarget.SearchTargetID);
            }


            if ((null == pTarget) || (pTarget == Avatar))
                return false;

            if (condition.ClosestPosMode && false == AILocomotion.m_bClosestPosMode)
                return false;

            // The final range test uses XZ distance only.
            distance = JUtil.DistanceXZ(Position, pTarget.Position);
            return JUtil.InRange(distance, condition.MinRange, condition.MaxRange);
        }

        private  bool checkAICondition(JAIActionCondition_CheckSpawnRange condition)
        {
            // Passes once the XZ distance from the spawn point exceeds MaxRange, compared squared:
            // with MaxRange 10 the limit is 100, and an offset of (8,7) gives 113, which passes.
            float Max_Dist = condition.MaxRange * condition.MaxRange;
            Vector3 sDist = Avatar.OriginPosition - Position;
            sDist.y = 0;
            if (Max_Dist < sDist.sqrMagnitude)
            {
                return true;
            }
            return false;
        }

        private  bool checkAICondition(JAIActionCondition_SearchTargetAngle condition)
        {
            // MinDistance acts as a search radius: only enemies closer than it in XZ, compared
            // squared, are candidates, and the nearest one wins.
            float minDist = condition.MinDistance * condition.MinDistance;

            JAvatarActionScriptController pMinDistanceTargetController = null;
            AIActionTarget.SearchTargetID = 0;
            var team = GetTeam();

            foreach (JAvatarActionScriptController controller in CurrentField.FindAllAvatarActionScriptController())
            {
                if (IsAttackable(controller, eActionTargetType.Enemy) == false)
                    continue;
    
                Vector3 sDist = Position - controller.Position;
                sDist.y = 0;
                if (sDist.sqrMagnitude < minDist)
                {
                    minDist = sDist.sqrMagnitude;
                    pMinDistanceTargetController = controller;
                }
            }

            if (null == pMinDistanceTargetController)
                return false;

            var angle = GetAngle(pMinDistanceTargetController);
            
            // Passes when the angle exceeds MinAngle and (angle < 180) equals Direction. An angle
            // of 200 with MinAngle 30 and Direction false passes, and the enemy becomes the search
            // candidate.
            if (condition.MinAngle < angle && condition.Direction == (angle < 180))
            {
                AIActionTarget.SearchTargetID = pMinDistanceTargetController.AvatarGuid;
                return true;
            }

            return false;
        }

        private  bool checkAICondition(JAIActionCondition_CheckSkill condition)
        {
            // A skill passes only if it is in the cooldown table and its remaining time is 0;
            // skills never added to the table never pass.
            if (AISkillState._activeSkillParams.TryGetValue(condition.SkillKey, out int index))
            {
                //AI가 사용가능한 스킬 목록에 있고 쿨타임이 남아 있지 않은 상태
                if (AISkillState._activeSkillRemainTimeList[index] <= 0.0f)
                    return true;
            }

            return false;
        }

        private  bool checkAICondition(JAIActionCondition_CheckSkillType condition)
        {
            return false;
        }

        private  bool checkAICondition(JAIActionCondition_Random condition)
        {
            // OnceCheck marks the condition before rolling, so it is rolled at most once per chart
            // and reports false afterwards.
            if (condition.OnceCheck == true)
                AIActionState.SetConditionChecked(condition);

            // Percentage roll: Value 30 passes when the roll drawn from 0 to 100 is below 30.
            return JUtil.RandomRange(0, 100) < condition.Value;
        }

        private  bool checkAICondition(JAIActionCondition_CheckRunTimer condition)
        {
            // OnceCheck marks the condition before evaluating it, so even a false result is not
            // retried until the chart changes.
            if (condition.OnceCheck == true)
                AIActionState.SetConditionChecked(condition);

            var pState = AIActionState.GetConditionState(condition);

            pState.Timer = AIActionState.ConditionDeltaTime;

            // A new threshold is drawn on every check. With Min 2 and Max 4 and 3.5 seconds
            // elapsed, the check passes whenever the draw is below 3.5.
            float wantTime = JUtil.RandomRange(condition.MinValue, condition.MaxValue);

            if (wantTime < pState.Timer)
            {
                return true;
            }
            else if ((0 < condition.Cycle) && (condition.Cycle <= wantTime))
            {
                pState.Timer = 0f;
            }

            return false;
        }

        /// <summary>
        /// Runs the shared state checks against the current target; with no target every check
        /// fails. The SetTarget handling of CheckSelfStates does not apply here.
        /// </summary>
        private  bool checkAICondition(JAIActionCondition_CheckTargetStates condition)
        {
            return checkAICondition(condition, ActionTarget._targetAvatarController);
        }

        /// <summary>
        /// Shared state tests used for this avatar, the current target and other avatars;
        /// selfController is the avatar being tested. A few branches read this controller's own
        /// data instead, as noted below.
        /// </summary>
        private  bool checkAICondition(JAIActionCondition_CheckSelfStates condition, JAvatarActionScriptController selfController)
        {
            if (null == selfController)
                return false;

            switch (condition.StatesType)
            {
                case eActionScriptStateType.Hp:
                    {
                        // RateType converts HP to a truncated percentage of base HP. HP 450 of
                        // 1000 gives 45, which passes for Min 40 and Max 50 because the range
                        // excludes Min and includes Max.
                        int targetVal = condition.RateType == true ? (int)(((float)(selfController.NetData.HP) / (float)selfController.NetData.BaseStat.HP) * 100) : selfController.NetData.HP;

                        if (condition.MinValue < targetVal && targetVal <= condition.MaxValue)
                        {
                            return true;
                        }
                        break;
                    }
                case eActionScriptStateType.Damage:
                    {
                        // The damage-state test requires this avatar to have a target and, on a
                        // match, sets the one-shot bypass for the next RunAIAction.
                        if (ActionTarget._targetAvatarController != null)
                        {
                            if ((int)(selfController.AvatarStatus.DamageState) == condition.State)
                            {
                                AIActionState.IgnoreExecuteCheckResult = true;
                                return true;
                            }
                        }
                        break;
                    }
                case eActionScriptStateType.Jump:
                    {
                        // Passes when the ground flag differs from IsState, so IsState true tests
                        // for being airborne.
                        if (selfController.AvatarLocomotion.IsGround != condition.IsState)
                        {
                            return true;
                        }
                        break;
                    }
                case eActionScriptStateType.Attack:
                    {
                        //내 공격
                        if (null != Avatar)
                        {
                            bool bReturnValue = false;
                            // For self checks, the frame events of this controller's active chart
                            // are scanned. Among attack events already passed and executed, the
                            // result recorded for the last one in list order decides.
                            if (condition.ConditionType == eActionScriptAIConditionType.CheckSelfStates)
                            {
                                int currentFrame = AvatarAnimator.CurrentFrame;
                                var executed = AvatarAnimator.FrameEventInfo.FrameEventExecutedFlags;
                                var executedResults = AvatarAnimator.FrameEventInfo.FrameEventExecutedResults;

                                for (int i = 0; i < ActiveActionChart.FrameEvents.Count; ++i)
                                {
                                    var pFrameEvent = ActiveActionChart.FrameEvents[i];
                                    if (false == JGameUtil.FindActionIndex(NetData.DataInfo.ActionIndexHashCode, pFrameEvent.lstActionIndexHashCode))
                                        continue;

                                    if (pFrameEvent.Frame < currentFrame && executed[i] == true)
                                    {
                                        if (pFrameEvent.FrameEventType == eActionScriptFrameEventType.AttackNormal ||
                                            pFrameEvent.FrameEventType == eActionScriptFrameEventType.AttackChanneling ||
                                            pFrameEvent.FrameEventType == eActionScriptFrameEventType.AttackChannelingMonster ||
                                            pFrameEvent.FrameEventType == eActionScriptFrameEventType.AttackBomb)
                                        {
                                            bReturnValue = executedResults[i];
                                        }
                                    }
                                }

                                if (bReturnValue == true)
                                {
                                    AIActionState.IgnoreExecuteCheckResult = true;
                                    return bReturnValue;
                                }
                            }
                            else if (condition.ConditionType == eActionScriptAIConditionType.CheckTargetStates)
                            {
                                // For target checks, any passed and executed attack event of the
                                // tested avatar passes; recorded results are not consulted.
                                JAvatarAnimator animator = selfController.AvatarAnimator;
                                JActionChart actionChart = selfController.ActiveActionChart;
                                int currentFrame = animator.CurrentFrame;

                                var list = actionChart.FrameEvents;
                                var executed = animator.FrameEventInfo.FrameEventExecutedFlags;
                                for (int i = 0; i < list.Count; ++i)
                                {
                                    var pFrameEvent = list[i];
                                    if (false == JGameUtil.FindActionIndex(selfController.NetData.DataInfo.ActionIndexHashCode, pFrameEvent.lstActionIndexHashCode))
                                        continue;

                                    if (pFrameEvent.Frame < currentFrame && executed[i] == true)
                                    {
                                        if (pFrameEvent.FrameEventType == eActionScriptFrameEventType.AttackNormal ||
                                            pFrameEvent.FrameEventType == eActionScriptFrameEventType.AttackChanneling ||
                                            pFrameEvent.FrameEventType == eActionScriptFrameEventType.AttackChannelingMonster ||
                                            pFrameEvent.FrameEventType == eActionScriptFrameEventType.AttackBomb)
                                        {
                                            bReturnValue = true;
                                        }
                                    }
                                }

                                if (bReturnValue == true)
                                {
                                    AIActionState.IgnoreExecuteCheckResult = true;
                                    return bReturnValue;
                                }
                            }
                        }
                        break;
                    }
                case eActionScriptStateType.Sight:
                    {
                        // The observer is the current target for self checks and this avatar
                        // otherwise, falling back to the search candidate.
                        JAvatarActionScriptController pTargetToRun = null;

                        if (condition.ConditionType == eActionScriptAIConditionType.CheckSelfStates)
                            pTargetToRun = ActionTarget._targetAvatarController;
                        else
                            pTargetToRun = this;


                        if ((null == pTargetToRun))
                        {
                            pTargetToRun = CurrentField.FindAvatarActionScriptController(AIActionTarget.SearchTargetID);
                        }

                        if (null != pTargetToRun)
                        {
                            var runTargetPos = pTargetToRun.Position;

                            Vector3 posToThis = selfController.Position - runTargetPos;
                            Vector3 dirToThis = posToThis;
                            float tempLens = posToThis.GetLens();
                            dirToThis.y = 0;

                            posToThis.Normalize(); dirToThis.Normalize();

                            //이쪽을 바라보도록
                            float lensAngle = Mathf.Acos(Vector3.Dot(
                                    pTargetToRun.transform.forward, dirToThis)) *
                                Mathf.Rad2Deg;

                            // The angle between the observer's forward and the flat direction to
                            // the tested avatar is widened to 0–360 using the observer's right
                            // vector.
                            if (Vector3.Dot(pTargetToRun.transform.right, dirToThis) < 0)
                            {
                                lensAngle = 360 - lensAngle;
                            }

                            bool bCheckBlock = false;
                            if (condition.IsState == true)
                            {
                                posToThis *= -1;
                                // With IsState set, a terrain and object ray from the observer's
                                // head height along the negated offset, for the offset's full
                                // length, must not hit anything.
                                bCheckBlock = FieldPhysics.RaycastObject(new Ray(runTargetPos + (Vector3.up *
                                                            pTargetToRun.ActionScript.AvatarProperty.Height),
                                        posToThis), tempLens,
                                    eCollisionGroupMask.CCGM_RAY_TERRAIN_OBJECT, out Vector3 tempPos, out Vector3 tempNor, out float tempDis);
                            }

                            if (bCheckBlock == false)
                            {
                                // Passes when the angle lies outside the open range (MinValue,
                                // MaxValue): with 60 and 300, angles of 30 or 330 pass, giving a
                                // 60-degree cone either side of forward.
                                if (lensAngle <= condition.MinValue || condition.MaxValue <= lensAngle)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    break;
                case eActionScriptStateType.Action:
                    {
                        // The condition's raw state value is treated as an action status of the
                        // tested avatar.
                        if (selfController.IsActionStatus((eAvatarActionState)condition._State))
                            return true;
                    }
                    break;
                case eActionScriptStateType.Catch:
                    {
                        // Uses this controller's grab slots. IsState false tests the single slot
                        // at index State, while IsState true passes if any slot holds an avatar.
                        if (condition.IsState == false)
                        {
                            if (ActionGrab.TargetAvatarIDs[condition.State] != 0)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            int size = ActionGrab.TargetAvatarIDs.Count;
                            for (int i = 0; i < size; ++i)
                            {
                                if (ActionGrab.TargetAvatarIDs[i] != 0)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                    }
                    break;
                case eActionScriptStateType.Wall:
                    {
                        Vector3 LastCollisionNormal = CollisionDetector.GetLastCollisionNormal();
                        // Only normals whose components are all at least -10 are evaluated.
                        bool bInvalidNormal =
                            (-10 <= LastCollisionNormal.x && -10 <= LastCollisionNormal.y && -10 <= LastCollisionNormal.z);

                        if (bInvalidNormal == true)
                        {
                            // Passes when the normal is within 0.5 radians, about 28.6 degrees, of
                            // straight up.
                            if (Mathf.Acos(Vector3.Dot(LastCollisionNormal, new Vector3(0, 1, 0))) < 0.5f)
                            {
                                return true;
                            }
                        }
                    }
                    break;
                case eActionScriptStateType.SummonLimit:
                    {
                        // Passes while this controller has fewer summons than MaxValue.
                        if (ActionState.m_lstSummonedCharacterID.Count < condition.MaxValue)
                            return true;
                    }
                    break;
                case eActionScriptStateType.OrderWait:
                    {
                        if (GetAIObjectType() == eActionScript_AI_OBJECT_TYPE.AI_OBJECT_TYPE_PET)
                        {
                            if (condition.IsState == true)
                            {
                                return false;
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// On success with SetTarget, an enemy target is remembered as the previous target, the
        /// current AI chart name is memorised and this avatar's own guid becomes the search
        /// candidate. A chart with ReturnPrevTarget can later restore both in
        /// checkAIActionChartEnd.
        /// </summary>
        private  bool checkAICondition(JAIActionCondition_CheckSelfStates condition)
        {
            bool result = checkAICondition(condition, this);

            if (result)
            {
                if (condition.SetTarget == true)
                {
                    if (ActionTarget._targetAvatarController != null && ActionTarget._targetAvatarController.GetTeam() != GetTeam())
                        ActionTarget._prevTargetAvatarID = ActionTarget._targetAvatarController.AvatarGuid;

                    ActionState.m_pMemorizedActionChartName = ActiveAIActionChart.Name;
                    AIActionTarget.SearchTargetID = AvatarGuid;
                }

                return true;
            }

            return false;

        }

        private  bool checkAICondition(JAIActionCondition_CheckOurStates condition)
        {
            int resultCount = 0;

            ActionTarget._targetAvatarControllers.Clear();

            bool bResultReturen = resultCount != 0;
            if (bResultReturen == true && condition.SetTarget && ActionTarget._targetAvatarController != null && ActiveAIActionChart != null)
            {
                if (ActionTarget._targetAvatarController.GetTeam() != GetTeam())
                    ActionTarget._prevTargetAvatarID = ActionTarget._targetAvatarController.AvatarGuid;

                ActionState.m_pMemorizedActionChartName = ActiveAIActionChart.Name;
                AIActionTarget.SearchTargetID = ActionTarget._targetAvatarControllers.First().AvatarGuid;
            }
            return bResultReturen;
        }

        /// <summary>
        /// Tests every attackable enemy with the shared state checks and a 3D distance strictly
        /// inside (MinRange, MaxRange), collecting the matches in _targetAvatarControllers.
        /// </summary>
        private  bool checkAICondition(JAIActionCondition_CheckOtherStates condition)
        {
            bool returnValue = false;

            ActionTarget._targetAvatarControllers.Clear();

            float minDistance = 100000;
            foreach (JAvatarActionScriptController controller in CurrentField.AvatarActionScriptControls)
            {
                if (IsAttackable(controller, eActionTargetType.Enemy) == false)
                    continue;

                // When IncludeTarget is set, the current target is left out of the candidates.
                if (condition.IncludeTarget == true && controller == ActionTarget._targetAvatarController)
                    continue;

                bool tempReturnValue =
                    checkAICondition(condition as JAIActionCondition_CheckSelfStates, controller);

                if (false == tempReturnValue)
                    continue;

                Vector3 vecDistance = Position - controller.Position;
                float fDistance = vecDistance.magnitude;
                if (fDistance >= condition.MaxRange || fDistance <= condition.MinRange)
                    continue;

                // A match closer than every earlier one is inserted at the front, so the first
                // entry is always the nearest; distances 8, 5, 6 end up ordered 5, 8, 6.
                if (minDistance > fDistance)
                {
                    minDistance = fDistance;
                    ActionTarget._targetAvatarControllers.Insert(0, controller);
                }
                else
                {
                    ActionTarget._targetAvatarControllers.Add(controller);
                }

                returnValue = true;
            }

            // With SetTarget, the nearest match becomes the search candidate, and the current
            // chart name and enemy target are remembered as with CheckSelfStates.
            if (returnValue && condition.SetTarget)
            {
                if (ActionTarget._targetAvatarController.GetTeam() != GetTeam())
                    ActionTarget._prevTargetAvatarID = ActionTarget._targetAvatarController.AvatarGuid;

                ActionState.m_pMemorizedActionChartName = ActiveAIActionChart.Name;
                AIActionTarget.SearchTargetID = ActionTarget._targetAvatarControllers.First().AvatarGuid;
            }

            return returnValue;

        }

        private  bool checkAICondition(JAIActionCondition_CheckValue condition)
        {
            float fValue;
            // The stored float is truncated to int before comparing, and a missing variable fails.
            if (ScriptVariable._aiScriptVariables.TryGetValue(condition.NameCode, out fValue))
                return JActionBranch.ValueCompare(condition.m_OperationType, (int)fValue, condition.Value);

            return false;
        }

        private  bool checkAICondition(JAIActionCondition_CheckTutorialValue condition)
        {
            return false;
        }

        private  bool checkAICondition(JAIActionCondition_CheckEventValue condition)
        {
            return false;
        }

        private bool checkAICondition(JAIActionCondition_CheckFrame condition)
        {
            bool result = false;
            int currentFrame = AvatarAnimator.CurrentFrame;
            // FirstFrame follows the chart's first-frame flag, Range tests StartFrame to EndFrame
            // inclusive, and Frame tests for at least StartFrame.
            switch (condition.CheckType)
            {
                case JAIActionCondition_CheckFrame.eCheckType.FirstFrame:
                    result = AIActionState.IsAIActionChartFirstFrame;
                    break;
                case JAIActionCondition_CheckFrame.eCheckType.Range:
                    result = (condition.StartFrame <= currentFrame && currentFrame <= condition.EndFrame);
                    break;
                case JAIActionCondition_CheckFrame.eCheckType.Frame:
                    result = (condition.StartFrame <= currentFrame);
                    break;
            }

            // Once matched, the condition is marked checked and so passes at most once per chart.
            if (result == true)
                AIActionState.SetConditionChecked(condition);

            return result;
        }

        private bool checkAIActionExecute_RunAIAction_Move(JAIActionExecute_RunAIAction execute)
        {
            if (true == this.AvatarStatus.IsDead)
                return false;

            // The move chart is looked up by name hash. Only Owner moves need a living owner
            // avatar; every other case passes while alive.
            var moveAction = FindAIActionChart(execute.RunActionName) as JAIActionChart_Move;

            if (null != moveAction)
            {
                if (eAIActionChartMoveType.Owner == moveAction.AIMoveType)
                {
                    if (null == OwnerAvatar)
                        return false;
                }
            }             
      
            return true;
        }

        private bool checkAIActionExecute_RunAIAction_Attack()
        {
            if (true == this.AvatarStatus.IsDead)
                return false;

            // An attack can start without a target, or with a target in the NONE, CATCH or NORMAL
            // damage state.
            if (ActionTarget._targetAvatarController)
            {
                switch (ActionTarget._targetAvatarController.AvatarStatus.DamageState)
                {
                    case eAvatarDamageState.NONE:
                    case eAvatarDamageState.CATCH:
                    case eAvatarDamageState.NORMAL:
                        break;
                    default: return false;
                }
            }
            return true;
        }

        #endregion AISTATE_CONDITION

        #endregion AIEXECUTE

        #region AIACTIONCHART

        /// <summary>
        /// Resets the cross-controller execute counter that limits how many executes fire before
        /// the next reset.
        /// </summary>
        public  static void InitFrameExecuteCount()
        {
            JAvatarActionScriptAIController.NAIActionState.s_AIFrameExecuteCount = 0;
        }

        // FIND/////////////////////////////////////////////////////////////
        public  JAIActionChart FindAIActionChart(string pSzChartName)
        {
            // Names are hashed with the same ComputeHashCode used when charts are loaded, so
            // lookups by name and by code agree.
            int hashcode = JGameUtil.ComputeHashCode(pSzChartName);

            return FindAIActionChart(hashcode);
        }

        public  JAIActionChart FindAIActionChart(int uiHashcode)
        {
            JAIActionChart value;

            // Hash 0 stands for "no chart" and always returns null.
            if (uiHashcode != 0 && AIActionManager.AIActionCharts.TryGetValue(uiHashcode, out value))
            {
                return value;
            }

            return null;
        }

        public  JAIActionChart FindBaseAIActionChart()
        {
            // Prefers the chart named "Start_Action" and falls back to the WAIT base chart.
            JAIActionChart value = FindAIActionChart("Start_Action");

            if (null != value)
                return value;
            return AIActionManager.BaseAIActionChart;
        }

        public override bool ResetAIActionChartList(bool bCheckData = true)
        {
            AIActionManager.AIActionCharts.Clear();
            // The dictionary is rebuilt from the action script; optional validation then resolves
            // name references to codes.
            _actionScript.GetAiActionChartList(ref AIActionManager.AIActionCharts);
		
            if (bCheckData == true && CheckLoadAIActionChart() == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Turns chart name references into hash codes once at load and validates them. A missing
        /// end or run target fails the load, while a missing execute target is only logged.
        /// </summary>
        public bool CheckLoadAIActionChart()
        {
            foreach (JAIActionChart pChart in AIActionManager.AIActionCharts.Values)
            {
                if (false == String.IsNullOrEmpty(pChart.EndAIActionName))
                {
                    pChart.EndAIActionCode = JGameUtil.ComputeHashCode(pChart.EndAIActionName);
                    if (FindAIActionChart(pChart.EndAIActionCode) == null)
                    {
                        JLogger.WriteError("AI[{0}]액션 종료시 수행 액션명[{1}]을 찾을수 없습니다.({2})", pChart.Name, pChart.EndAIActionName, _actionScript.Filename);
                        return false;
                    }
                }

                if (false == String.IsNullOrEmpty(pChart.RunActionName))
                {
                    pChart.RunActionChartCode = JGameUtil.ComputeHashCode(pChart.RunActionName);
                    if (FindActionChart(pChart.RunActionChartCode) == null)
                    {
                        JLogger.WriteError("AI[{0}]액션 수행시(StartAIActionChart) 수행 액션명[{1}]을 찾을수 없습니다.({2})", pChart.Name, pChart.RunActionName, _actionScript.Filename);
                        return false;
                    }
                }

                for (int i = 0; i < pChart.Executes.Count; i++)
                {
                    if (pChart.Executes[i].ExecuteType == eActionScriptAI_ActionExecute.RunAIAction)
                    {
                        JAIActionExecute_RunAIAction exe = pChart.Executes[i] as JAIActionExecute_RunAIAction;
                        // Executes filtered out by action index for this avatar are left without
                        // resolved codes.
                        if (false == JGameUtil.FindActionIndex(NetData.DataInfo.ActionIndexHashCode, exe.lstActionIndexHashCode))
                            continue;

                        exe.RunAIActionCode = JGameUtil.ComputeHashCode(exe.RunActionName);
                        // The fail code is computed only when a fail name is present; otherwise it
                        // keeps its existing value.
                        if (exe.FailActionName != null)
                        {
                            exe.FailAIActionCode = JGameUtil.ComputeHashCode(exe.FailActionName);
                        }

                        if (FindAIActionChart(exe.RunAIActionCode) == null)
                        {
                            JLogger.WriteError("AI[{0}]액션수행({1}번째 Execute) AI액션명[{2}]을 찾을수 없습니다.({3})",
                                pChart.Name, i + 1, exe.RunActionName, _actionScript.Filename);
                        }
                    }
                }
            }
		
            // With no charts at all, no base chart is set and the load still succeeds.
            if (AIActionManager.AIActionCharts.Count > 0)
            {
                AIActionManager.BaseAIActionChart = FindAIActionChart(JGameUtil.ComputeHashCode("WAIT"));
                if (AIActionManager.BaseAIActionChart == null)
                {
                    JLogger.WriteError("기본AI액션 (WAIT)가 존재하지 않습니다.({0})", _actionScript.Filename);
                    return false;
                }

                // NPC characters are also checked for a DAMAGE chart, and its absence is logged.
                if (AvatarStatus.NetData.DataInfo.IsNPCCharacter)
                {
                    List<string> actionList = new List<string>();
                    actionList.Add("DAMAGE");

                    CheckAIActionList(actionList);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false at the first name that has no chart, after logging it.
        /// </summary>
        private bool CheckAIActionList(List<string> actionList)
        {
            for (int i = 0; i < actionList.Count; ++i)
            {
                if (FindAIActionChart(actionList[i]) == null)
                {
                    JLogger.WriteError("기본 AI 액션[{0}]을 찾을수 없습니다. ({1})", actionList[i], _actionScript.Filename);
                    return false;
                }
            }

            return true;
        }

        // AIACTIONCHART 변경/////////////////////////////////////////////////
        public  bool ChangeAIActionChart(JAIActionChart pAIActionChart, int iBlendtime = 0, bool bSendNet = true)
        {
            // A dead avatar or a null chart never switches.
            if (AvatarStatus.DeadState.m_bDead || pAIActionChart == null )
            {

                return false;
            }

            // Re-entering WAIT while already in WAIT is refused; any other chart can restart
            // itself, which MoveArea uses to re-issue its path.
            if (ActiveAIActionChart != null && ActiveAIActionChart == pAIActionChart && ActiveAIActionChart.Name =="WAIT")
                return false;

            AIActionState.AIActionStartTime = Time.time;

            // A pending next target is moved into the search candidate so the start handler adopts
            // it as the real target.
            if (AIActionTarget.NextTargetID != 0)
                AIActionTarget.SearchTargetID = AIActionTarget.NextTargetID;

            var nextTargetID = ActionTarget._targetAvatarID;
            // When the start handler fails, the active chart stays unchanged and the target
            // captured before the start is restored. Some handlers have already switched to the
            // base chart themselves before returning false.
            if (startAIActionChartMain(pAIActionChart) == false)
            {
                ChangeTargetID(nextTargetID, ProcessControlID, true);
                return false;
            }

            // State is committed only after a successful start: first-frame flag, active chart,
            // cleared queue and cleared next target.
            AIActionState.IsAIActionChartFirstFrame = true;
            AIActionState.ActiveAIActionChart = pAIActionChart;
            AIActionState.NextAIActionChartHashOnEndAction = 0;
            AIActionTarget.NextTargetID = 0;

            AvatarLocomotion.SettingPhysics.UseGravity = pAIActionChart.Gravity;

            // Must follow the assignment above because it sizes the flags from the new active
            // chart.
            AIActionState.ResetAIActionExecuteList();

            // A switch to any non-Damage chart leaves the damage state.
            if (eAvatarDamageState.NONE != AvatarStatus.DamageState && pAIActionChart.AIActionChartType != eAIActionChartType.Damage)
                AvatarStatus.DamageState = eAvatarDamageState.NONE;

            //ActionChart도 연동해서 변경되는게 필요하다.
            if (ActiveAIActionChart.RunActionChartCode != 0 &&
                ActiveActionChart.Hashcode != ActiveAIActionChart.RunActionChartCode)
            {
                // ActionChart 변경.
                if (ChangeActionChart(ActiveAIActionChart.RunActionChartCode, true, iBlendtime))
                {
                    // The linked action chart is switched only if the AI chart names one that is
                    // not already active, and the debug drawing follows only a successful switch.
                    changeActionChartImpl_DrawDebugInfo();
                }
            }

            //AI 변화를 외부 플레이어에게 알려준다.
            if (bSendNet == true && HasControlAuthority == true)
            {
                // Only authoritative monster, event and trap characters broadcast, and only when
                // bSendNet is set. The message carries the chart hash, action status, position,
                // path destination, rotation and blend, and the broadcast anchor resets.
                if (Avatar.IsMonsterCharacter == true || Avatar.IsEventCharacter == true || Avatar.IsGMKTrapCharacter  == true)
                {
                    JMESSAGE_SET_AI_ACTION pData = new JMESSAGE_SET_AI_ACTION(Guid,
                        ActiveAIActionChart.Hashcode, (int)ActionStatus, Position, PathFinder.Destination,
                        AvatarLocomotion.TargetLocalRotationY,
                        iBlendtime);

                    JEventHandler.ExecuteNetworkEvent<JMESSAGE_SET_AI_ACTION>(JGameEvents.OnMessageType_SetAIAction, pData);
                    JEventHandler.ExecuteEvent<long, Vector3, float, int>(JGameEvents.OnProcessClientParam4Type_MoveAI,
                        Guid, Position, AvatarLocomotion.TargetLocalRotationY, ActiveAIActionChart.Hashcode);
                    AILocomotion.m_prevNetworkPosition = Position;
                }
                    
            }
            return true;
        }

        /// <summary>
        /// Applies a received chart change without re-broadcasting. The sender's action status
        /// overrides whatever the start handler set. Positions more than three avatar widths away
        /// in XZ move smoothly and closer ones snap: with width 1, 2.5 snaps and 4 moves smoothly.
        /// </summary>
        public  bool ChangeAIActionChart(JMESSAGE_SET_AI_ACTION pData)
        {
            if (ChangeAIActionChart(pData.m_uiAIActionCode, pData.m_iBlendTime, false) == false)
            {
                return false;
            }

            SetActionStatus((eAvatarActionState)pData.m_dwActionStatus);

            if (JUtil.DistanceXZ(Position, pData.m_vecPostion) > Avatar.AvatarWidth * 3)
            {
                AvatarLocomotion.SmoothMove(pData.m_vecPostion);
            }
            else
            {
                Position = pData.m_vecPostion;
            }

            AvatarLocomotion.RotationY = pData.m_fRotationY;

            // Path finding toward the sender's destination keeps movement in step with the sender.
            PathFinder.FindPath(pData.m_vecTargetPostion);

            return true;
        }

        /// <summary>
        /// Unknown codes, including 0, return false without touching state.
        /// </summary>
        public  bool ChangeAIActionChart(int uiAIActionChartCode, int iBlendtime = 0, bool bSendNet = true)
        {
            var value = FindAIActionChart(uiAIActionChartCode);

            return (null != value) && ChangeAIActionChart(value, iBlendtime, bSendNet);
        }

        //AIActionChart를 변경한다 (end action chart가 끝나면) -> 기존 ChangeAIActionChart로 그다음 액션을 지정
        public  void SetNextAIActionChartOnEndAction(int uiHashCodeAIAction, int iBlendtime = 0, long uidTarget = 0)
        {
            // Queuing a chart blocks every execute until checkAIActionChartEnd consumes it; the
            // target ID takes effect at that next switch.
            AIActionState.NextAIActionChartHashOnEndAction = uiHashCodeAIAction;
            AIActionState.NextMotionBlendTime = iBlendtime;
            AIActionTarget.NextTargetID = uidTarget;
        }

        public override void SetActionStatus(eAvatarActionState status)
        {
            // A fresh mask starting at 1 gets the status applied, so earlier status bits never
            // carry over.
            int wMask = 1;

            JBitMask.SetMask(ref wMask, (int)status);

            //내 바뀐 기록..
            ActionStatus = (eAvatarActionState)wMask;

            // Entering the damage status switches to the DAMAGE chart locally, without a
            // broadcast.
            if (IsActionStatus(eAvatarActionState.CAS_DAMAGE))
            {
                ChangeAIActionChart(FindAIActionChart("DAMAGE"), 0, false);
            }
        }

        //AI 오더 처리/////////////////////////////////////////////////////////////
        public  void SetParentOrder(string strOrderAIChart, Vector3 vecTargetPosition, long TargetCharacterID, float fTargetRotation)
        {
            // Unknown chart names are ignored; such an order uses no blend and does not wait for
            // the action to end.
            JAIActionChart pAIActionChart = FindAIActionChart(strOrderAIChart);
            if (pAIActionChart == null)
                return;

            NParentOrder pTempOrder = new NParentOrder();

            pTempOrder.AIActionChart = pAIActionChart;
            pTempOrder.TargetCharacterID = TargetCharacterID;
            pTempOrder.TargetPosition = vecTargetPosition;
            pTempOrder.TargetRotation = fTargetRotation;

            ParentOrders.Add(pTempOrder);
        }

        /// <summary>
        /// Resolves a parameter name to an action name through the first matching entry of the
        /// script's order list. An unknown parameter or chart queues nothing.
        /// </summary>
        public  void SetParentOrderByParam(string strParam, bool bWaitEndAction, int iBlendTime, long uIDTarget)
        {
            string strAction = "";
            for (int i = 0; i < _actionScript.lstAIOrderParamList.Count; i++)
            {
                if (_actionScript.lstAIOrderParamList[i].strName == strParam)
                {
                    strAction = _actionScript.lstAIOrderParamList[i].strAction;
                    break;
                }
            }
            if (strAction.Length > 0)
            {
                JAIActionChart pAIActionChart = FindAIActionChart(strAction);
                if (pAIActionChart == null)
                    return;

                NParentOrder pTempOrder = new NParentOrder();

                pTempOrder.AIActionChart = pAIActionChart;
                pTempOrder.TargetCharacterID = uIDTarget;
                pTempOrder.BlendTime = iBlendTime;
                pTempOrder.WaitEndAction = bWaitEndAction;

                ParentOrders.Add(pTempOrder);
            }
        }
        #endregion AIACTIONCHART

        /// <summary>
        /// Adds threat from targetID and may retarget to the highest-threat enemy. Self, missing,
        /// dead, non-enemy and excluded sources are ignored.
        /// </summary>
        public  void AddThreat(long targetID, int uiThreat)
        {
            if (targetID == AvatarGuid)
                return;

            var target = CurrentField.FindAvatarActionScriptController(targetID);

            if (null == target || target.AvatarStatus.IsDead
                || false == IsAttackable(target, eActionTargetType.Enemy) || target.ActionScript.ActionOption.ExcludeTargeting == true)
                return;

            int iThreatCount = TargetThreats.Count;
            bool bFound = false;
            int iMaxThreat = 0;
            long uidMaxThreatTargetID = 0;
            // Entries whose avatar is gone, dead or no longer an enemy stay in the list but are
            // skipped for both accumulation and the maximum.
            for (int i = 0; i < iThreatCount; ++i)
            {
                target = CurrentField.FindAvatarActionScriptController(TargetThreats[i].Guid);
                if ( null == target )
                {
                    continue;
                }
                if (target ) 
                {
                    if (target.AvatarStatus.IsDead == true)
                        continue;
                }

                if (false == IsAttackable(target, eActionTargetType.Enemy))
                    continue;
                if (TargetThreats[i].Guid == targetID)
                {
                    TargetThreats[i].Threat += uiThreat;
                    bFound = true;
                }
                // Tracks the strict maximum: with A at 10 and B at 4, adding 7 to B makes B, at
                // 11, the maximum.
                if (iMaxThreat < TargetThreats[i].Threat)
                {
                    uidMaxThreatTargetID = TargetThreats[i].Guid;
                    iMaxThreat = TargetThreats[i].Threat;
                }
            }
            if (false == bFound)
            {
                NThreat pThreat = new NThreat();
                pThreat.Guid = targetID;
                pThreat.Threat = uiThreat;
                TargetThreats.Add(pThreat);

                // A new entry becomes the maximum only if strictly greater, so a new 10 against an
                // existing 10 does not take over.
                if (iMaxThreat < uiThreat)
                {
                    uidMaxThreatTargetID = targetID;
                }
            }

            // Threat is recorded even when the chart ignores threat; only the retargeting is
            // skipped.
            if (null == ActiveAIActionChart || ActiveAIActionChart.IgnoreThreat == true)
                return;

            // Retargeting requires a different top target, more than 3 seconds since the last
            // change, and authority.
            if (0 != uidMaxThreatTargetID &&
                (ActionTarget._targetAvatarController == null || ActionTarget._targetAvatarController
                                                                  .AvatarGuid != uidMaxThreatTargetID) &&
                AIActionTarget.ChangeTargetTime > 3.0f && HasControlAuthority == true)
            {
                target = CurrentField.FindAvatarActionScriptController(uidMaxThreatTargetID);
                if (null != target && target.AvatarStatus.IsDead == false)
                {
                    long processid = ProcessControlID;
                    if (null != target && target.HasControlAuthority)
                    {
                        processid = target.AvatarGuid;
                    }
                    JLogger.WriteFormat("ChangeProcess({0}). AddThreat", Guid);
                    ChangeTargetID(uidMaxThreatTargetID, processid, true);
                }
            }
        }

        public  void SetThreat(long targetID, int dwThreat)
        {
            int iThreatCount = TargetThreats.Count;
            bool bFound = false;
            for (int i = 0; i < iThreatCount; ++i)
            {
                if (TargetThreats[i].Guid == targetID)
                {
                    TargetThreats[i].Threat = dwThreat;
                    bFound = true;
                    break;
                }
            }
            if (false == bFound)
            {
                NThreat pThreat = new NThreat();
                pThreat.Guid = targetID;
                pThreat.Threat = dwThreat;
                TargetThreats.Add(pThreat);
            }
        }

        #region STARTAIACTIONCHART

        // AIActionChart 상태 변경//////////////////////////////////////////////
        private  bool startAIActionChartMain(JAIActionChart pAIActionChart, bool bIsProcessControl = true)
        {
            // Common preparation for every start, followed by dispatch by chart type; the return
            // value decides whether ChangeAIActionChart commits the switch.
            if (null == pAIActionChart)
                return false;

            AIActionTarget.CheckRunTargetTime = 0;
            AIActionState.RunTimer = pAIActionChart.StartTimer;
            AIActionState.ConditionDeltaTime = 0.0f;
            AvatarLocomotion.SettingMotor.RotationSpeed = 100.0f;

            if (ActionTarget._targetAvatarID != 0)
            {
                ActionTarget._targetAvatarController = CurrentField.FindAvatarActionScriptController(ActionTarget._targetAvatarID);
            }
            //이놈은 컨트롤 옮겨진 대상이면 가져온다. (타겟, 컨트롤)
            if (bIsProcessControl == true && HasControlAuthority == true)
            {
                // A pending search candidate becomes the target, and process control moves to it
                // only when it is a player object; the candidate is then cleared.
                if (0 != AIActionTarget.SearchTargetID && AIActionTarget.SearchTargetID != ActionTarget._targetAvatarID)
                {
                    var controller = CurrentField.FindAvatarActionScriptController(AIActionTarget.SearchTargetID);
                    long processID = ProcessControlID;
                    if (null != controller && controller.IsPlayerObjectType)
                        processID = controller.AvatarGuid;
                    JLogger.WriteFormat("ChangeProcess({0}), StartAIActionChart\n", Guid);
                    ChangeTargetID(AIActionTarget.SearchTargetID, processID, true);
                    AIActionTarget.SearchTargetID = 0;
                }
            }

            switch (pAIActionChart.AIActionChartType)
            {
                case eAIActionChartType.Wait: return startAIActionChart(pAIActionChart as C9AIActionChart_Wait, bIsProcessControl);
                case eAIActionChartType.WaitOrder: return startAIActionChart(pAIActionChart as C9AIActionChart_WaitOrder, bIsProcessControl);
                case eAIActionChartType.Move: return startAIActionChart(pAIActionChart as JAIActionChart_Move, bIsProcessControl);
                case eAIActionChartType.Attack: return startAIActionChart(pAIActionChart as C9AIActionChart_Attack, bIsProcessControl);
                case eAIActionChartType.AttackWaitWalk: return startAIActionChart(pAIActionChart as C9AIActionChart_AttackWaitWalk, bIsProcessControl);
                case eAIActionChartType.Damage: return startAIActionChart(pAIActionChart as C9AIActionChart_Damage, bIsProcessControl);
                case eAIActionChartType.FlyTurning: return startAIActionChart(pAIActionChart as C9AIActionChart_FlyTurning, bIsProcessControl);
                case eAIActionChartType.FlyTarget: return startAIActionChart(pAIActionChart as C9AIActionChart_FlyTarget, bIsProcessControl);
                case eAIActionChartType.Skill: return startAIActionChart(pAIActionChart as C9AIActionChart_Skill, bIsProcessControl);
                case eAIActionChartType.Order: return startAIActionChart(pAIActionChart as C9AIActionChart_Order, bIsProcessControl);
                case eAIActionChartType.ToCelling: return startAIActionChart(pAIActionChart as C9AIActionChart_ToCelling, bIsProcessControl);
                case eAIActionChartType.AirMoving: return startAIActionChart(pAIActionChart as C9AIActionChart_AirMoving, bIsProcessControl);
                case eAIActionChartType.Threat: return startAIActionChart(pAIActionChart as C9AIActionChart_Threat, bIsProcessControl);
                case eAIActionChartType.LandTarget: return startAIActionChart(pAIActionChart as C9AIActionChart_LandTarget, bIsProcessControl);
                case eAIActionChartType.Teleport: return startAIActionChart(pAIActionChart as C9AIActionChart_Teleport, bIsProcessControl);
                case eAIActionChartType.MoveJump: return startAIActionChart(pAIActionChart as C9AIActionChart_MoveJump, bIsProcessControl);
                case eAIActionChartType.Evasion: return startAIActionChart(pAIActionChart as C9AIActionChart_Evasion, bIsProcessControl);
                case eAIActionChartType.Defence: return startAIActionChart(pAIActionChart as C9AIActionChart_Defence, bIsProcessControl);
                default: break;
            }
            // Chart types without a start handler always start successfully.
            return true;
        }

        /// <summary>
        /// Clears the path, sets look-at from the chart except for Direct rotation, and enters WAIT
        /// status.
        /// </summary>
        private  bool startAIActionChart(C9AIActionChart_Wait aiActionChart, bool bIsProcessControl)
        {
            PathFinder.ClearPath();

            AvatarLocomotion.SettingMovement.UsingLookAtTarget = aiActionChart.LookAtTarget;
            if (aiActionChart.RotType == eAIActionChartRotType.Direct)
            {
                AvatarLocomotion.SettingMovement.UsingLookAtTarget = false;
            }

            SetActionStatus(eAvatarActionState.CAS_WAIT);

            return true;
        }

        /// <summary>
        /// Same preparation as a Wait chart.
        /// </summary>
        private  bool startAIActionChart(C9AIActionChart_WaitOrder aiActionChart, bool bIsProcessControl)
        {
            PathFinder.ClearPath();

            AvatarLocomotion.SettingMovement.UsingLookAtTarget = aiActionChart.LookAtTarget;
            if (aiActionChart.RotType == eAIActionChartRotType.Direct)
            {
                AvatarLocomotion.SettingMovement.UsingLookAtTarget = false;
            }

            SetActionStatus(eAvatarActionState.CAS_WAIT);

            return true;
        }

        /// <summary>
        /// Computes a destination from the move type and requests a path to it; RotationOnly only
        /// turns in place.
        /// </summary>
        private  bool startAIActionChart(JAIActionChart_Move aiActionChart, bool bIsProcessControl)
        {
            eAIActionChartMoveType moveType = aiActionChart.AIMoveType;

            Vector3 vecTargetPosition = PathFinder.Destination;

            bool isMove = true;
            switch (moveType)
            {
                case eAIActionChartMoveType.Target:
                    {
                        // Without a target, the base chart is started with blend 5 and no
                        // broadcast, and this start fails.
                        if (null == TargetAvatarController)
                        {
                            ChangeAIActionChart(AIActionManager.BaseAIActionChart, 5, false);
                            return false;
                        }

                        // A self target clears the path and succeeds without moving.
                        if (TargetAvatarController == this)
                        {
                            PathFinder.ClearPath();
                            return true;
                        }

                        // The stop distance is a random value in [MinRange, MaxRange] plus the
                        // target's width minus 1, so Min 2, Max 4 and width 1.5 give 2.5 to 4.5.
                        float distance = JUtil.RandomRange(aiActionChart.MinRange, aiActionChart.MaxRange) +
                                         TargetAvatarController.Avatar.AvatarWidth - 1.0f;
                        var dir = JUtil.MakeDirectionXZ(Position, TargetAvatarController.Position);
                        vecTargetPosition = TargetAvatarController.Position - (dir * distance);
                    }
                    break;
                case eAIActionChartMoveType.Owner:
                    {
                        if (null == OwnerAvatar)
                        {
                            ChangeAIActionChart(AIActionManager.BaseAIActionChart, 5, false);
                            return false;
                        }

                        float distance = JUtil.RandomRange(aiActionChart.MinRange, aiActionChart.MaxRange) +
                                         OwnerAvatar.AvatarWidth - 1.0f;
                        var dir = JUtil.MakeDirectionXZ(Position, OwnerAvatar.Position);

                        vecTargetPosition = OwnerAvatar.Position - (dir * distance);
                    }
                    break;
                case eAIActionChartMoveType.SpawnArea:
                    vecTargetPosition = Avatar.OriginPosition;
                    break;
                case eAIActionChartMoveType.MoveArea:
                    {
                        // A missing zone area fails the start.
                        var area = CurrentField.FindZoneArea(aiActionChart.AreaIndex);
                        if (null == area)
                            return false;
                        vecTargetPosition = area.vecPosition;
                    }
                    break;
                case eAIActionChartMoveType.Random:
                    {
                        PathFinder.ClearPath();

                        // The random destination is an XZ offset from the current position built
                        // from a radius drawn in [MinRange, MaxRange].
                        float rand = JUtil.RandomRange(aiActionChart.MinRange, aiActionChart.MaxRange);
                        Vector3 diff = JUtil.RandomVectorXZ(rand, rand);
                        vecTargetPosition = Position + diff;
                    }
                    break;
                case eAIActionChartMoveType.RunAway://도망
                    {
                        // Runs away to a point offset randomly by MinRange from the current path
                        // destination.
                        vecTargetPosition = PathFinder.Destination + JUtil.RandomVectorXZ(aiActionChart.MinRange);
                    }
                    break;
                case eAIActionChartMoveType.RotationOnly:
                    {
                        isMove = false;
                        // The rotation speed is taken as absolute, and isMove false skips the path
                        // request below.
                        AvatarLocomotion.SettingMotor.RotationSpeed = Mathf.Abs(aiActionChart.RotationSpeed);
                        PathFinder.ClearPath();
                        break;
                    }
                default:
                    break;
            }

            if (isMove == true)
            {
                PathFinder.CurvedPath = ActionScript.PathFinding.UsingCurvedPath || aiActionChart.CurvedPath;
                // The path finder reports through this callback. Success enters MOVE status with
                // the chart's speeds and resets the failure count.
                PathFinder.FindPath(vecTargetPosition, new Action<ePathFindingResult>((result) =>
                {
                    if (result != ePathFindingResult.Fail)
                    {
                        SetActionStatus(eAvatarActionState.CAS_MOVE);

                        ActionLocomotionState.Movement = aiActionChart.MoveSpeed;
                        AvatarLocomotion.SettingMotor.RotationSpeed = aiActionChart.RotationSpeed;
                        AILocomotion.m_iNoFindPath = 0;
                    }
                    else
                    {
                        // Failure pushes the next scan back by 0.5 to 1 second and records the
                        // target as unreachable.
                        AIActionManager.AIActionUpdateTime -= JUtil.RandomRange(0.5f, 1f);

                        AILocomotion.m_iNoFindPath++;

                        // Records the current target, if any, as unreachable.
                        // TargetAvatarController may be null for non-target moves.
                        if (null != TargetAvatarController)
                            AIActionTarget.SkipTargetControlID.AddUnique(TargetAvatarController.AvatarGuid);

                        int dwMinCountToResetTarget = 5;

                        // After five consecutive failures on a Target move with authority, a
                        // different target is chosen.
                        if (moveType == eAIActionChartMoveType.Target &&
                            bIsProcessControl &&
                            HasControlAuthority &&
                            AILocomotion.m_iNoFindPath >= dwMinCountToResetTarget)
                        {
                            findNewTargetAvatar();
                        }
                    }
                }));
            }

            // Look-at is applied after the path request, and Direct rotation turns it off.
            AvatarLocomotion.SettingMovement.UsingLookAtTarget = aiActionChart.LookAtTarget;
            if (aiActionChart.RotType == eAIActionChartRotType.Direct)
            {
                AvatarLocomotion.SettingMovement.UsingLookAtTarget = false;
            }

            return true;
        }

        private  bool startAIActionChart(C9AIActionChart_FlyTurning aiActionChart, bool bIsProcessControl)
        {
            if (bIsProcessControl)
            {
                float distance = JUtil.RandomRange(aiActionChart.MinRange, aiActionChart.MaxRange);
                float zdist;
                int tries = 0;
                // When measured from the spawn point, tries up to 10 random points for one that lies
                // at least 700 from the current position. The point is computed and then not used.
                do
                {
                    Vector3 dir;
                    dir.x = JUtil.RandomRange(-50f, 50f);
                    dir.z = JUtil.RandomRange(-50f, 50f);
                    dir.y = 0;
                    dir = dir.normalized;

                    var fromPosition = aiActionChart.BasePosMove ? Avatar.OriginPosition : Position; // 기준 위치 포인트
                    fromPosition = new Vector3(fromPosition.x + (dir.x * distance), fromPosition.y, fromPosition.z + (dir.z * distance));
                    var targetPosition = Position;

                    zdist = Vector3.Distance(fromPosition, targetPosition);
                } while (zdist < 700 && aiActionChart.BasePosMove && ++tries < 10);
            }
            // Both modes end in FLY status with the chart's move speed.
            SetActionStatus(eAvatarActionState.CAS_FLY);
            ActionLocomotionState.Movement = aiActionChart.MoveSpeed;

            return true;
        }

        /// <summary>
        /// Fails without a target; otherwise enters FLY status with the chart's speed.
        /// </summary>
        private  bool startAIActionChart(C9AIActionChart_FlyTarget aiActionChart, bool bIsProcessControl)
        {

            if (null == TargetAvatarController)
                return false;


            SetActionStatus(eAvatarActionState.CAS_FLY);
            ActionLocomotionState.Movement = aiActionChart.MoveSpeed;

            return true;
        }

        private  bool startAIActionChart(C9AIActionChart_ToCelling aiActionChart, bool bIsProcessControl)
        {

            return false;
        }

        /// <summary>
        /// The floating goal is the current position plus AddMove, with gravity off. The status
        /// ends as FLY, and the chart ends once the goal is within 0.15 or less than 0.1 remains
        /// vertically.
        /// </summary>
        private  bool startAIActionChart(C9AIActionChart_AirMoving aiActionChart, bool bIsProcessControl)
        {
            SetActionStatus(eAvatarActionState.CAS_MOVE);
            AvatarStatus.FlyState.FloatingMove = true;
            AvatarStatus.FlyState.FloatingPosition = Position + aiActionChart.AddMove;

            ActionLocomotionState.Movement = aiActionChart.MoveSpeed;
            AvatarLocomotion.SettingPhysics.UseGravity = false;

            SetActionStatus(eAvatarActionState.CAS_FLY);
            return true;
        }

        private bool startAIActionChart(C9AIActionChart_LandTarget aiActionChart, bool bIsProcessControl)
        {
            // Fails without a target and succeeds without moving when the target is itself.
            if (null == TargetAvatarController)
                return false;
            if (TargetAvatarController == this)
                return true;

            if (bIsProcessControl)
            {
                Vector3 vecTargetPosition = PathFinder.Destination;

                float distance = JUtil.RandomRange(aiActionChart.MinRange, aiActionChart.MaxRange) +
                                 TargetAvatarController.Avatar.AvatarWidth - 1.0f;

                float randomAngle = JUtil.RandomRange(-(Mathf.PI / 2.0f), (Mathf.PI / 2.0f));
                // The landing spot lies at the random stop distance from the target with a random
                // angle of up to half pi either way, and is snapped to ground height.
                vecTargetPosition = GetTargetPositionCalcLens(Position, TargetAvatarController.Position, distance, randomAngle);
                vecTargetPosition.y = CurrentField.GetGroundHeight(vecTargetPosition);
                PathFinder.FindPath(vecTargetPosition);

                ActionLocomotionState.Movement = aiActionChart.MoveSpeed;

                var dir = PathFinder.Destination - Position;
                dir.y = 0; dir.Normalize(); dir.y = 1;
                // Two floating waypoints are built: up and forward from the start, then up and
                // back from the destination. A flat direction of (1,0,0) gives Position +
                // (300,300,0) and Destination + (-300,300,0).
                AvatarStatus.FlyState.FloatingPosition = Position + dir * 300.0f;

                dir.y = -1;
                AvatarStatus.FlyState.FloatingPosition2 = PathFinder.Destination - dir * 300.0f;

                AvatarStatus.FlyState.FloatingMove = true;

                SetActionStatus(eAvatarActionState.CAS_MOVE);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves instantly when a position is found, otherwise fails. Non-process-control starts
        /// fail, and a self target with ByTarget succeeds without moving.
        /// </summary>
        private  bool startAIActionChart(C9AIActionChart_Teleport aiActionChart, bool bIsProcessControl)
        {
            if (aiActionChart.ByTarget && TargetAvatarController == this)
                return true;

            if (bIsProcessControl)
            {
                Vector3 vecTargetPosition = Vector3.zero;

                bool unobstructedPositionResult = false;
                // ByParent uses the closest unobstructed position beside the parent. ByTarget with
                // MaxRange 0 or MaxRange ≥ MinRange uses the closest unobstructed position beside
                // the target.
                if (aiActionChart.ByParent && Avatar.m_ParentID != 0)
                {
                    JAvatar avatar = CurrentField.FindAvatar(Avatar.m_ParentID);
                    if (avatar != null)
                    {
                        unobstructedPositionResult = CurrentField.GetClosestUnobstructedPosition(Avatar, avatar, ref vecTargetPosition);
                    }
                }
                else if (aiActionChart.ByTarget && ActionTarget._targetAvatarID != 0)
                {
                    JAvatar avatar = CurrentField.FindAvatar(ActionTarget._targetAvatarID);
                    if (avatar != null)
                    {
                        var targetPos = avatar.Position;

                        if (aiActionChart.MaxRange == 0)    // Max 0 Min IGNORE...
                        {
                            unobstructedPositionResult = CurrentField.GetClosestUnobstructedPosition(Avatar, avatar, ref vecTargetPosition);
                        }
                        else if (aiActionChart.MaxRange >= aiActionChart.MinRange)
                        {
                            float randomAngle = JUtil.RandomRange(0f, 360f);

                            float distance = JUtil.RandomRange(aiActionChart.MinRange, aiActionChart.MaxRange);
                            Vector3 vec = new Vector3(0, 0, 1).RotateY(randomAngle) * distance;

                            unobstructedPositionResult = CurrentField.GetClosestUnobstructedPosition(Avatar, avatar, ref vecTargetPosition);
                        }
                    }
                }
                else if (aiActionChart.MaxRange != 0 && aiActionChart.MaxRange >= aiActionChart.MinRange)
                {
                    // Without a parent or target, the point is a random angle and a distance in
                    // [MinRange, MaxRange] from the current position, accepted without an
                    // obstruction check.
                    float randomAngle = JUtil.RandomRange(0f, 360f);
                    float distance = JUtil.RandomRange(aiActionChart.MinRange, aiActionChart.MaxRange);
                    Vector3 vec = new Vector3(0, 0, 1).RotateY(randomAngle) * distance;

                    vecTargetPosition = Position + vec;
                    unobstructedPositionResult = true;
                }

                if (unobstructedPositionResult == true)
                {
                    PathFinder.ClearPath();
                    Position = vecTargetPosition;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Needs a target with a reachable spot beside it. The jump itself starts in
        /// updateAnimationEnd when the take-off action ends.
        /// </summary>
        private  bool startAIActionChart(C9AIActionChart_MoveJump aiActionChart, bool bIsProcessControl)
        {
            var target = CurrentField.FindAvatar(ActionTarget._targetAvatarID);
            if (null != target) {

                Vector3 vecTargetPosition = Vector3.zero;

                if (CurrentField.GetClosestUnobstructedPosition(Avatar, target.Position, ref vecTargetPosition) == false)
                {
                    return false;
                }

                aiActionChart.EndMove = false;
                {
                    var v = vecTargetPosition - Position;
                    float distance = v.magnitude;

                    AvatarStatus.FlyState.JumpDirection = v.normalized;

                    // Jump speed scales with distance: 5 units with FallVelocity 7000 gives 1.0.
                    AILocomotion.m_fMoveJumpSpeed = (distance * 1400.0f) / aiActionChart.FallVelocity;

                    // The landing chart is looked up here so updateAnimationEnd can recognise its
                    // end and set EndMove.
                    aiActionChart.LandActionChart = FindActionChart(aiActionChart.LandActionName);

                    PathFinder.ClearPath();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Needs a target and a path finder. Straight-line mode picks a destination TargetDistance
        /// away, rotated from the flat direction to the target by the evasion direction plus a
        /// random spread; BACK's 168 to 192 degrees points roughly away from the target.
        /// </summary>
        private  bool startAIActionChart(C9AIActionChart_Evasion aiActionChart, bool bIsProcessControl)
        {
            if (null == TargetAvatarController || null == Avatar.PathFinder)
                return false;

            if (bIsProcessControl && !aiActionChart.UsePathFind)
            {
                Vector3 pathFindDir = TargetAvatarController.Position - Position;
                pathFindDir.y = 0;
                pathFindDir.Normalize();

                float rotateY = 0.0f;

                switch (aiActionChart.EvasionDir)
                {
                    case eActionScriptEvasionDirection.FRONT:
                        rotateY += JUtil.RandomRange(-OFFSET_ANGLE, OFFSET_ANGLE);
                        break;
                    case eActionScriptEvasionDirection.BACK:
                        rotateY += JUtil.RandomRange(180 - OFFSET_ANGLE, 180 + OFFSET_ANGLE);
                        break;
                    case eActionScriptEvasionDirection.RIGHT:
                        rotateY += JUtil.RandomRange(90 - OFFSET_ANGLE, 90 + OFFSET_ANGLE);
                        break;
                    case eActionScriptEvasionDirection.BACK_R:
                        rotateY += JUtil.RandomRange(135 - OFFSET_ANGLE, 135 + OFFSET_ANGLE);
                        break;
                    case eActionScriptEvasionDirection.FRONT_R:
                        rotateY += JUtil.RandomRange(45 - OFFSET_ANGLE, 45 + OFFSET_ANGLE);
                        break;
                    case eActionScriptEvasionDirection.LEFT:
                        rotateY += JUtil.RandomRange(-90 - OFFSET_ANGLE, -90 + OFFSET_ANGLE);
                        break;
                    case eActionScriptEvasionDirection.BACK_L:
                        rotateY += JUtil.RandomRange(225 - OFFSET_ANGLE, 225 + OFFSET_ANGLE);
                        break;
                    case eActionScriptEvasionDirection.FRONT_L:
                        rotateY += JUtil.RandomRange(-45 - OFFSET_ANGLE, -45 + OFFSET_ANGLE);
                        break;

                }

                pathFindDir = pathFindDir.RotateY(rotateY);

                aiActionChart.StartPosition = Position;
                aiActionChart.DestPosition = Position + (pathFindDir * aiActionChart.TargetDistance);
                pathFindDir = aiActionChart.DestPosition - Position;
                pathFindDir.y = 0;
                // The flat length to the destination is stored so the run handler can stop the
                // step at it.
                aiActionChart.DestDistance = pathFindDir.magnitude;


                AvatarLocomotion.SettingMovement.UsingLookAtTarget = false;

                PathFinder.ClearPath();
            }

            if (aiActionChart.RotType == eAIActionChartRotType.Direct)
            {
                AvatarLocomotion.SettingMovement.UsingLookAtTarget = false;
            }

            return true;
        }

        /// <summary>
        /// Circles the target: the flat direction to the target is rotated by ±90 degrees,
        /// depending on MoveType, plus a random ±90, and the destination lies that far out on the
        /// opposite side.
        /// </summary>
        private  bool startAIActionChart(C9AIActionChart_AttackWaitWalk aiActionChart, bool bIsProcessControl)
        {
            if (aiActionChart.RotType == eAIActionChartRotType.Direct)
            {
                AvatarLocomotion.SettingMovement.UsingLookAtTarget = false;
            }

            if (null == TargetAvatarController || null == Avatar.PathFinder)
                return false;  // 랜덤 실행 실패로 일단...

            Vector3 vecTargetPosition = PathFinder.Destination;

            if (bIsProcessControl)
            {
                Vector3 targetPosition = TargetAvatarController.Position;

                Vector3 vecTargetPositionToThis = targetPosition - Position;
                vecTargetPositionToThis.y = 0;
                vecTargetPositionToThis.Normalize();


                // 90도 ~ -90도를 기준으로 선택한다.
                float startAngle = aiActionChart.MoveType == eActionScriptAIAttackWailWalkType.C9AIAWWT_LEFT ? 90 : -90;
                startAngle += JUtil.RandomRange(-90f, 90f);

                vecTargetPositionToThis = vecTargetPositionToThis.RotateY(startAngle);


                // The radius is the larger of the two body widths combined and TargetDistance:
                // widths 1 and 1 with TargetDistance 5 give 5.
                float fRadius = TargetAvatarController.Avatar.AvatarWidth + Avatar.AvatarWidth; // 타켓의 몸너비 + 현재 몸 너비
                if (fRadius < aiActionChart.TargetDistance)
                {
                    fRadius = aiActionChart.TargetDistance;
                }

                vecTargetPosition = targetPosition - (vecTargetPositionToThis * fRadius);
            }

            // Non-process-control starts path to the current destination unchanged; a failed path
            // delays the next scan by 0.4 seconds.
            PathFinder.CurvedPath = ActionScript.PathFinding.UsingCurvedPath || aiActionChart.CurvedPath;
            PathFinder.FindPath(vecTargetPosition, new Action<ePathFindingResult>((result) =>
            {
                if (result != ePathFindingResult.Fail)
                {
                    SetActionStatus(eAvatarActionState.CAS_MOVE);

                    ActionLocomotionState.Movement = aiActionChart.MoveSpeed;
                }
                else
                {
                    AIActionManager.AIActionUpdateTime -= 0.4f;
                }
            }));
            return true;
        }

        private  bool startAIActionChart(C9AIActionChart_Attack aiActionChart, bool bIsProcessControl)
        {
            Avatar.PathFinder.ClearPath();

            // Authoritative event characters refuse to attack a player object: the target is
            // dropped and the start fails.
            if (bIsProcessControl &&
                NetData.DataInfo.IsEventCharacter &&
                HasControlAuthority == true &&
                null != ActionTarget._targetAvatarController &&
                ActionTarget._targetAvatarController.IsPlayerObjectType == true)
            {
                ActionTarget._targetAvatarController = null;
                JLogger.WriteFormat("ChangeProcess({0}). Start_C9AIActionChart_Attack", Guid);
                ChangeTargetID(0, ProcessControlID, true);

                return false;
            }

            // ATTACK status lasts until updateAnimationEnd returns the avatar to WAIT, which ends
            // the chart.
            SetActionStatus(eAvatarActionState.CAS_ATTACK); // Attack Status 설정

            if (null != ActionTarget._targetAvatarController &&
                true == aiActionChart.SetTargetDirection)
            {
                AvatarLocomotion.TargetLocalRotation =
                    Quaternion.LookRotation((ActionTarget._targetAvatarController.Position - Position).normalized);
            }

            return true;
        }

        private  bool startAIActionChart(C9AIActionChart_Skill aiActionChart, bool bIsProcessControl)
        {
            // SKILL status is set before any checks, even when the start fails below.
            SetActionStatus(eAvatarActionState.CAS_SKILL);

            if (false == bIsProcessControl)
                return true;


            switch (aiActionChart.SkillType)
            {
                case eActionScriptAI_SkillType.Alert:
                    //이쪽 아바타
                    var target = CurrentField.FindAvatarActionScriptController(ActionTarget._targetAvatarID);
                    if (null == target)
                        break;
                    // Alert notifies every controller within Range that treats the target as an
                    // enemy, using a local event for locally controlled avatars and a network
                    // event otherwise.
                    foreach (var attackNotifyTarget in CurrentField.AvatarActionScriptControls)
                    {
                        if (attackNotifyTarget.IsAttackable(target, eActionTargetType.Enemy) == false)
                            continue;
                        //알림범위 이내의 것에게..
                        if (JUtil.DistanceXZ(attackNotifyTarget.Position, Position) < aiActionChart.Range)
                        {                          
                            if (attackNotifyTarget.HasControlAuthority)
                            {
                                JEventHandler.ExecuteEvent<long, long>(
                                    JGameEvents.OnProcessEngineParam2Type_CheckTarget, attackNotifyTarget.Avatar.AvatarID, ActionTarget._targetAvatarID);
                            }
                            else
                            {
                                JEventHandler.ExecuteNetworkEvent<long, long>(
                                    JGameEvents.OnProcessEngineParam2Type_CheckTarget, attackNotifyTarget.Avatar.AvatarID, ActionTarget._targetAvatarID);
                            }
                        }
                    }
                    break;
                case eActionScriptAI_SkillType.Summon:
                    RefreshSummonedCharacterID();
                    // The start fails only when the summon count exceeds SummonLimit; a limit of 3
                    // with 3 summons still proceeds.
                    if (aiActionChart.SummonLimit < SummonedCharacterCount)
                    {
                        return false; // 소환수 공간이 모두 차 있으면 액션을 진행하지 않음
                    }
                    break;
            }

            return true;
        }

        private  bool startAIActionChart(C9AIActionChart_Order aiActionChart, bool bIsProcessControl)
        {
            // Without a target there is nothing to face, so the start fails.
            var target = CurrentField.FindAvatar(ActionTarget._targetAvatarID);
            if (null == target)
                return false;

            if (bIsProcessControl == true)
            {
                Vector3 vecTargetPosition = JUtil.MakeDirectionXZ(Position, target.Position);
                float currentAngle = JUtil.Angle360(vecTargetPosition, Vector3.forward);

                float angle = Avatar.OriginRotation;

                // Process-control starts also require a monster zone for the chart's group hash.
                if (null == CurrentField.FindMonsterZone(aiActionChart.ForceGroupHashCode))
                    return false;
            }

            // Faces the target immediately, using the yaw from GetTargetAngle.
            var rotationY = GetTargetAngle(Position, target.Position);
            AvatarLocomotion.SetTargetLocalRotation(rotationY, true);

            return true;
        }

        private  bool startAIActionChart(C9AIActionChart_Threat aiActionChart, bool bIsProcessControl)
        {
            // Every AI controller within Range in XZ that treats this avatar as an enemy receives
            // ThreatValue through AddThreat.
            foreach (var target in CurrentField.FindAllAvatarActionScriptAIController())
            {
                if (JUtil.DistanceXZ(Position, target.Position) > aiActionChart.Range)
                    continue;
                if (target.IsAttackable(this, eActionTargetType.Enemy) == false)
                    continue;

                target.AddThreat(AvatarGuid, aiActionChart.ThreatValue);
            }


            // Restarting the timer gives the chart 3 seconds before checkAIActionChartEnd ends it.
            aiActionChart.Time = 0.0f;
            return true;
        }

        /// <summary>
        /// Stops moving; the chart ends once the damage state returns to NONE.
        /// </summary>
        private  bool startAIActionChart(C9AIActionChart_Damage aiActionChart, bool bIsProcessControl)
        {
            PathFinder.ClearPath();
         
            return true;
        }

        private  bool startAIActionChart(C9AIActionChart_Defence aiActionChart, bool bIsProcessControl)
        {

            return true;
        }

        #endregion STARTAIACTIONCHART

        #region RUNAIACTIONCHART
        private  void runAIActionChartMain()
        {
            if (null == ActiveAIActionChart)
                return;

            // Look-at is cleared every frame and set again only by handlers that use it, so chart
            // types without such a handler never look at the target.
            AvatarLocomotion.SettingMovement.UsingLookAtTarget = false;

            switch (ActiveAIActionChart.AIActionChartType)
            {
                case eAIActionChartType.Wait: runAIActionChart(ActiveAIActionChart as C9AIActionChart_Wait); break;
                case eAIActionChartType.WaitOrder: runAIActionChart(ActiveAIActionChart as C9AIActionChart_WaitOrder); break;
                case eAIActionChartType.Move: runAIActionChart(ActiveAIActionChart as JAIActionChart_Move); break;
                case eAIActionChartType.Attack: runAIActionChart(ActiveAIActionChart as C9AIActionChart_Attack); break;
                case eAIActionChartType.AttackWaitWalk: runAIActionChart(ActiveAIActionChart as C9AIActionChart_AttackWaitWalk); break;
                case eAIActionChartType.Damage: runAIActionChart(ActiveAIActionChart as C9AIActionChart_Damage); break;
                case eAIActionChartType.FlyTurning: runAIActionChart(ActiveAIActionChart as C9AIActionChart_FlyTurning); break;
                case eAIActionChartType.FlyTarget: runAIActionChart(ActiveAIActionChart as C9AIActionChart_FlyTarget); break;
                case eAIActionChartType.Skill: runAIActionChart(ActiveAIActionChart as C9AIActionChart_Skill); break;
                case eAIActionChartType.Order: runAIActionChart(ActiveAIActionChart as C9AIActionChart_Order); break;
                case eAIActionChartType.ToCelling: runAIActionChart(ActiveAIActionChart as C9AIActionChart_ToCelling); break;
                case eAIActionChartType.AirMoving: runAIActionChart(ActiveAIActionChart as C9AIActionChart_AirMoving); break;
                case eAIActionChartType.Threat: runAIActionChart(ActiveAIActionChart as C9AIActionChart_Threat); break;
                case eAIActionChartType.LandTarget: runAIActionChart(ActiveAIActionChart as C9AIActionChart_LandTarget); break;
                case eAIActionChartType.Teleport: runAIActionChart(ActiveAIActionChart as C9AIActionChart_Teleport); break;
                case eAIActionChartType.MoveJump: runAIActionChart(ActiveAIActionChart as C9AIActionChart_MoveJump); break;
                case eAIActionChartType.Evasion: runAIActionChart(ActiveAIActionChart as C9AIActionChart_Evasion); break;
                case eAIActionChartType.Defence: runAIActionChart(ActiveAIActionChart as C9AIActionChart_Defence); break;
                default: break;
            }
        }

        private  void runAIActionChart(C9AIActionChart_Wait aiActionChart)
        {
            AvatarLocomotion.SettingMovement.UsingLookAtTarget = aiActionChart.LookAtTarget;
            if (aiActionChart.RotType == eAIActionChartRotType.Direct)
            {
                AvatarLocomotion.SettingMovement.UsingLookAtTarget = false;
            }

            if (aiActionChart.IgnoreCheckTarget == false)
            {
                // On authority, a dead or missing target, or none at all, switches to the base
                // chart and clears the target. Re-entering WAIT is refused, so in the base chart
                // this repeats harmlessly every frame; GMK and village NPC characters are exempt.
                if (IsTargetDead() == true && false == NetData.DataInfo.IsGMKCharacter && false == NetData.DataInfo.IsVillageNPCCharacter)
                {
                    ChangeAIActionChart(AIActionManager.BaseAIActionChart, 0, true);
                    if (ActionTarget._targetAvatarID != 0)
                    {
                        JLogger.WriteFormat("ChangeProcess[{0}]. Run_C9AIActionChart_Wait", Guid);
                        ChangeTargetID(0, ProcessControlID, true);
                    }
                }
            }
        }

        private  void runAIActionChart(C9AIActionChart_WaitOrder aiActionChart)
        {
            AvatarLocomotion.SettingMovement.UsingLookAtTarget = aiActionChart.LookAtTarget;
            if (aiActionChart.RotType == eAIActionChartRotType.Direct)
            {
                AvatarLocomotion.SettingMovement.UsingLookAtTarget = false;
            }

            // A parent that is gone sends the avatar back to the base chart.
            if (CheckParentDead() == true)
            {
                ChangeAIActionChart(AIActionManager.BaseAIActionChart, 0, true);
            }
        }

        /// <summary>
        /// Re-requests a path every frame toward a destination that depends on the move type,
        /// unless that type disables it.
        /// </summary>
        private  void runAIActionChart(JAIActionChart_Move aiActionChart)
        {
            eAIActionChartMoveType moveType = aiActionChart.AIMoveType;
            Vector3 vecTargetPosition = PathFinder.Destination;

            bool enablePathFinder = true;
            switch (moveType)
            {
                case eAIActionChartMoveType.Target:
                    {
                        // A dead target ends the move at once and clears target and process
                        // control.
                        if (IsTargetDead() == true)
                        {
                            ChangeAIActionChart(AIActionManager.BaseAIActionChart, 0, true);

                            JLogger.WriteFormat("runAIActionChart[Name:{0}/{1}]::RunTarget - Dead!! ", Avatar.AvatarName, AvatarGuid);
                            this.ChangeTargetID(0, 0, true);
                            return;
                        }

                        JAvatarActionScriptController pTarget = ActionTarget._targetAvatarController;

                        if (pTarget != null)
                        {
                            // Follows the target's current position rather than the offset point
                            // chosen at start.
                            vecTargetPosition = pTarget.Position;
                        }
                    }
                    break;
                case eAIActionChartMoveType.Owner:
                    {
                        if (OwnerAvatar == null)
                        {
                            ChangeAIActionChart(AIActionManager.BaseAIActionChart, 5, false);
                            return;
                        }

                        vecTargetPosition = PathFinder.Destination;
                        enablePathFinder = false;

                        // Owner moves re-check every 2 seconds. When the destination has drifted
                        // more than MaxRange from the owner, they re-target the midpoint distance:
                        // Min 2, Max 6 and width 1 give 4.
                        if ((Time.time - _followOwnerTimer) > 2.0f)
                        {
                            _followOwnerTimer = Time.time;

                            if (JUtil.DistanceXZ(vecTargetPosition, OwnerAvatar.Position) > aiActionChart.MaxRange)
                            {
                                float distance = (aiActionChart.MinRange + aiActionChart.MaxRange) / 2.0f + OwnerAvatar.AvatarWidth - 1.0f;
                                var dir = JUtil.MakeDirectionXZ(Position, OwnerAvatar.Position);

                                vecTargetPosition = OwnerAvatar.Position - (dir * distance);
                                enablePathFinder = true;
                            }
                        }
                    }
                    break;
                case eAIActionChartMoveType.SpawnArea:
                    {
                        // Spawn-area and random moves keep a valid path and only pick a new
                        // destination once it is gone.
                        if (PathFinder.HasValidPath)
                            return;

                        vecTargetPosition = PathFinder.Destination;
                        vecTargetPosition = Avatar.OriginPosition;
                    }
                    break;
                case eAIActionChartMoveType.MoveArea:
                    {
                        // MoveArea clears the path on arrival within 0.1 in XZ and restarts the
                        // chart when the path has been lost.
                        if (JUtil.DistanceXZ(PathFinder.Destination, Position) < 0.1f)
                        {
                            PathFinder.ClearPath();
                        }
                        else if (PathFinder.HasValidPath == false)
                        {
                            ChangeAIActionChart(ActiveAIActionChart,0);
                        }
                    }
                    break;
                case eAIActionChartMoveType.Random:
                    {
                        if (PathFinder.HasValidPath)
                            return;

                        float distance = JUtil.RandomRange(aiActionChart.MinRange, aiActionChart.MaxRange);
                        Vector3 diff = JUtil.RandomVectorXZ(distance, distance);
                        vecTargetPosition = Position + diff;
                    }
                    break;

                case eAIActionChartMoveType.RotationOnly:
                    {
                        // RotationOnly turns smoothly toward the target without path finding and
                        // does nothing when there is no target.
                        if (false == TargetAvatarController)
                            return;

                        AvatarLocomotion.LookAtSmooth(TargetAvatarController.Position, true);
                        enablePathFinder = false;

                        break;
                    }
                default:
                    break;
            }

            if (enablePathFinder == true)
            {
                PathFinder.CurvedPath = ActionScript.PathFinding.UsingCurvedPath || aiActionChart.CurvedPath;
                // A failed path delays the next scan by 0.4 seconds; success keeps MOVE status and
                // the chart's speed.
                PathFinder.FindPath(vecTargetPosition, 0.5f, new Action<ePathFindingResult>((result) =>
                {
                    if (result != ePathFindingResult.Fail)
                    {
                        SetActionStatus(eAvatarActionState.CAS_MOVE);

                        ActionLocomotionState.Movement = aiActionChart.MoveSpeed;
                    }
                    else
                    {
                        AIActionManager.AIActionUpdateTime -= 0.4f;
                    }
                }));
            }

            AvatarLocomotion.SettingMovement.UsingLookAtTarget = aiActionChart.LookAtTarget;

        }

        private  void runAIActionChart(C9AIActionChart_LandTarget aiActionChart)
        {
            // Within 0.1 in XZ of the current waypoint, the goal advances: first waypoint, then
            // second waypoint, then destination, where it stays.
            if (JUtil.DistanceXZ(AvatarStatus.FlyState.FloatingPosition, Position) < 0.1f)
            {
                if (AvatarStatus.FlyState.FloatingPosition == AvatarStatus.FlyState.FloatingPosition2)
                {
                    AvatarStatus.FlyState.FloatingPosition = PathFinder.Destination;
                }
                else if (AvatarStatus.FlyState.FloatingPosition != PathFinder.Destination)
                {
                    AvatarStatus.FlyState.FloatingPosition = AvatarStatus.FlyState.FloatingPosition2;
                }
            }
            
        }

        private  void runAIActionChart(C9AIActionChart_Teleport aiActionChart)
        {
        }

        private  void runAIActionChart(C9AIActionChart_MoveJump aiActionChart)
        {
        }

        private  void runAIActionChart(C9AIActionChart_ToCelling aiActionChart) { }

        private  void runAIActionChart(C9AIActionChart_AirMoving aiActionChart) { }

        private  void runAIActionChart(C9AIActionChart_FlyTurning aiActionChart) { }

        private  void runAIActionChart(C9AIActionChart_FlyTarget aiActionChart) { }

        private  void runAIActionChart(C9AIActionChart_Attack aiActionChart)
        {
            // With SetTargetFollow, the avatar keeps facing the target throughout the attack.
            if (aiActionChart.SetTargetFollow && null != TargetAvatarController)
            {
                AvatarLocomotion.TargetLocalRotation = Quaternion.LookRotation((ActionTarget._targetAvatarController.Position - Position).normalized);
            }
        }

        private  void runAIActionChart(C9AIActionChart_AttackWaitWalk aiActionChart)
        {
            // Restores look-at, which runAIActionChartMain cleared, unless the rotation type is
            // Direct.
            AvatarLocomotion.SettingMovement.UsingLookAtTarget = aiActionChart.LookAtTarget;
            if (aiActionChart.RotType == eAIActionChartRotType.Direct)
            {
                AvatarLocomotion.SettingMovement.UsingLookAtTarget = false;
            }
        }

        private  void runAIActionChart(C9AIActionChart_Threat aiActionChart)
        {
            // Accumulates the gated delta; the chart ends after 3 seconds.
            aiActionChart.Time += _deltaTime;
        }

        private  void runAIActionChart(C9AIActionChart_Damage aiActionChart) { }

        private  void runAIActionChart(C9AIActionChart_Skill aiActionChart) { }

        private  void runAIActionChart(C9AIActionChart_Order aiActionChart) { }

        private  void runAIActionChart(C9AIActionChart_Evasion aiActionChart)
        {
            // With SetActionFrame timing, movement happens only inside the action's move-speed
            // frame window.
            if (eActionScriptMoveApplyType.SetActionFrame == aiActionChart.ApplyMoveTimeType && false == JUtil.InRangeFrame(ActiveActionChart.Movement.FrameMoveSpeedStartFrame, ActiveActionChart.Movement.FrameMoveSpeedEndFrame, AvatarAnimator.CurrentFrame))
            {
                return;
            }

            if (false == aiActionChart.UsePathFind)
            {
                var diff = aiActionChart.DestPosition - Position;
                diff.y = 0;
                diff = diff.normalized;

                // Each step is MoveSpeed * delta toward the destination. A step that would carry
                // past DestDistance from the start is replaced by the remaining offset: with
                // DestDistance 4, standing at 3.9 with a 0.5 step moves only 0.1.
                Vector3 v = aiActionChart.MoveSpeed * _deltaTime * diff;

                float tempDestDistance = (aiActionChart.StartPosition - (Position + v)).sqrMagnitude;

                if (tempDestDistance > aiActionChart.DestDistance * aiActionChart.DestDistance)
                {
                    diff = aiActionChart.DestPosition - Position;
                    diff.y = 0;
                    v = diff;
                }

                AvatarLocomotion.InputForce = v;
            }

            var target = CurrentField.FindAvatarActionScriptController(TargetCharacterID);

            //타겟 쳐다보기
            if (aiActionChart.LookAtTarget == true && null != target)
            {
                float currentY = AvatarLocomotion.TargetLocalRotationY;

                Vector3 fromDirection = transform.forward;
                fromDirection.y = 0;
                fromDirection.Normalize();

                Vector3 toDirection = target.Position - Position;
                toDirection.y = 0;
                toDirection.Normalize();

                float addtionalY = Quaternion.FromToRotation(fromDirection, toDirection).eulerAngles.y;

                // The yaw difference is mapped into (-180, 180]. Differences under 3 degrees are
                // scaled by delta * 15 to ease the last degrees, so 2 degrees at a 0.02 delta adds
                // 0.6; larger differences are applied in full.
                if (addtionalY > 180) addtionalY -= 360;

                if (3 > addtionalY && addtionalY > -3)
                {
                    addtionalY *= _deltaTime * 15;
                }

                currentY += addtionalY;
                AvatarLocomotion.SetTargetLocalRotation(currentY, false);

            }
        }

        private  void runAIActionChart(C9AIActionChart_Defence aiActionChart) { }

        #endregion RUNAIACTIONCHART

        #region CHECK_AIACTIONCHART

        //AI 상태 변화 체크 및 진행////////////////////////////////////////////
        private  void checkAIActionChartEnd()
        {
            // Detects the end of the active chart by type. Once it has ended, control goes either
            // back to a memorised chart and target or on to the queued chart and then the chart's
            // end chart. Wait, WaitOrder and Defence never end here; only executes leave them.
            if (null == ActiveAIActionChart)
                return;

            bool endOfAction = false;

            switch (ActiveAIActionChart.AIActionChartType)
            {
                case eAIActionChartType.AttackWaitWalk:
                    {
                        // Ends once the path is no longer searching and has arrived; the avatar is
                        // snapped to the ground and the path cleared.
                        if ((PathFinder.State != JAvatarPathFinder.eState.Searching) && (PathFinder.IsArrivedPath == true))
                        {
                            AvatarLocomotion.SetGroundHeight();
                            PathFinder.ClearPath();
                            endOfAction = true;
                        }
                        break;
                    }
                case eAIActionChartType.Evasion:
                    {
                        // Ends when the evasion animation finishes.
                        if (AvatarAnimator.GetAnimationEnd() == true)
                        {
                            AvatarLocomotion.SetGroundHeight();
                            Avatar.PathFinder.ClearPath();
                            endOfAction = true;
                        }
                        break;
                    }
                case eAIActionChartType.Move:
                    {
                        // 도착 확인 : 목표 근처에 도달
                        // 1st. PathFind End
                        // 2nd. Angle < 5 

                        var moveType = (ActiveAIActionChart as JAIActionChart_Move).AIMoveType;

                        // Random and RotationOnly moves skip the arrival check. RotationOnly ends
                        // when the angle to the target drops below 5 degrees, while Random moves
                        // end only through an execute.
                        bool rotationCheck = moveType != eAIActionChartMoveType.Random && moveType != eAIActionChartMoveType.RotationOnly;

                        if (moveType == eAIActionChartMoveType.RotationOnly)
                        {
                            float angle = GetAngle(TargetAvatarController);
                            endOfAction = angle < 5;
                        }

                        if (rotationCheck && PathFinder.State != JAvatarPathFinder.eState.Searching && PathFinder.IsArrivedPath == true)
                        {
                            endOfAction = true;
                            PathFinder.ClearPath();

                        }
                        break;
                    }
                case eAIActionChartType.FlyTurning:
                    {
                        var pMove = (this.ActiveAIActionChart as C9AIActionChart_FlyTurning);

                        // The turn-complete flag is consumed here, and a take-off also ends 15
                        // units above the spawn height.
                        if (AILocomotion.m_bCompleteTurn == true)
                        {
                            AILocomotion.m_bCompleteTurn = false;
                            endOfAction = true;
                        }

                        if (pMove.TakingOff && this.Position.y > this.Avatar.OriginPosition.y + 15)
                        {
                            endOfAction = true;
                        }
                        break;
                    }
                case eAIActionChartType.FlyTarget:
                    {
                        if (AILocomotion.m_bCompleteTurn == true)
                        {
                            AILocomotion.m_bCompleteTurn = false;
                            endOfAction = true;
                        }
                        break;
                    }
                case eAIActionChartType.ToCelling:
                    {
                        // Ends within 0.15 of the floating goal or with less than 0.1 remaining
                        // vertically. Otherwise an upward probe of 0.1 is taken, its hit point
                        // lowered by 1.3 body heights, and the chart ends within 0.15 of that
                        // point under a downward-facing normal.
                        var distance = AvatarStatus.FlyState.FloatingPosition - Position;
                        if (distance.magnitude < 0.15f || distance.y < 0.1f)
                        {
                            endOfAction = true;
                            AvatarStatus.FlyState.FloatingMove = false;
                        }
                        else
                        {
                            FieldPhysics.RaycastObject(new Ray(Position, Vector3.up),
                                0.1f, eCollisionGroupMask.CCGM_RAY_TERRAIN_OBJECT,
                                out Vector3 tempOutPos, out Vector3 bOutNormal, out float _);

                            tempOutPos.y -= (ActionScript.AvatarProperty.Height * 1.3f);

                            if ((tempOutPos - Position).magnitude < 0.15f && bOutNormal.y < 0)
                            {
                                endOfAction = true;
                                AvatarStatus.FlyState.FloatingMove = false;
                            }
                        }
                        break;
                    }
                case eAIActionChartType.AirMoving:
                    {
                        var distance = AvatarStatus.FlyState.FloatingPosition - Position;
                        if (distance.magnitude < 0.15f || distance.y < 0.1f)
                        {
                            endOfAction = true;
                            AvatarStatus.FlyState.FloatingMove = false;
                        }
                        break;
                    }
                case eAIActionChartType.LandTarget:
                    {
                        // Ends within 0.1 of the path destination in XZ and stops floating
                        // movement.
                        if (JUtil.DistanceXZ(PathFinder.Destination, Position) < 0.1f)
                        {
                            endOfAction = true;
                            AvatarStatus.FlyState.FloatingMove = false;
                        }

                        break;
                    }
                case eAIActionChartType.Teleport:
                    {
                        // Teleport finishes the frame after it starts.
                        endOfAction = true;
                        break;
                    }
                case eAIActionChartType.MoveJump:
                    {
                        var actionChart = ActiveAIActionChart as C9AIActionChart_MoveJump;

                        if (actionChart.EndMove == true)
                        {
                            endOfAction = true;
                        }
                        break;
                    }
                // Attack, Skill and Order charts end when updateAnimationEnd has returned the
                // avatar to WAIT status.
                case eAIActionChartType.Attack:
                    {
                        if (IsActionStatus(eAvatarActionState.CAS_WAIT))
                        {
                            endOfAction = true;
                        }
                        break;
                    }
                case eAIActionChartType.Skill:
                    {
                        if (IsActionStatus(eAvatarActionState.CAS_WAIT))
                        {
                            endOfAction = true;
                        }
                        break;
                    }
                case eAIActionChartType.Order:
                    {
                        if (IsActionStatus(eAvatarActionState.CAS_WAIT))
                        {
                            endOfAction = true;
                        }
                        break;
                    }
                case eAIActionChartType.Threat:
                    {
                        // Ends once the run handler has accumulated more than 3 seconds.
                        if ((ActiveAIActionChart as C9AIActionChart_Threat).Time > 3.0f)
                        {
                            endOfAction = true;
                        }
                        break;
                    }
                case eAIActionChartType.Damage:
                    {
                        // Ends as soon as the damage state is back to NONE.
                        if (eAvatarDamageState.NONE == AvatarStatus.DamageState)
                            endOfAction = true;
                        break;
                    }
                case eAIActionChartType.Wait:
                case eAIActionChartType.WaitOrder:
                case eAIActionChartType.Defence: // 방어
                    {
                        // 계속 실행한다.
                    }
                    break;
                default: break;
            }

            if (endOfAction == true)
            {
                // A chart with ReturnPrevTarget, when a previous target is set, restores that
                // target and the memorised chart, clears both, and skips normal chaining.
                if (0 != ActionTarget._prevTargetAvatarID && ActiveAIActionChart.ReturnPrevTarget)
                {
                    ActionTarget._targetAvatarID = ActionTarget._prevTargetAvatarID;

                    var tempChart = FindAIActionChart(ActionState.m_pMemorizedActionChartName);
                    if (null != tempChart)
                    {
                        ChangeAIActionChart(tempChart, ActiveAIActionChart.EndBlendtime);
                    }

                    ActionManager.PrevActionChart = null;
                    ActionTarget._prevTargetAvatarID = 0;

                    return;
                }

                bool bChange = false;
                // The queued chart is consumed first and cleared even if it fails to start. The
                // chart's end code is the fallback; if that is 0 or missing, the chart stays and
                // its end is detected again next frame.
                var tempAIChart = FindAIActionChart(AIActionState.NextAIActionChartHashOnEndAction);

                AIActionState.NextAIActionChartHashOnEndAction = 0;

                if (null != tempAIChart)
                {
                    bChange = ChangeAIActionChart(tempAIChart, AIActionState.NextMotionBlendTime);
                }

                if (bChange == false)
                {
                    bChange = ChangeAIActionChart(ActiveAIActionChart.EndAIActionCode, ActiveAIActionChart.EndBlendtime);

                }
            }
        }

        #endregion CHECK_AIACTIONCHART
    }

}
