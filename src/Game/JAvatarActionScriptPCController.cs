/*
 * Runs the per-frame client update of a player avatar, along with the aiming, item-use and
 * weapon-change logic around it. UpdateAction runs a fixed chain: target lookup and customizing,
 * then status and damage, then the action script pass that reads input and picks branches. After
 * that come item pickup, NPC touch, end-of-action transitions, network interpolation, and finally
 * timers and auto-move arrival. Per-frame input, the next action name and rotation live in one
 * reused _currentFrameTempState, which the action script half of this class fills and consumes.
 * The aim methods keep the camera's ShotSource and ShotTarget in step with the shot ray, and most
 * chart changes go through the ChangeActionChart override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Zensator.Game
{
    public partial class JAvatarActionScriptPCController : JAvatarActionScriptController
    {
        private const int MAX_FURY_VALUE = 10000;
        private const int MAX_REVIVAL_COUNT_HELL = 3;
        private const int MAX_REVIVAL_COUNT_MASTER = 10000;

        /// <summary>
        /// These read-only properties give outside callers the same three values as the private
        /// constants above.
        /// </summary>
        public int FURYVALUE => 10000;
        public int REVIVALCOUNTHELL => 3;
        public int REVIVALCOUNTMASTER => 10000;

        /// <summary>
        /// Forwards to the shared frame state. updateActionScripts clears it through Reset before
        /// capturing new input, so a value written here lasts only for the frame in progress.
        /// </summary>
        public long NowInputState
        {
            get => _currentFrameTempState.NowInputState;
            set => _currentFrameTempState.NowInputState = value;

        }
        /// <summary>
        /// Name of the chart to switch to this frame. Branch, fall-cancel and catch checks write
        /// it, and updateActionScript_ChangeNextAction consumes and clears it. Reset does not clear
        /// it.
        /// </summary>
        public string NextActionName
        {
            get => _currentFrameTempState.NextActionName;
            set => _currentFrameTempState.NextActionName = value;
        }
        /// <summary>
        /// Chart name meant for network sync. Reset empties it at the start of every action script
        /// pass.
        /// </summary>
        public string NetworkSendNextActionName
        {
            get => _currentFrameTempState.NetworkSendNextActionName;
            set => _currentFrameTempState.NetworkSendNextActionName = value;
        }
    }

    public partial class JAvatarActionScriptPCController : JAvatarActionScriptController
    {
        /// <summary>
        /// A single instance is kept for the life of the controller and reset each frame instead of
        /// being recreated.
        /// </summary>
        private NCurrentFrameTempState _currentFrameTempState = new NCurrentFrameTempState();

        public NPCLocomotion PCLocomotion = new NPCLocomotion();
        public NPCActionState PCActionState = new NPCActionState();
        public NAvatarCustomizing AvatarCustomizing = new NAvatarCustomizing();
        /// <summary>
        /// Player timers, keyed by the name hash code of the frame event that created them.
        /// ControlPlayerTimer creates and edits entries, updateAction_MapPlayerTimers advances the
        /// running ones, and checkScriptBranch_PlayerTimer compares them against branch conditions.
        /// </summary>
        public Dictionary<int, NPlayerTimer> m_mapPlayerTimer = new Dictionary<int, NPlayerTimer>();

        /// <summary>
        /// for GVG
        /// </summary>
        public float ShotModeCameraDistance = 0.5f;
        /// <summary>
        /// UpdateShotSourceAndCharacterRotation uses ShotModeCameraDistance as a sideways offset
        /// along RightDirection. It uses this value as the distance the shot source is pulled back
        /// against the aim direction.
        /// </summary>
        public float ShotModeCameraHeight = 3.0f;

        public static JAvatarActionScriptPCController Instance;

        /// <summary>
        /// Picks the chart named by NetData.StartActionName, falling back to BaseActionChart when
        /// no chart has that name, and enters it with zero blend.
        /// </summary>
        public override void OnActionScriptInit()
        {
            base.OnActionScriptInit();

            InitNetworkInterpolationPos(Position);

            JActionChart startChart = FindActionChart(NetData.StartActionName);

            if (startChart == null)
            {
                startChart = BaseActionChart;
            }
            
            // Guard values start from zero on every init.
            AvatarStatus.SetGuardValue(0, 0);
            
            // A team ID of 0 is treated as unset and replaced with a fixed default before the
            // first chart change.
            if (NetData.TeamID == 0)
            {
                NetData.TeamID = 1000;
            }

            ChangeActionChart(startChart, true, 0);
        }

        /// <summary>
        /// Does nothing on the network server. The order matters: the action script pass must run
        /// before updateAction_EndAction, so a chart queued in ActionManager.NextActionChart by a
        /// branch is seen when the current action ends. Timers and auto-move arrival are handled
        /// last, after movement has been set.
        /// </summary>
        public override void UpdateAction(float deltaTime)
        {
            if (JEngineBase.IsNetServer)
                return;

            updateAction_PreUpdate();
            updateAction_AvatarStates();
            updateActionScripts();
            updateAction_Items();
            updateAction_CollisionNPC();
            updateAction_EndAction();
            updateAction_NetworkInterpolation();
            updateAction_PostUpdate();
        }

        #region [8======D Action Update

        /// <summary>
        /// Target resolution comes first so that the damage, branch and aim code later in the frame
        /// sees the current target controller.
        /// </summary>
        void updateAction_PreUpdate()
        {
            updateAction_FindTargetAvatar();
            updateAction_LoadResource();
            updateAction_CharacterCustomizing();
        }
        /// <summary>
        /// Re-resolves the target controller from the stored ID every frame. A target whose action
        /// script has ExcludeTargeting set clears both the controller and the ID, so it stays
        /// untargeted until a new ID is set.
        /// </summary>
        void updateAction_FindTargetAvatar()
        {
            if (ActionTarget._targetAvatarID != 0)
            {
                ActionTarget._targetAvatarController = CurrentField.FindAvatarActionScriptController(ActionTarget._targetAvatarID);

                if (ActionTarget._targetAvatarController &&
                    ActionTarget._targetAvatarController.ActionScript.ActionOption.ExcludeTargeting)
                {
                    ActionTarget._targetAvatarController = null;
                    ActionTarget._targetAvatarID = 0;
                }
            }
        }

        /// <summary>
        /// Applies the stored custom look once the custom info is both set and loaded and the bones
        /// exist. Clearing m_bSetCustomInfo stops it from being reapplied every frame until
        /// ResetLoadCustomInfo arms it again.
        /// </summary>
        void updateAction_CharacterCustomizing()
        {
            if (AvatarCustomizing.m_bSetCustomInfo && AvatarCustomizing.m_bLoadCustomInfo && AvatarAnimator.IsLoadBone() == true)
            {
                AvatarRenderer.SetCharacterCustomize(AvatarCustomizing.m_CharacterCustomInfo);
                AvatarCustomizing.m_bSetCustomInfo = false;
            }
        }

        void updateAction_AvatarStates()
        {
            // Abnormal states, guard and casting time only advance while the avatar is not dead.
            if (AvatarStatus.DamageState != eAvatarDamageState.DEAD)
            {
                AvatarStatus.UpdateAbnormalStates();
                AvatarStatus.UpdateGuardValue();
                SkillController.UpdateCastingTime();
            }

            // The grab and hook updates run even for a dead avatar.
            UpdateCatch2();
            UpdateHookPosition();

            // 오프라인인 경우 HP/MP 업데이트 해줘야 한다
            if (JMessageManager.IsNetwork() == false && CurrentField != null)
            {
                AvatarStatus.UpdateHPMP();
            }

            updateDamageMain();
            // Any damage state left after damage processing forces the controlling player's camera
            // back to normal mode whenever it is in another mode.
            if (AvatarStatus.DamageState != eAvatarDamageState.NONE)
            {
                JClientCamera cam = ClientCamera;

                if (HasPlayerControlAuthority)
                {
                    if (cam.IsClientCameraMode(eGameCameraSubMode_FieldAvatar.C9CCM_Normal) == false)
                    {
                        cam.SetClientCameraNormalMode();
                    }
                }
            }


            UpdateResetStun();

            AvatarRenderer.UpdateEnviromentElement();
        }

        /// <summary>
        /// Only the local avatar on a network client handles NPC touch. A left-button release that
        /// is not over UI picks the NPC under the cursor, which is touched only when it lies within
        /// 1.0 horizontally. The frame count check stops a second call in the same Unity frame from
        /// handling the same click again.
        /// </summary>
        void updateAction_CollisionNPC()
        {
            if (IsMyAvatar && JEngineBase.IsNetClient)
            {
                JVillageNpc villageNpc = CurrentField.VillageNpcs.FirstOrDefault(fi => fi.CollisionDetection(Avatar));

                if (PlayerInput.GetMouseButtonUp(0) && !JUtil.IsPointerOverUI() && _lastFrameCount != Time.frameCount)
                {
                    villageNpc = FieldPhysics.PickGamePawn(ClientCamera.UnityCamera, (Vector3)PlayerInput.GetMousePosition()) as JVillageNpc;
                    if (villageNpc != null && villageNpc.DistanceXZ(Avatar) < 1.0f)
                    {
                        villageNpc.OnTouch(Avatar);
                    }
                }
            }

            // Recorded on every call, whether or not this avatar handled input, so the check above
            // compares against the last frame this method ran.
            _lastFrameCount = Time.frameCount;
        }

        /// <summary>
        /// Decides whether the active action has ended and what follows it. An animation-ended
        /// action waits for the clip end unless m_bAnimationKeep holds it. A timer action ends once
        /// the time since ActiveActionTimer reaches EndActionTimer: started at 10.0 with a timer of
        /// 1.5, the switch happens at Time.time 11.5 or later.
        /// </summary>
        void updateAction_EndAction()
        {
            JActionChart.NActionProperty actionProperty = ActiveActionChart.ActionProperty;
            eActionChartBranch_EndCondition endType = actionProperty.EndActionType;

            bool changeAction = false;
            if (endType == eActionChartBranch_EndCondition.Animation)
            {
                var animInfo = AvatarAnimator.GetAnimationInfo();

                changeAction = (animInfo.m_bAnimationEnd && !ActionState.m_bAnimationKeep);
            }
            else if (endType == eActionChartBranch_EndCondition.Timer)
            {
                changeAction = (Time.time - ActionState.ActiveActionTimer) >= actionProperty.EndActionTimer;
            }

            if (!changeAction)
            {
                return;
            }

            // With no end code and no end skill type the action has no successor, so it keeps
            // running.
            if (actionProperty.EndActionCode == 0 && actionProperty.EndActionSkillType <= 0)
            {
                return;
            }

            // 임시 로컬 스킬
            bool validSkill = false;

            // 다음 애니메이션?
            JActionChart nextActionChart = ActionManager.NextActionChart;
            // A chart queued by a WaitActionEnd branch takes priority over the chart named by
            // EndActionCode.
            if (nextActionChart == null)
            {
                nextActionChart = FindActionChart(actionProperty.EndActionCode);
            }

            // An end skill is looked up only when no chart was queued, and only by the avatar with
            // control authority. If the skill chart is missing, the avatar drops to the default
            // chart instead.
            if (actionProperty.EndActionSkillType > 0 && ActionManager.NextActionChart == null)
            {
                if (HasControlAuthority == false)
                {
                    return;
                }

                nextActionChart = FindSkillActionChart(actionProperty.EndActionName, actionProperty.EndActionSkillType);
                if (nextActionChart == null)
                {
                    ChangeDefaultActionChart();
                    return;
                }
                validSkill = true;
            }

            // FixRotation reads the chart that is ending, while CheckDirection after the change
            // reads the new chart's move direction, so neither call can move to the other side of
            // the change.
            InputProcess_FixRotation();

            ChangeActionChart(nextActionChart, true, actionProperty.EndActionBlendFrame);

            InputProcess_CheckDirection();

            // After a skill-driven transition, the network send baseline is reset to the current
            // position and yaw, with the update timer at zero.
            if (validSkill)
            {
                NetworkData.m_vecNetSendPrevPosition = Avatar.Position;
                NetworkData.m_fNetSendPrevRotation = AvatarLocomotion.TargetLocalRotationY;
                NetworkData.m_fUpdatePlayerTime = 0;
            }
        }

        /// <summary>
        /// Runs after the action script pass, so the auto-move arrival check sees this frame's
        /// position and the timers advance once per update.
        /// </summary>
        void updateAction_PostUpdate()
        {
            AvatarRenderer.UpdateAttachSound();
            UpdateMoveTarget();
            updateAction_MapPlayerTimers();
        }

        #endregion

        /// <summary>
        /// Ends auto-move when the horizontal distance to the path destination drops below twice
        /// the avatar width; with a width of 0.5 it stops within 1.0. The flag is cleared before
        /// changing to WAIT because the ChangeActionChart override in this class refuses any change
        /// while AutoMovePath is set.
        /// </summary>
        public void UpdateMoveTarget()
        {
            JClientCamera castCamera = ClientCamera;

            // 자동이동 종료?
            if (PCLocomotion.AutoMovePath)
            {
                Vector3 dist = PathFinder.Destination - Position;
                dist.y = 0.0f;
                if (dist.magnitude < Avatar.AvatarWidth * 2.0f)
                {
                    PCLocomotion.AutoMovePath = false;
                    castCamera.SetClientCameraMode(eGameCameraSubMode_FieldAvatar.C9CCM_Normal);
                    ChangeActionChart("WAIT", true, 5);
                    return;
                }
            }

            // The previous position is refreshed only on frames that did not just finish
            // auto-move.
            NetworkData.m_vecPrevPCPosition = Position;
        }

        /// <summary>
        /// Player Timer
        /// </summary>
        void updateAction_MapPlayerTimers()
        {
            // Running timers count up by the controller's frame delta. Writing fTime inside the
            // loop does not modify the dictionary, since NPlayerTimer is a class held by
            // reference.
            float deltaTime = _deltaTime;

            foreach (KeyValuePair<int, NPlayerTimer> pair in m_mapPlayerTimer)
            {
                NPlayerTimer playerTimer = pair.Value;
                if (true == playerTimer.bRun)
                {
                    playerTimer.fTime += deltaTime;
                }
            }
        }

        void updateActionScripts()
        {
            if (ActiveActionChart == null)
                return;

            // The collision box shrinks while the active chart's situation is Crouch and goes back
            // to normal otherwise.
            CollisionDetector.SetSmallScaleCollisionBox(ActiveActionChart.ActionProperty.ActionSituation == eAvatarBodyState.Crouch);

            // A frozen avatar gets zero input force and skips the rest of the pass, including
            // Reset, so the frame state keeps last frame's values.
            if (AvatarStatus.DamageState == eAvatarDamageState.ICED)
            {
                AvatarLocomotion.InputForce = Vector3.zero;
                return;
            }

            // Reset must come before input capture because it moves InputDirection into
            // PrevInputDirection, which IsChangeDirection compares against this frame's input.
            _currentFrameTempState.Reset();

            ActionLocomotionState.Movement = 0;

            AvatarAnimator.ResetFrame();

            updateActionScript_ResetMovement();

            updateActionScript_InputState();
            updateActionScript_AllBranches();

            // Fall cancel runs after the branches, so a landing or falling name it sets replaces
            // any name a branch chose this frame.
            updateActionScript_Fallcancel();

            ApplyInvincibleOutline();
            // The chart change happens before movement, so when a change succeeds this frame's
            // movement is built from the new chart's settings.
            bool isChanged = updateActionScript_ChangeNextAction();

            updateActionScript_Movement();

            // Position and rotation are sent only when no chart change was reported.
            if (false == isChanged)
            {
                SendNetworkPosAndRotInfo();
            }
        }
        /// <summary>
        /// Applies the name left in the frame state; an empty name does nothing. A name with no
        /// matching chart returns early without being cleared, so it is looked up again next frame.
        /// After a lookup succeeds, the name is cleared whether or not the change was accepted.
        /// </summary>
        bool updateActionScript_ChangeNextAction()
        {
            if (string.IsNullOrEmpty(_currentFrameTempState.NextActionName))
            {
                return false;
            }

            JActionChart pActionChart = FindActionChart(_currentFrameTempState.NextActionName);
            if (pActionChart == null)
                return false;

            bool nextActionSend = false;

            if (ChangeActionChart(pActionChart, true, AvatarAnimator.AnimationBlendTime))
            {
                #region [8=======a 로컬 인풋 리셋
                // Zeroing the previous direction makes IsChangeDirection true for any direction
                // input in this frame's movement step, so the left-right rotation is pushed again
                // under the new chart.
                _currentFrameTempState.PrevInputDirection = Vector3.zero;
                #endregion
            }

            _currentFrameTempState.NextActionName = "";

            return nextActionSend;
        }

        /// <summary>
        /// ChangeActionChart
        /// </summary>
        /// <param name="pActionChart"></param>
        /// <returns></returns>
        public override bool ChangeActionChart(JActionChart pActionChart, bool netSendMessage = true, int nBlendTime = 0)
        {
            // Refuses null charts and any change during auto-move. Otherwise any damage state is
            // cleared and the new chart's action status is applied before the base change, so both
            // take effect even if the base refuses. The base change receives the animator's
            // current blend time. On success with an avatar present, the fixed direction rotation
            // is re-evaluated and the animation info reset.
            if (pActionChart == null)
                return false;

            if (PCLocomotion.AutoMovePath)
            {
                return false;
            }
            if (AvatarStatus.DamageState != eAvatarDamageState.NONE)
            {
                AvatarStatus.DamageState = eAvatarDamageState.NONE;
            }

            SetActionStatus(pActionChart.ActionProperty.ActionStatus);

            if (base.ChangeActionChart(pActionChart, netSendMessage, base.AvatarAnimator.AnimationBlendTime) == false)
                return false;

            if (Avatar != null)
            {
                InputProcess_CheckDirection();

                AvatarAnimator.ResetAnimationInfo();
                changeActionChartImpl_DrawDebugInfo();
            }

            return true;
        }

        // Character 무기 교체
        public async void OnChangeWeapon(JItem main, JItem sub)
        {
            // Runs as async void, so callers cannot await it and the chart switch happens only
            // after the script has loaded. The class key comes from the sub weapon when one is
            // given, else from the main weapon, taking the first UseClassKey entry that
            // FindAvatarClassKey resolves. With neither weapon a fixed key is used, and if no
            // entry resolves, -1 is passed to the loader.
            JActionScript actionScript = null;

            int nClassKey = -1;
            if (sub == null)
            {
                if (main != null)
                {
                    foreach (int key in main.NetData.UseClassKey)
                    {
                        nClassKey = JGameDataInfoManager.FindAvatarClassKey(key);
                        if (-1 != nClassKey)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    nClassKey = 21000001;
                }
            }
            else
            {
                foreach (int key in sub.NetData.UseClassKey)
                {
                    nClassKey = JGameDataInfoManager.FindAvatarClassKey(key);
                    if (-1 != nClassKey)
                    {
                        break;
                    }
                }
            }

            actionScript = await JActionScriptManager.FindOrLoadAsync(nClassKey);
            if (actionScript == null)
            {
                JLogger.WriteError(@"액션스크립트 찾기 실패 !! [AvatarID: {0}]", AvatarKey);
                return;
            }

            if (SetActionScript(actionScript, true))
            {
                // Prefers the WAIT chart. When that resolves to BaseActionChart (or is missing)
                // and a Start_Action chart exists, Start_Action is used instead.
                // base.ChangeActionChart is called directly, bypassing this class's auto-move and
                // damage-state handling.
                int nHashCode = JGameUtil.ComputeHashCode("WAIT");

                JActionChart nextActionChart = FindActionChart(nHashCode);
                if (nextActionChart == null)
                {
                    nextActionChart = BaseActionChart;
                }

                if (nextActionChart == BaseActionChart && FindActionChart("Start_Action") != null)
                {
                    nextActionChart = FindActionChart("Start_Action");
                }
                base.ChangeActionChart(nextActionChart, true, 0);

                JLogger.WriteFormat(@"액션차트 교체 완료 [{0}]", actionScript.Filename);
            }
        }

        /// <summary>
        /// PostUpdate 에서 AvatarLocomotion.Update 하기전에 들어오도록 되어있다
        /// </summary>
        public void UpdateCharacterCamera()
        {
            // Returns early while damaged, with no active chart, with mouse processing off, or
            // without an input object. With shot aim on, the chart's movement type picks how the
            // aim follows the mouse. For every aim movement type, a ray from ShotSource toward
            // ShotTarget then highlights the first avatar it hits.
            JClientCamera cam = ClientCamera;

            Vector3 moveDirection = AvatarLocomotion.PrevMovement;
            JUnityInput mPlayerInput = PlayerInput;

            if ((AvatarStatus.DamageState != eAvatarDamageState.NONE) || (null == ActiveActionChart)
                || (IsMouseProcessInput == false) || null == mPlayerInput) return;

            Vector2 mouseAxisMoveDelta = mPlayerInput.MouseMovement;
            eActionChartMovementType movementType = ActiveActionChart.Movement.MovementType;

            //ShotSource, ShotTarget 관련
            if (cam.GetShotAim())
            {
                if (movementType == eActionChartMovementType.AimRotationMove)
                {
                    cam.UpdateShotModeMovement(moveDirection);
                    UpdateShotSourceAndTarget(mouseAxisMoveDelta);
                }
                else if (movementType == eActionChartMovementType.AimRotation)
                {
                    UpdateShotSourceAndTarget(mouseAxisMoveDelta);
                }
                else if (movementType == eActionChartMovementType.AimRange)
                {
                    UpdateRangeShotMode(mouseAxisMoveDelta);
                }
            }

            // 아이템 선택표시
            if (movementType == eActionChartMovementType.AimRotationMove ||
                 movementType == eActionChartMovementType.AimRotation ||
                 movementType == eActionChartMovementType.AimRange)
            {
                Vector3 target = cam.ShotTarget;
                Vector3 pos = cam.ShotSource;

                Vector3 shotDirection = target - pos;
                shotDirection.Normalize();

                JAvatar selAvatar;

                if (FieldPhysics.RaycastAvatar(new Ray(pos, shotDirection), true, out selAvatar))
                {
                    selAvatar.AvatarRenderer.SetSelectLight(new Vector3(81.0f / 255.0f, 242.0f / 255.0f, 1.0f) * 0.75f, 0.3f);
                }
            }
        }

        /// <summary>
        /// Turns the avatar to face the shot target on the XZ plane, then builds the shot source:
        /// raised by the camera's shot height, moved sideways by ShotModeCameraDistance, and pulled
        /// back along the aim by ShotModeCameraHeight. A height of 2, a distance of 0.5 and a
        /// pull-back of 3 put the source 2 up, 0.5 right and then 3 back along the aim line. The
        /// result goes to the camera and the shot ray.
        /// </summary>
        public void UpdateShotSourceAndCharacterRotation()
        {
            JClientCamera cam = ClientCamera;
            if (IsMouseProcessInput == false || null == cam) return;

            float y = Quaternion.LookRotation(JUtil.MakeDirectionXZ(Avatar.Position, cam.ShotTarget)).eulerAngles.y;

            AvatarLocomotion.SetTargetLocalRotation(y);

            float CameraHeight = cam.GetShotModeHeight;

            Vector3 start = Avatar.Position + Vector3.up * CameraHeight + RightDirection * ShotModeCameraDistance;
            Vector3 direction = (cam.ShotTarget - start);
            direction.Normalize();

            start += -direction * ShotModeCameraHeight;

            cam.ShotSource = start;
            ShotRayPoint = start;

            ShotRayDirection = JUtil.MakeDirection(start, cam.ShotTarget, true);
        }

        /// <summary>
        /// In the Bone branch the fire bone's world matrix is read by rows, one axis a row, as
        /// FireAxis weights them; the engine's transform matrix holds its axes in columns, so it is
        /// transposed first.
        /// </summary>
        public void DecideShotStartEndPositionPC(JActionFrameEventAttackSingleShot pFrameEventAttackBow, out Vector3 vecOutShotStartPos, out Vector3 vecOutShotEndPos)
        {
            // The start defaults to the current weapon's position, or to this transform when no
            // weapon is held. The end stays zero if no pick ray can be made.
            Matrix4x4 boneMatrix = new Matrix4x4();
            vecOutShotEndPos = Vector3.zero;

            // Weapon의 Transform(Forward) 기준으로 움직이게
            JItem pItem = ItemInventory.CurrentWeapon;
            vecOutShotStartPos = (null != pItem) ? pItem.transform.position : transform.position;

            if (MakePickRayForShot() == false)
                return;
            bool bFake = false;

            switch (pFrameEventAttackBow.LockOnType)
            {
                // None, and a Bone event without a bone index, fall back to the fixed-direction
                // shot below. Other lock-on types leave the end at zero for the distance check.
                case eActionScriptArrowLockOnType.None:// 고정
                    bFake = true;
                    break;
                case eActionScriptArrowLockOnType.Bone:
                    {
                        if (pFrameEventAttackBow.BowFireBoneIndex != -1)
                        {
                            boneMatrix = AvatarAnimator.GetBoneMatrixResult(pFrameEventAttackBow.BowFireBoneIndex) * AvatarRenderer.transform.localToWorldMatrix.transpose;
                            // Each row is weighted by the matching FireAxis component and the rows
                            // are summed. The start moves FireDist along that vector, and the end
                            // lies 100 times the vector past the new start.
                            Vector3 vPointX = new Vector3(boneMatrix.m00, boneMatrix.m01, boneMatrix.m02) * pFrameEventAttackBow.FireAxis.x;
                            Vector3 vPointY = new Vector3(boneMatrix.m10, boneMatrix.m11, boneMatrix.m12) * pFrameEventAttackBow.FireAxis.y;
                            Vector3 vPointZ = new Vector3(boneMatrix.m20, boneMatrix.m21, boneMatrix.m22) * pFrameEventAttackBow.FireAxis.z;

                            Vector3 vPointPoint = (vPointX + vPointY + vPointZ);
                            vecOutShotStartPos = vecOutShotStartPos + vPointPoint * pFrameEventAttackBow.FireDist;
                            vecOutShotEndPos = vecOutShotStartPos + vPointPoint * 100.0f;
                        }
                        else
                            bFake = true;
                    }
                    break;
            }

            // A start and end closer than 1 unit also switch to the fixed-direction shot.
            if (Vector3.Distance(vecOutShotStartPos, vecOutShotEndPos) < 1.0f)
            {
                bFake = true;
            }

            // 가상(?)화살 (가상의 표적을 향해 날림)
            if (bFake == true)
            {
                // FireAxis is turned by the avatar yaw and then tilted by VerticalAngle, converted
                // from degrees to radians. The end is placed 10 times that vector from the start.
                Vector3 vecToward = pFrameEventAttackBow.FireAxis;
                vecToward = vecToward.RotateY(LocalRotationY);
                vecToward = vecToward.RotateX(pFrameEventAttackBow.VerticalAngle * JUtil.DegreesToRadians);
                vecOutShotEndPos = vecOutShotStartPos + vecToward * 10.0f;
            }

            // Whichever end was chosen becomes the camera's shot target.
            Avatar.ClientCamera.ShotTarget = vecOutShotEndPos;
        }
        public ePlayerAimState ComputeCrossHairTypeAndSetTarget()
        {
            JFieldPhysics physics = FieldPhysics;

            // Without a pick ray there is no target, and neither the lock point nor the target ID
            // changes.
            if (MakePickRayForShot() == false)
                return ePlayerAimState.TargetNone;

            // 중복코드 (국제화에서 수정가능성)
            JGamePawn targetGamePawn = null;
            JAvatar targetAvatar = null;

            // 에너미 중에서 카메라 히트 표적 찾는다
            bool bHit = physics.RaycastShotTarget(Avatar, _shotRay, eActionTargetType.Enemy, maxDistance: 100.0f, attackableGMK: false, exclusionInvinsibleCharacter: false, ref PCActionState.m_vecCrossHairLockPoint, ref targetAvatar, ref targetGamePawn);

            // The effective range grows by ShootRangeRate percent: a bow range of 20 with a rate
            // of 50 gives 20 + 20 × 50 × 0.01 = 30.
            float distance = ActionState.m_fAttackBowShootRange;
            distance += distance * NetData.InstanceInfo.ShootRangeRate * 0.01f;

            if (bHit)
            {
                // An enemy avatar hit is in range when the lock point lies within range plus the
                // target's width of this avatar. Otherwise the target is cleared and
                // TargetOutRange is returned.
                if (targetAvatar != null)
                {
                    // Target이 사정거리에 없다
                    if (PCActionState.m_vecCrossHairLockPoint.Distance(Position) > distance + targetAvatar.ActionScript.AvatarProperty.Width)
                    {
                        SetTargetCharacterID(0, true);
                        return ePlayerAimState.TargetOutRange;
                    }
                    else
                    {
                        SetTargetCharacterID(targetAvatar.Guid, true);
                        return ePlayerAimState.TargetInRange;
                    }
                }
            }
            else
            {
                // 아무것도 안쏴졌으면 멀리 있는걸로 처리  
                PCActionState.m_vecCrossHairLockPoint = _shotRay.GetPoint(20.0f);
            }
            // A hit on a pawn that is not an avatar, and a miss, both clear the target. On a miss
            // the lock point has already been placed 20 units along the shot ray.
            SetTargetCharacterID(0, true);
            return ePlayerAimState.TargetNone;
        }

        public void UpdateRangeShotMode(Vector2 mouseAxisMoveDelta)
        {
            // Steers the ranged aim with the mouse: the aim turns by minus the mouse x and drops
            // by the mouse y. Any upward component is cut to zero, so the aim never points above
            // horizontal. The enemy raycast then runs along the new ray, and only a miss moves the
            // camera's ShotTarget, to 50 units along the ray.
            JClientCamera cam = ClientCamera;
            if (null == cam)
                return;

            Vector3 destination = cam.ShotTarget;
            Vector3 ShotSource = cam.ShotSource;

            Vector3 direction = destination - ShotSource;
            direction.Normalize();

            direction = direction.RotateY(-mouseAxisMoveDelta.x);
            direction.y += -mouseAxisMoveDelta.y;

            if (direction.y > 0.0f)
            {
                direction.y = 0.0f;
            }

            direction.Normalize();

            ShotRayPoint = ShotSource;
            ShotRayDirection = direction;

            // 중복코드 (국제화에서 수정가능성)
            Vector3 targetPoint = new Vector3(0.0f, 0.0f, 0.0f);
            JGamePawn targetGamePawn = null;
            JAvatar targetAvatar = null;

            // 에너미 중에서 카메라 히트 표적 찾는다
            bool bHit = FieldPhysics.RaycastShotTarget(Avatar, ShotRay, eActionTargetType.Enemy, maxDistance: 100.0f, attackableGMK: false, exclusionInvinsibleCharacter: false, ref targetPoint, ref targetAvatar, ref targetGamePawn);
            // With no hit, the shot target is 50 units along the aim ray.
            if (!bHit)
            {
                targetPoint = ShotRay.GetPoint(50);
                cam.ShotTarget = targetPoint;
            }

            Vector3 AimingVec = targetPoint - Avatar.Position;
            AimingVec.y = 0;
            AimingVec.Normalize();

            // The yaw comes from the horizontal aim's angle to +X: acos gives 0 to π, and a
            // negative z flips the sign. For an aim along +Z, acos(0) = π/2 and z > 0, so the
            // target rotation is π/2 + 1.5π = 2π.
            float angle = Mathf.Acos(Vector3.Dot(AimingVec, Vector3.right));
            if (AimingVec.z < 0)
            {
                angle = -angle;
            }
            AvatarLocomotion.SetTargetLocalRotation(angle + Mathf.PI * 1.5f);
        }

        //원거리 사용자만 매프레임 체크.
        //원/근거리에서 표시할 용도라서
        public void UpdateShotTarget()
        {
            // 서버는 크로스 헤어가 없다!
            if (false == AvatarStatus.HasControlAuthority)
                return;

            // Only the controlling avatar moves ShotTarget: to the enemy hit point within 100
            // units, or to 50 units along the shot ray on a miss.
            if (MakePickRayForShot() == false)
                return;

            // 중복코드 (국제화에서 수정가능성)
            Vector3 targetPoint = new Vector3(0.0f, 0.0f, 0.0f);
            JGamePawn targetGamePawn = null;
            JAvatar targetAvatar = null;

            // 에너미 중에서 카메라 히트 표적 찾는다
            bool bHit = FieldPhysics.RaycastShotTarget(Avatar, _shotRay, eActionTargetType.Enemy, maxDistance: 100.0f, attackableGMK: false, exclusionInvinsibleCharacter: false, ref targetPoint, ref targetAvatar, ref targetGamePawn);
            if (!bHit)
            {
                targetPoint = _shotRay.GetPoint(50);
            }

            ClientCamera.ShotTarget = targetPoint;
        }

        public bool UseItemProcess(JNetData_Item netItem)
        {
            // Returns false without side effects when the player's level is below the item's use
            // level or its cooldown is not yet full. Otherwise the use action name is stored and a
            // use message is built.
            JDataInfo_Item dataInfo = netItem.DataInfo;

            if (NetData.Level < dataInfo.UseLevel)
            {
                JEventHandler.ExecuteEvent<int>(JGameEvents.OnProcessClientParam1Type_PrintMesesageFromEngine, 8);
                return false;
            }
            if (!netItem.IsFullCoolTime)
            {
                JGameInstance.CheckMessageType(eItemErrorMessage.ERROR_NOT_READY_COOLTIME_ITEM);
                return false;
            }

            AvatarAnimator.SetChangeFrameEventActionName(dataInfo.UseActionName);
            NetData.UsedItemActionName = dataInfo.UseActionName;
            NetData.UsedItemID = 0;
            NetData.UsedItemData = null;

            JMESSAGE_NETWORK_SEND_SERVER_USE_ITEM message = new JMESSAGE_NETWORK_SEND_SERVER_USE_ITEM(eC9_NETWORK_SEND_SERVER_ATTACK_TYPE.C9NSSAT_USE_SKILL_1, netItem.ItemKey, dataInfo.Key, Position, AvatarLocomotion.TargetLocalRotationY, dataInfo.IsSpecialUseItem);

            // Instant-use items add a target only when they target self; other instant targets add
            // none. Non-instant items instead remember the item key and data for later use.
            if (netItem.IsInstantUseItem)
            {
                if (dataInfo.TargetType == eActionTargetType.Self)
                {
                    message.AddTarget(AvatarGuid);
                }
                else
                {
                    JDebug.ShowMessageBox("자기자신을 제외한 즉시 스킬 미구현", "[Error]", eMessageBoxType.OK);
                }
            }
            else
            {
                NetData.UsedItemID = netItem.ItemKey;
                NetData.UsedItemData = JGameDataInfoManager.FindItem(dataInfo.Key);
            }

            // Online, the message goes to the server. Offline, the item's effect on the first
            // target is applied locally.
            if (JMessageManager.IsNetwork())
            {
                JEventHandler.ExecuteNetworkEvent<JMESSAGE_NETWORK_SEND_SERVER_USE_ITEM>(JGameEvents.OnMessageType_NetWorkSendServerUseItem, message);
            }
            else
            {
                if (message.m_iCount > 0)
                {
                    long[] guids = message.m_TargetList;
                    JAvatar targetAvatar = CurrentField.FindAvatar(guids[0]);
                    if (targetAvatar != null)
                    {
                        AwaitExtensions.WrapErrors(targetAvatar.AvatarStatus.AddItemAbnoraml(dataInfo, Avatar.AvatarID, targetAvatar.Position));
                    }
                }

                // 판매상점인 경우 BaseUseItemList 에서 삭제
                if (JUserSetting.m_ClientMode == 1)
                {
                    // In client mode 1, each offline use takes one from the stack. When the stack
                    // runs out, the slot is emptied in its storage (normal inventory stays normal,
                    // anything else counts as material) and false is returned before any cooldown
                    // is restarted.
                    netItem.CurStackCount--;
                    if (netItem.CurStackCount <= 0)
                    {
                        NetItemInventory.SetStorageItem((int)netItem.SlotLocation == (int)eStorageLocation.ST_NORMAL_ITEM_INVEN ? (int)eStorageLocation.ST_NORMAL_ITEM_INVEN : (int)eStorageLocation.ST_MATERIAL_ITEM_INVEN, null, (short)netItem.SlotIndex);
                        JGameInstance.ClientInstance.SetInvenItemUpdate();
                        return false;
                    }
                }
            }

            // Every item in storage 0 with the same data info restarts its cooldown, as does the
            // used item, which is then added to the use list.
            List<JNetData_Item> items = NetItemInventory.GetStorageItems(0);
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] != null && items[i].DataInfo == dataInfo)
                {
                    items[i].SetCoolTimeZero();
                }
            }
            netItem.SetCoolTimeZero();
            ItemInventory.AddUseItemList(netItem);

            return true;
        }


        /// <summary>
        /// 바닥에 떨어진 아이템중 충돌하는 아이템 찾는다
        /// </summary>
        /// <returns></returns>
        protected JFieldItem findCollisionItem()
        {
            JAvatar avatar = Avatar;
            return CurrentField.FieldItems.FirstOrDefault(
                fi => fi.CollisionDetection(avatar));
        }

        public async Task PickUpItem(JFieldItem item)
        {
            // The net data is read before the field item is destroyed. Weapon data is then
            // equipped, and the JFieldItem component on the equipped object, if present, is
            // disabled.
            JNetData_Item itemData = item.NetData;

            item.ExecuteQuestEvent_GetItem();

            item.OnDestroy();
            item.Destroy();

            if (itemData.DataInfo.IsWeapon == true)
            {
                JEquipItem eItem = await ItemInventory.EquipItemAsync(itemData, true, true);
                if (eItem != null)
                {
                    JFieldItem fItem = eItem.GetComponent<JFieldItem>();
                    if (fItem != null)
                        fItem.enabled = false;
                }
            }
        }

        public void ResetLoadCustomInfo()
        {
            // Re-arms applying the custom info; it is applied again on a later update only if the
            // info has been loaded.
            AvatarCustomizing.m_bSetCustomInfo = AvatarCustomizing.m_bLoadCustomInfo;
        }

        public bool IsSetCustomInfo()
        {
            return AvatarCustomizing.m_bSetCustomInfo;
        }

        /// <summary>
        /// 캐릭터 체형 레벨
        /// </summary>
        /// <returns>0==150, 1==300, 2==360, 3==400</returns>
        public byte GetCustomWholeScale()
        {
            return (byte)AvatarCustomizing.m_CharacterCustomInfo.WholeScale;
        }

        public short GetHairStyle()
        {
            return AvatarCustomizing.m_CharacterCustomInfo.HairStyle;
        }

        public short GetFaceStyle()
        {
            return AvatarCustomizing.m_CharacterCustomInfo.FaceStyle1;
        }

        public bool IsShowHair()
        {
            // Any ShowHair value other than 1 shows the hair; 1 hides it.
            if (AvatarCustomizing.m_CharacterCustomInfo.ShowHair != 1)
                return true;

            return false;
        }
        /// <summary>
        /// 캐릭터 플레이어 타이머
        /// </summary>
        /// <param name="pFrameEvent"></param>
        public void ControlPlayerTimer(JActionFrameEventPlayerTimer pFrameEvent)
        {
            // Create replaces any timer with the same name hash and starts it running at the
            // event's Time. The other operations do nothing for an unknown name; Toggle flips the
            // running state.
            eActionScriptTimerOperation eControlType = pFrameEvent.ControlType;

            if (eControlType == eActionScriptTimerOperation.Create)
            {
                NPlayerTimer pPlayerTimer = new NPlayerTimer
                {
                    strName = pFrameEvent.Name,
                    bRun = true,
                    fTime = pFrameEvent.Time
                };

                m_mapPlayerTimer[pFrameEvent.NameHashCode] = pPlayerTimer;
            }
            else
            {
                if (false == m_mapPlayerTimer.ContainsKey(pFrameEvent.NameHashCode)) return;

                NPlayerTimer pPlayerTimer = m_mapPlayerTimer[pFrameEvent.NameHashCode];

                switch (eControlType)
                {
                    case eActionScriptTimerOperation.Delete:
                        m_mapPlayerTimer.Remove(pFrameEvent.NameHashCode);
                        break;
                    case eActionScriptTimerOperation.Run:
                        pPlayerTimer.bRun = true;
                        break;
                    case eActionScriptTimerOperation.Stop:
                        pPlayerTimer.bRun = false;
                        break;
                    case eActionScriptTimerOperation.Toggle:
                        pPlayerTimer.bRun = !pPlayerTimer.bRun;
                        break;
                }
            }
        }

        void updateAction_Items()
        {
            // Picks up the first colliding field item, but only with an active chart, with control
            // authority, and in single mode or on the server.
            if (ActiveActionChart == null)
                return;

            if (HasControlAuthority == false)
            {
                return;
            }

            if (JEngineBase.IsSingleMode || JEngineBase.IsNetServer)
            {
                JFieldItem item = findCollisionItem();
                if (item != null)
                {
                    AwaitExtensions.WrapErrors(PickUpItem(item));
                }
            }
        }

        public void UpdateCatch2()
        {
            // When this avatar is held and its holder is gone or dead, it frees itself: rotation
            // calculation comes back on, the damage state is cleared, it changes to WAIT, and the
            // holder ID is zeroed. The implicit bool test of a Unity object treats a missing or
            // destroyed controller as false.
            if (ActionGrab.SourceAvatarID != 0)
            {
                JAvatarActionScriptController actctrl = CurrentField.FindAvatarActionScriptController(ActionGrab.SourceAvatarID);
                if ((!actctrl || actctrl.AvatarStatus.IsDead) && AvatarLocomotion != null)
                {
                    AvatarLocomotion.SetRotationCalcEnable(true);
                    AvatarStatus.DamageState = eAvatarDamageState.NONE;
                    ChangeActionChart("WAIT", true, 3);
                    ActionGrab.SourceAvatarID = 0;
                }
            }
            else
            {
                // Otherwise each held target that is gone, dead, or now held by someone else is
                // thrown. A target still linked to this avatar that has left the CATCH state is
                // thrown with the extra flag set.
                for (int index = 0; index < ActionGrab.TargetAvatarIDs.Count; index++)
                {
                    if (ActionGrab.TargetAvatarIDs[index] != 0)
                    {
                        JAvatarActionScriptController actctrl = CurrentField.FindAvatarActionScriptController(ActionGrab.TargetAvatarIDs[index]);
                        if (!actctrl || actctrl.AvatarStatus.IsDead || (actctrl && actctrl.ActionGrab.SourceAvatarID != Guid))
                        {
                            ThrowGrabbedAvatar(index);
                        }
                        else if (eAvatarDamageState.CATCH != actctrl.AvatarStatus.DamageState)
                            ThrowGrabbedAvatar(index, null, true);
                    }
                }
            }
        }

        public void UpdateResetStun()
        {
            // Refills stun to its base value once it is used up, unless the avatar is currently
            // stunned or the base is zero. With a base of 100, a current value of 0 and no damage
            // state, it becomes 100 again.
            if (NetData.Stun <= 0 && NetData.BaseStat.Stun > 0 &&
                AvatarStatus.DamageState != eAvatarDamageState.STUN)
            {
                NetData.Stun = NetData.BaseStat.Stun;
            }
        }
    }
}
