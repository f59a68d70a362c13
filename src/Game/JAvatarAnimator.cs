/*
 * Drives an avatar's animation clock and the action-chart frame events tied to it. On each Update,
 * except on a server handling a sync event, it drains any hit-lag delay and advances the frame
 * counter by delta time times speed. It then copies target IDs gathered inside the check window
 * and walks the active chart's frame events, firing each one once when its frame is crossed and
 * running post handlers every tick for channeling, rigid-body, hook, move and delay events.
 * OnActionChartChanged must run whenever the chart switches, because it starts the clip, resolves
 * bone and actor indices and resizes the per-event flags that UpdateFrameEvent reads by index. A
 * next-chart name queued by handlers is applied at the end of UpdateFrameEvent, and only by the
 * avatar with control authority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;
namespace Zensator.Game
{
    /// <summary>
    /// 캐릭터 애니메이션 및 모션 제어
    /// </summary>
    public class JAvatarAnimator : JPawnAnimator
    {

        /// <summary>
        /// Returns null when the owning entity is not a JAvatar, and most accessors below read
        /// through Avatar without a null check, so they throw in that case.
        /// </summary>
        public virtual JAvatar Avatar => LegacyEntity as JAvatar;
        public virtual JAvatarRenderer AvatarRenderer => Avatar.AvatarRenderer;
        public virtual JAvatarAnimator AvatarAnimator => Avatar.AvatarAnimator;
        public virtual JSkillStateManager SkillStateManager => Avatar.SkillStateManager;
	    /// <summary>
	    /// Looked up through GetEntityComponent on every read instead of being stored in a field;
	    /// UpdateFrameEvent checks it for null before it touches the active chart.
	    /// </summary>
	    public virtual JAvatarActionScriptController ActionScriptController => this.GetEntityComponent<JAvatarActionScriptController>();
	    public virtual JAvatarActionScriptPCController ActionScriptPCController => this.GetEntityComponent<JAvatarActionScriptPCController>();
	    public virtual JAvatarLocomotion AvatarLocomotion => Avatar.AvatarLocomotion;
	    public virtual JAvatarItemInventory ItemInventory => Avatar.ItemInventory;
	    public virtual JAvatarStatus AvatarStates => Avatar.AvatarStatus;
	    public virtual JCollisionDetector CollisionDetector => this.GetEntityComponent<JCollisionDetector>();
	    public virtual JFieldScene CurrentField => Avatar.CurrentField;
	    /// <summary>
	    /// Null-conditional on the field: it yields null when the avatar has no current field, and
	    /// callers such as the single-shot handler then dereference it directly.
	    /// </summary>
	    public virtual JProjectileManager ProjectileManager => CurrentField?.ProjectileManager;
	    public virtual JFieldPhysics FieldPhysics => CurrentField?.FieldPhysics;
	    public virtual JAvatarSkillController AvatarSkillController => Avatar.SkillController;
	    /// <summary>
	    /// Both chart accessors dereference ActionScriptController, so reading them throws when the
	    /// entity has no such component.
	    /// </summary>
	    public virtual JActionScript ActionScript => ActionScriptController.ActionScript;
	    public virtual JActionChart ActiveActionChart => ActionScriptController.ActiveActionChart;
	    public virtual JGameInstance GameInstance => Avatar.GameInstance;
	    public JNetData_Avatar NetData => Avatar.NetData;
	    public virtual JAvatarPlayerInput_NetSnapshot PlayerInput_NetSnapshot => Avatar.PlayerInput_NetSnapshot;
	    public virtual JClientCamera ClientCamera => Avatar.ClientCamera;
	    


		public virtual bool IsMyAvatar => Avatar.IsMyAvatar;
		public virtual bool HasControlAuthority => Avatar.HasControlAuthority;	//	네트워크별 



		/// <summary>
		/// Per-clip playback state; the properties in the timer region below read and write these
		/// fields directly, so changing a field's meaning here changes those properties as well.
		/// </summary>
		[Serializable]
		public class NAnimationState
		{
			public string CurrentAnimationName = "";
			public float CurrentAnimationTime;
			public float CurrentAnimationSpeed = 1.0f;
			/// <summary>
			/// Hit-lag time left, in seconds. IsHitLag is true while it is positive, updateHitLag
			/// counts it down, and CurrentAnimationDelayFrame converts it to and from frames.
			/// </summary>
			public float CurrentAnimationDelayTime;
			/// <summary>
			/// Multiplied into the Unity animator speed in updateAnimationFrame, so a value below 1
			/// slows the clip during hit lag; it goes back to 1 when the delay runs out.
			/// </summary>
			public float CurrentAnimationDelayTimeScale = 1.0f;
			public bool CurrentAnimationExecuted;
			/// <summary>
			/// Set together with a queued chart name by SetChangeFrameEventActionName and zeroed by
			/// ResetFrame.
			/// </summary>
			public int AnimationBlendTime;
			public eActionChartAnimationLoop CurrentAnimationLoop;
		}
		public NAnimationState AnimationState = new NAnimationState();

		/// <summary>
		/// Parallel lists with one slot per frame event of the active chart, addressed by the
		/// event's position in that chart. UpdateFrameEvent refuses to run unless the flag list
		/// matches the chart's event count.
		/// </summary>
		[Serializable]
		public class NFrameEventInfo
		{
			public List<int> FrameEventIDs = new List<int>();
			public List<int> FrameEventNeedIDs = new List<int>();
			public List<bool> FrameEventExecutedFlags = new List<bool>();
			public List<bool> FrameEventExecutedResults = new List<bool>();

			public string NextActionChartName;
			public string NextAIActionChartName;

			public bool AttackFrameEventSkip;
			public bool IsStartActionChartFrame;
			public float ChannelingEventTimer;
			
			
			/// <summary>
			/// Re-arms every event for a new chart: after each list is resized to the event count,
			/// every slot is rewritten, so no flag or result from the previous chart survives. IDs
			/// and prerequisite IDs are copied so IsNeedIDExecuted can work from indices alone.
			/// </summary>
			public void Reset(List<JActionFrameEvent> frameEvents)
			{
				var count = frameEvents.Count;
				FrameEventExecutedFlags.Resize(count, false);
				FrameEventExecutedResults.Resize(count, false);
				FrameEventIDs.Resize(count);
				FrameEventNeedIDs.Resize(count);
				AttackFrameEventSkip = false;
				// The channeling timer is shared by all events of the chart and restarts here, so
				// an interval cannot carry over from the previous chart.
				ChannelingEventTimer = 0.0f;
				for (var i = 0; i < count; ++i) {
					FrameEventExecutedFlags[i] = false;
					FrameEventExecutedResults[i] = false;
					FrameEventIDs[i] = frameEvents[i].ID;
					FrameEventNeedIDs[i] = frameEvents[i].NeedID;
				}
				IsStartActionChartFrame = true;
			}

			
			/// <summary>
			/// Returns true when the event has no prerequisite (-1). Otherwise it returns the
			/// executed result of the event whose ID equals the prerequisite. With IDs [5, 7] and
			/// prerequisite IDs [-1, 5], index 1 reads the result at index 0. If no event carries
			/// that ID the answer is false, and if several do, the last one wins.
			/// </summary>
			public bool IsNeedIDExecuted(int cFrameEvent)
			{
				var needID = FrameEventNeedIDs[cFrameEvent];
				if (-1 == needID) return true;

				var executed = false;
				for (int i = 0; i < FrameEventIDs.Count; i++)
				{
					if (FrameEventIDs[i] == needID)
					{
						executed = FrameEventExecutedResults[i];
					}
				}

				return executed;
			}
		}
		public NFrameEventInfo FrameEventInfo = new NFrameEventInfo();

		/// <summary>
		/// Written by frame-event handlers through SetChangeFrameEventActionName and consumed, then
		/// cleared, at the end of UpdateFrameEvent.
		/// </summary>
		public string NextActionChartName {
			get => FrameEventInfo.NextActionChartName;
			set => FrameEventInfo.NextActionChartName = value;
		}

		public string NextAIActionChartName {
			get => FrameEventInfo.NextAIActionChartName;
			set => FrameEventInfo.NextAIActionChartName = value;
		}

		
		/// <summary>
		/// TargetID collects hits through AddTargetID between updates, and updateTargetList moves
		/// them into TargetedID while the check window is open.
		/// </summary>
		public List<long> TargetID = new List<long>();
		public List<long> TargetedID = new List<long>();

		[Serializable]
		public class NSkeleton
		{
			public List<C9PhysicsBoneActor> BoneActors;
			
			public List<int> CatchBoneIndices;
			public List<Matrix4x4> CatchPositionBones;
			
			public List<int> HoldMeBoneIndices;
			public List<Matrix4x4> HoldMePositionBones;
			
			/// <summary>
			/// Compared with the chart's group in onActionChartChange_Skeleton so the physics
			/// actors are rebuilt only when the group actually changes.
			/// </summary>
			public int PhysicsBoneActorGroup;

			public bool FootIKCalc;
			public bool LookIKCalc;

			public List<string> CustomScaleBoneNames;
			public List<Vector3> CustomScaleBoneSizes;
		}
		public NSkeleton Skeleton = new NSkeleton();

		
		/// <summary>
		/// 애니메이션 처리를 위한 블랜딩 옵션값을 리턴
		/// 특정 애님 처리를 할 경우에는 새로 만들면 됨.
		/// </summary>
		/// <param name="nBlendTime"></param>
		/// <returns></returns>
		private (int animBlendTime, int delayFrame) getDefaultAnimBlendTime(int nBlendTime)
		{
			//	외부에서 블랜딩 시간을 결정해서 넘어오는 경우에는 처리 금지
			if (0 < nBlendTime) {
				// A positive blend time from the caller wins outright and gets no start delay, so
				// the name-based rules below only apply to zero or negative input.
				return (nBlendTime, 0);
			}
			
			int nDelayFrame = 0;

			// The active chart is dereferenced without a check, so a chart must already be active;
			// the previous chart may be null.
			var activeActionChart = ActionScriptController.ActiveActionChart;
			var prevActionChart = ActionScriptController.PrevActionChart;

			var actionName = activeActionChart.ActionName;
			var previousName = prevActionChart?.ActionName;
			

			// These four throw-damage names force a blend of 0. Because the incoming value is
			// already at most 0 here, the effect is to turn a negative value into 0.
			if (actionName == "DAMAGE_THROW_A" ||
			    actionName == "DAMAGE_THROW2_A" ||
			    actionName == "DAMAGE_THROW_C" ||
			    actionName == "DAMAGE_THROW2_C") {
				nBlendTime = 0;
			}

			if (actionName == "DAMAGE_THROW_B" ||
			    actionName == "DAMAGE_THROW2_B"
			) {
				// A throw hit mid-stage always blends over 7 with no delay. Any name that matches
				// no rule passes its zero or negative blend through, with zero delay.
				nBlendTime = 7;
			} else if (actionName == "WAIT") {
				// Entering WAIT from another chart gives blend 4 and a random start delay from
				// JUtil.RandomRange(0, 30), so idles of nearby avatars drift out of step.
				// Re-entering WAIT, or starting with no previous chart, gives 0 and 0.
				if ((null != prevActionChart) && (actionName != previousName)) {
					nDelayFrame = JUtil.RandomRange(0, 30);
					nBlendTime = 4;
				} else {
					nDelayFrame = 0;
					nBlendTime = 0;
				}
			} else if (actionName == "RUN") {
				// RUN follows the same pattern as WAIT but with a smaller random delay range of 0
				// to 8.
				if ((null != prevActionChart) && (actionName != previousName)) {
					nDelayFrame = JUtil.RandomRange(0, 8);
					nBlendTime = 4;
				} else {
					nDelayFrame = 0;
					nBlendTime = 0;
				}
			}

			return (nBlendTime, nDelayFrame);
		}

		
		/// <summary>
		/// Clears the blend time that SetChangeFrameEventActionName stored.
		/// </summary>
		public void ResetFrame()
		{
			AnimationState.AnimationBlendTime = 0;
		}

		/// <summary>
		/// The order matters. Hit lag is drained first so the time scale is current when the frame
		/// advances, and the frame advances before updateTargetList and UpdateFrameEvent because
		/// both compare against the new _currentFrame and the m_nPreAnimationFrame recorded during
		/// the advance.
		/// </summary>
		public void Update()
		{
            // A server that is processing a sync event does no animation work at all on this tick.
            if (JEngineBase.IsNetServer && JEngineBase.IsNetSyncEvent)  
                return;

            var deltaTime = Time.deltaTime;
            updateHitLag(deltaTime);
            updateAnimationFrame(deltaTime);
            
            updateTargetList();

            UpdateFrameEvent();
        }

        /// <summary>
        /// Runs only while an attack-channeling check is armed. Each tick TargetedID is rebuilt
        /// from TargetID when the current frame is inside the inclusive start–end window, and
        /// TargetID is emptied. With a window of 10–20 and TargetID [3, 8], frame 15 gives
        /// TargetedID [3, 8]; frame 25 leaves it empty.
        /// </summary>
        private void updateTargetList()
        {
            if (m_bTargetCheckAnimationStop)
            {
                TargetedID.Resize(0);
                if (m_nTargetCheckAnimationStartFrame <= _currentFrame &&
                    m_nTargetCheckAnimationEndFrame >= _currentFrame)
                {
                    for (var i = 0; i < TargetID.Count; ++i)
                    {
                        TargetedID.Add(TargetID[i]);
                    }
                }
                TargetID.Resize(0);
            }
        }

        /// <summary>
        /// 액션차트가 바뀐 경우 처리사항
        /// </summary>
        /// <param name="nBlendTime"></param>
        /// <returns></returns>
        public int OnActionChartChanged(int nBlendTime)
        {
	        // Must be called after the controller switches to the new chart, because everything
	        // below reads ActiveActionChart and PrevActionChart.
	        var activeActionChart = ActionScriptController.ActiveActionChart;
	        var actionFilename = activeActionChart.Animation.AnimationFilename;
	        // The returned blend time is both passed to the animator and returned to the caller;
	        // the delay frame goes to ChangeAnimation as its tick argument.
	        var (animBlendTime, delayFrame) = getDefaultAnimBlendTime(nBlendTime);
	        // GetAddAnimationSpeedRate returns 1.0, so the chart's own speed is used unchanged.
	        var animSpeed = activeActionChart.Animation.AnimationSpeed * GetAddAnimationSpeedRate();
	        var animExecuted = ChangeAnimation(
		        activeActionChart.ActionName,
		        actionFilename,
		        animBlendTime,
		        animSpeed,
		        delayFrame);

	        // Counts as executed when the clip change succeeded, or whenever IsGMKCharacter is
	        // false, so a failed change is reported as executed for those avatars.
	        AnimationState.CurrentAnimationExecuted = animExecuted || Avatar.IsGMKCharacter == false;

            
            /*	프레임이벤트 처리	*/
            SetTargetCheckAnimationStop(false);
            // Bone, trace and physics-group setup happens only when IsNetClientSync is set.
            if (JEngineBase.IsNetClientSync) {
                onActionChartChange_FrameEvents(activeActionChart);
                onActionChartChange_Skeleton(activeActionChart);
            }
            
            
            /*	변수 초기화	*/
            FrameEventInfo.Reset(activeActionChart.FrameEvents);
            SetRegistStopAnimationTick(-1.0f);
            // Stops an AttackMove boost from the previous chart from moving the avatar during the
            // new one.
            ActionScriptController.ActionLocomotionState.UsingAddMovement = false;	
            
            //	애니메이션 블랜딩 타임을 리턴
            return animBlendTime;
        }

        /// <summary>
        /// Prepares per-chart state for each event whose action-index list matches the avatar's
        /// current action index. Resolved bone and actor indices are written back into the event
        /// objects, and each lookup runs only while the stored index is still -1.
        /// </summary>
        private void onActionChartChange_FrameEvents(JActionChart activeActionChart)
        {
            for (int i = 0; i < activeActionChart.FrameEvents.Count; i++)
            {
                JActionFrameEvent actionFrameEvent = activeActionChart.FrameEvents[i];
                
                //*	액션인덱스 비교(순차적이워야함.)*/
                if ( JGameUtil.FindActionIndex(
                    ActionScriptController.NetData.DataInfo.ActionIndexHashCode, actionFrameEvent.lstActionIndexHashCode) )
                {
                    var actionType = actionFrameEvent.FrameEventType;
                    switch (actionType)
                    {
                        case eActionScriptFrameEventType.AttackChanneling:
                            var attackChanneling = (JActionFrameEventAttackChanneling) actionFrameEvent;
                            SetTargetCheckAnimationStop(true);
                            // Arms the target check for this event's frame window;
                            // updateTargetList uses it to decide which frames copy collected
                            // targets.
                            SetTargetCheckAnimationFrame(attackChanneling.Frame, attackChanneling.EndFrame);

                            // Trace length is the item-adjusted attack range scaled by the
                            // character's size, so a larger avatar sweeps a longer trace.
                            var range = ItemInventory.GetItemAttackRange(
                                attackChanneling.UseAttackItemType, attackChanneling.AttackRange) *
                                    Avatar.GetCharacterScale();
                            SetTraceLength(range);
                            SetTraceWidth(attackChanneling.TraceRadius);
                            SetTraceAxis(attackChanneling.TraceAxis);                            
                            
                            if (attackChanneling.TraceBoneIndex == -1)
                            {
                                attackChanneling.TraceBoneIndex = GetBoneIndex(attackChanneling.TraceBoneName);
                            }

                            // Inside the switch, continue moves on to the next frame event, so an
                            // unresolved bone leaves the previous trace bone index in place.
                            if (attackChanneling.TraceBoneIndex == -1) continue;
                            SetTraceBoneIndex(attackChanneling.TraceBoneIndex);
                            break;
                        case eActionScriptFrameEventType.FrameDelay:
                            //	히트 중단 효과때 몰루 일단 1프레임 정지
                            SetRegistStopAnimationTick(actionFrameEvent.Frame + 0.5f);
                            break;
                        case eActionScriptFrameEventType.SwordTrail:
                            // Sword trails turn on only for charts that carry the ApplyLight
                            // attribute; other charts skip the event.
                            if (false == activeActionChart.IsActionAttr(eActionChartAttrType.ApplyLight))
                                continue;

                            var swordTrail = (JActionFrameEventSwordTrail) actionFrameEvent;
                            AvatarRenderer.SetTrailOn(true, activeActionChart.ActionName, swordTrail.Index);
                            break;
                        case eActionScriptFrameEventType.AttackBone: {
                            var attackBone = (JActionFrameEventAttackBone) actionFrameEvent;
                            if (attackBone.BoneIndex == -1)
                            {
                                attackBone.BoneIndex = GetBoneIndex(attackBone.AttackBoneName);
                            }
                            break;
                        }
                        case eActionScriptFrameEventType.AttackRigidBody: {
                            var attackRigidBody = (JActionFrameEventAttackRigidBody) actionFrameEvent;
                            if (attackRigidBody.RigidBodyIndex == -1)
                            {
                                attackRigidBody.RigidBodyIndex = FindBoneActorIndex(attackRigidBody.AttackRigidBodyName);
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the chart's IK switches on every change, but rebuilds the physics bone actors
        /// only when the chart asks for a different actor group.
        /// </summary>
        private void onActionChartChange_Skeleton(JActionChart activeActionChart)
        {
            JActionScript actionScript = ActionScriptController.ActionScript;

            SetFootIKCalc(activeActionChart.IsActionAttr(eActionChartAttrType.FootIK));
            SetLookIKCalc(activeActionChart.IsActionAttr(eActionChartAttrType.LookIK));
                    
            //-- collision detector	인덱스가 달라질 경우만 갱신
            if (GetPhysBoneActorGroup() != activeActionChart.Attack.PhysBoneActorGroup)
            {
                SetPhysBoneActorGroup(activeActionChart.Attack.PhysBoneActorGroup);
                // Actors are rebuilt only when the group number is below the count of collision
                // infos; otherwise the new group number is stored and the actors stay as they
                // were.
                if (actionScript.Collision.CollisionInfos.Count > activeActionChart.Attack.PhysBoneActorGroup )
                {
                    ResetPhysicsBoneActor();
                    var collisionInfos = actionScript.Collision.CollisionInfos;
                    for (var i = 0; i < collisionInfos.Count; ++i)
                    {
                        JCollisionInfo collisionInfo = collisionInfos[i];
                        // Only collision infos that belong to the requested group are registered;
                        // each keeps its resolved actor index, so the name lookup runs once per
                        // info.
                        if (collisionInfo.m_nActorGroupID == activeActionChart.Attack.PhysBoneActorGroup)
                        {
                            collisionInfo.m_nNxActorIndex =
                                -1 == collisionInfo.m_nNxActorIndex
                                    ? FindBoneActorIndex(collisionInfo.m_strShapeName)
                                    : collisionInfo.m_nNxActorIndex;

                            if (collisionInfo.m_nNxActorIndex != -1)
                            {
                                SetPhysicsBoneActorInfo(collisionInfo.m_nNxActorIndex, (int) collisionInfo.m_CollisionType,
                                    collisionInfo.m_fDamageRate, (int) collisionInfo.m_JointType);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores duplicates, so an entity hit by several checks in one tick is listed once.
        /// </summary>
        public void AddTargetID(long id)
        {
            if (false == TargetID.Contains(id)) {
                TargetID.Add(id);
            }
        }




        #region 인게임 타이머 API

        public float CurrentAnimationDelayTimeScale {
            get => AnimationState.CurrentAnimationDelayTimeScale;
            set => AnimationState.CurrentAnimationDelayTimeScale = value;
        }

        /// <summary>
        /// Replaces the remaining hit lag. The slow-down scale applies only when the delay is
        /// positive; a zero or negative delay forces the scale back to 1. Listeners are told the
        /// new scale through OnChangeOwnerTimeScale.
        /// </summary>
        public void SetDelayFrame(float delayFrame, float timeScale)
        {
            CurrentAnimationDelayFrame = delayFrame;
            CurrentAnimationDelayTimeScale = (0 < delayFrame) ? timeScale : 1.0f;
            JEventHandler.ExecuteEvent(Avatar, "OnChangeOwnerTimeScale", CurrentAnimationDelayTimeScale);
        }

        /// <summary>
        /// Adds to the current hit lag instead of replacing it, and picks the scale from the
        /// resulting total: adding -3 frames to 2 leaves a negative total, so the scale resets to
        /// 1.
        /// </summary>
        public void AddDelayFrame(float delayFrame, float timeScale)
        {
            CurrentAnimationDelayFrame += delayFrame;
            CurrentAnimationDelayTimeScale = (0 < CurrentAnimationDelayFrame) ? timeScale : 1.0f;
            JEventHandler.ExecuteEvent(Avatar, "OnChangeOwnerTimeScale", CurrentAnimationDelayTimeScale);
        }

        /// <summary>
        /// True while any hit-lag time remains.
        /// </summary>
        public bool IsHitLag => 0.0f < AnimationState.CurrentAnimationDelayTime;

		public string CurrentAnimationName {
			get => AnimationState.CurrentAnimationName;
			set => AnimationState.CurrentAnimationName = value;
		}

		public float CurrentAnimationTime {
			get => AnimationState.CurrentAnimationTime;
			set => AnimationState.CurrentAnimationTime = value;
		}

		public float CurrentAnimationDelayTime {
			get => AnimationState.CurrentAnimationDelayTime;
			set => AnimationState.CurrentAnimationDelayTime = value;
		}

		public float CurrentAnimationSpeed {
			get => AnimationState.CurrentAnimationSpeed;
			set => AnimationState.CurrentAnimationSpeed = value;
		}

		/// <summary>
		/// Converts between frames and the stored seconds using a frame rate of at least 30. The
		/// setter truncates with an int cast, so 2.7 frames is stored as 2 frames.
		/// </summary>
		public float CurrentAnimationDelayFrame {
			get => JUtil.TimeToFrame(AnimationState.CurrentAnimationDelayTime, Mathf.Max(_frameRate, 30.0f));
			set => AnimationState.CurrentAnimationDelayTime = JUtil.FrameToTime((int) value, Mathf.Max(_frameRate, 30.0f));
		}

		public int AnimationBlendTime {
			get => AnimationState.AnimationBlendTime;
			set => AnimationState.AnimationBlendTime = value;
		}

		public bool CurrentAnimationExecuted => AnimationState.CurrentAnimationExecuted;

		/// <summary>
		/// Counts hit lag down by real delta time. The scale reset and the time-scale event happen
		/// only on the tick when the subtraction drops below zero, and the time is clamped back to
		/// 0 there.
		/// </summary>
		private void updateHitLag(float deltaTime)
		{
			if (!IsHitLag)
				return;

			CurrentAnimationDelayTime -= deltaTime;
			if (CurrentAnimationDelayTime < 0.0f) {
				CurrentAnimationDelayTime = 0.0f;
				CurrentAnimationDelayTimeScale = 1.0f;
				JEventHandler.ExecuteEvent(Avatar, "OnChangeOwnerTimeScale", CurrentAnimationDelayTimeScale);
			}
		}

		#endregion





		#region 기타 API

		[Serializable]
		public class NAttachSound
		{
			[Header("JAvatarAnimator AttachSound ClassValue")]
			public string hSound;
			public string strBoneName;

			public NAttachSound(string hSound, string pszBoneName)
			{
				this.hSound = hSound;
				this.strBoneName = pszBoneName;
			}
		}

		public List<NAttachSound> AttachSounds;

		public List<JActionFrameEventSwordTrail> FrameEventSwordTrails;
		public List<JActionFrameEventSwordTrailTexture> FrameEventSwordTrailTextures;

		public float m_fTraceLength;
		public float m_fTraceWidth;
		public Vector3 m_vecTraceAxis;

		public bool m_bIsLoadBone;

		/// <summary>
		/// The whole-body scale limits are used by ApplyAvatarScale to map a custom value onto the
		/// range 0.95 to 1.05.
		/// </summary>
		public const int NUM_CUSTOM_FACE = 9;
		public const int NUM_CUSTOM_BODY = 11;
		public const float MIN_CUSTOM_BODY_SCALE = 0.95f;
		public const float MAX_CUSTOM_BODY_SCALE = 1.05f;
		public const int CUSTOMFACE = 9;
		public const int CUSTOMBODY = 11;
		public const float MINCUSTOMBODYSCALE = 0.95f;
		public const float MAXCUSTOMBODYSCALE = 1.05f;

		public JAvatarAnimator.RAnimationInfo GetAnimationInfo()
		{
			return this.m_AnimationInfo;
		}

		/// <summary>
		/// On a server the clip always counts as finished, so callers never wait on animation
		/// there.
		/// </summary>
		public bool GetAnimationEnd()
		{
			if (JEngineBase.IsNetServer)
				return true;

			return this.m_AnimationInfo.m_bAnimationEnd;
		}

		/// <summary>
		/// MemberwiseClone gives a shallow copy, so a clone shares its m_matUpdateBone array with
		/// the original.
		/// </summary>
		public class RAnimationInfo
		{
			public bool m_bAnimationEnd;
			public Matrix4x4[] m_matUpdateBone;
			public float m_fCurrentAnimationTick;

			public RAnimationInfo()
			{
				this.m_matUpdateBone = new Matrix4x4[6];
			}

			public RAnimationInfo Clone()
			{
				return base.MemberwiseClone() as RAnimationInfo;
			}
		}

		public RAnimationInfo m_AnimationInfo = new RAnimationInfo();


		/// <summary>
		/// On a server handling a sync event it reports success without touching the animator.
		/// </summary>
		public bool ChangeAnimation(
			string strActionName,
			string strAnimationName,
			int nBlendTime,
			float fAnimationSpeed,
			int nAnimationTick = 0)
		{
			if (JEngineBase.IsNetServerSyncEvent)
				return true;

			//	다른 캐릭터 오류 난 경우
			if (!this.ChangeAnimation(strAnimationName, nBlendTime)) {
				JLogger.WriteError("SetAnimation Failed [{0}] !!", strAnimationName);
				return false;
			}
			
			// Playback restarts one frame into the clip, and the end flag is cleared so
			// GetAnimationEnd reports false until updateAnimationFrame sees the end.
			AnimationState.CurrentAnimationTime = (1.0f / this._frameRate);
			AnimationState.CurrentAnimationName = strAnimationName;
			this.m_AnimationInfo.m_bAnimationEnd = false;
			CurrentAnimationSpeed = fAnimationSpeed;

			return true;
		}


		/// <summary>
		/// Float parameters ease toward their targets with Mathf.Lerp at rate deltaTime times 5,
		/// and Lerp clamps t at 1. From 0 toward 1 with deltaTime 0.02, t is 0.1, so one tick gives
		/// 0.1. Integer and bool parameters are set at once.
		/// </summary>
		public void ApplyActionScriptParameter(
			NActionsScriptAnimatorParameter animParams, float deltaTime)
		{
			foreach ( var param in animParams.SingleValues )
				AvatarAnimator.SetFloat(param.Key,
					Mathf.Lerp( AvatarAnimator.GetFloat(param.Key), param.Value, deltaTime * 5.0f));

			foreach (var param in animParams.IntValues)
				AvatarAnimator.SetInteger(param.Key, param.Value);

			foreach (var param in animParams.BoolValues)
				AvatarAnimator.SetBool(param.Key, param.Value);
		}

		public void LoadAnimation(string strParameter)
		{
			
		}

		public void UnloadAnimation(string strParameter)
		{

		}

		public void ReloadAnimation(string strParameter)
		{

		}

		/// <summary>
		/// Takes a shallow clone of the given info, so the bone matrix array is shared with pInfo.
		/// </summary>
		public void GetAnimationInfo(JAvatarAnimator.RAnimationInfo pInfo)
		{
			this.m_AnimationInfo = pInfo.Clone();
		}


		/// <summary>
		/// Advances the clip by hand in step with the Unity animator. The speed is the clip speed
		/// times the hit-lag scale, and it is also written to the animator so both move at the same
		/// rate.
		/// </summary>
		private void updateAnimationFrame(float deltaTime)
		{
			var speed = CurrentAnimationSpeed * CurrentAnimationDelayTimeScale;
			_unityAnimator.speed = speed;
			
			
			//	start frame event index
			m_nPreAnimationFrame = (int)_currentFrame;

			//	advance time
			var deltaAnimatorTime = deltaTime * speed;
			_currentLength += deltaAnimatorTime;
			// At 30 frames per second, speed 1 and deltaTime 0.05, the frame moves 1.5, from 10.0
			// to 11.5, so events at frame 11 fire this tick.
			_currentFrame += deltaAnimatorTime * _frameRate;

			if ( AnimationEnd )
			{
				// A non-looping clip reports its end, and a looping one does not. Frame and length
				// go back to 0 and every executed flag is cleared, so each event can fire again on
				// the next pass; executed results are left as they were.
				m_AnimationInfo.m_bAnimationEnd = false == CurrentStateLoop;
				_currentFrame = 0.0f;
				_currentLength = 0.0f;

				for ( int i = 0, l = FrameEventInfo.FrameEventExecutedFlags.Count; i < l; i++ )
					FrameEventInfo.FrameEventExecutedFlags[i] = false;
			}
		}

		/// <summary>
		/// Returns 1.0.
		/// </summary>
		public float GetAddAnimationSpeedRate()
		{
			float result = 1.0f;
			var frameEvent = ActionScriptController.ActiveActionChart;
			return result;
		}

        #endregion





		#region 프레임이벤트

		
		/// <summary>
		/// 프레임 이벤트 갱신
		/// </summary>
		public void UpdateFrameEvent() 
		{
			// Nothing runs without a controller or an active chart, or while the avatar's
			// animation is frozen.
			if (ActionScriptController == null ||
			    ActiveActionChart == null ||
			    Avatar.AnimationFreeze)
			{
				return;
			}

			var frameEvents = ActiveActionChart.FrameEvents;
			var frameEventExecutedFlags = FrameEventInfo.FrameEventExecutedFlags;
			var frameEventExecutedResults = FrameEventInfo.FrameEventExecutedResults;

			// A flag list of the wrong size means FrameEventInfo.Reset has not run for this chart,
			// and indexing it would go out of range.
			if (frameEventExecutedFlags == null ||
			    frameEvents.Count != frameEventExecutedFlags.Count) {
				return;
			}

			// Attack and damage positions are set to the avatar's position before any handler
			// runs, so hit checks in this tick use the current position.
			CollisionDetector.AttackPosition = Position;
			CollisionDetector.DamagePosition = Position;
			SetIKLookAtTaget(
					ActionScriptController.TargetAvatarController != null
						? ActionScriptController.TargetAvatarController.Avatar : null);
			

			for (var cFrameEvent = 0; cFrameEvent < frameEvents.Count; ++cFrameEvent) {
				var pFrameEvent = frameEvents[cFrameEvent];
				
				// Events tagged for other action indices are skipped entirely, including their
				// post handling.
				if (false == JGameUtil.FindActionIndex(NetData.DataInfo.ActionIndexHashCode, pFrameEvent.lstActionIndexHashCode))
					continue;

				
				// Frame -1 means the event matches on every tick. Otherwise it fires when its
				// frame lies in the span crossed this tick. An event that has not fired yet is
				// also forced to fire when the clip ends, so a frame beyond the clip's length
				// still runs once.
				var frameMatch = (pFrameEvent.Frame == -1) || 
				                 JUtil.InRangeFrame(m_nPreAnimationFrame, (int)_currentFrame, pFrameEvent.Frame);
				var executeFrameEvent = !frameEventExecutedFlags[cFrameEvent] &&
				                        (frameMatch || AnimationEnd);
				// The attack direction is built from the target yaw plus the chart's extra attack
				// angle, and is worked out for every event whether or not the handler uses it.
				var attackDirection = JUtil.AngleToDirection(
					    AvatarLocomotion.TargetLocalRotationY +
					    ActiveActionChart.Attack.AddAttackDirection);

				//	Update fame event is Executed
				if (executeFrameEvent) {
					// The flag is set before the prerequisite check, so an event whose
					// prerequisite did not succeed is used up until the flags are cleared at clip
					// end or on a chart change. Its result counts as true here, and post handlers
					// may overwrite it with the real hit outcome.
					frameEventExecutedFlags[cFrameEvent] = true;
					frameEventExecutedResults[cFrameEvent] = true;
					if (!FrameEventInfo.IsNeedIDExecuted(cFrameEvent)) continue;
					updateFrameEvent_Process(cFrameEvent, pFrameEvent, attackDirection);
				}

				// Post handlers run on every tick for every matching event. executeFrameEvent
				// tells them whether the event fired this tick, and several of them do nothing on
				// that tick.
				updateFrameEvent_ProcessPost(cFrameEvent, pFrameEvent, executeFrameEvent, attackDirection);
			}

			// Only the avatar with control authority applies a queued chart change, and it clears
			// the request on every tick whether or not a change happened.
			if (HasControlAuthority) {
				var actionName = FrameEventInfo.NextActionChartName;
				if (!string.IsNullOrEmpty(actionName)) {
					// Requesting the chart that is already active does nothing, so the current
					// chart is not restarted.
					if (ActiveActionChart.ActionName != FrameEventInfo.NextActionChartName) {
						ActionScriptPCController.ChangeActionChart(actionName);
						JLogger.WriteFormat("PLAYER ACTION | m_strChangeFrameEventAction({0})\n", actionName);
					}
				}
				FrameEventInfo.NextActionChartName = "";
			}
		}

        
		/// <summary>
		/// 처리할 프레임 이벤트 타입을 결정
		/// </summary>
		/// <param name="cFrameEvent"></param>
		/// <param name="pFrameEvent"></param>
		/// <param name="attackDirection"></param>
		private void updateFrameEvent_Process(int cFrameEvent, JActionFrameEvent pFrameEvent, Vector3 attackDirection)
		{
			
			// Dispatches a fired event to its handler, casting to the type its FrameEventType
			// declares. Force, Fury and the sword-trail types do nothing at fire time, and types
			// not listed are ignored.
			switch (pFrameEvent.FrameEventType) {
				case eActionScriptFrameEventType.AttackNormal:
					EventFrameProcess((JActionFrameEventAttackNormal) pFrameEvent, cFrameEvent, attackDirection);
					break;

				case eActionScriptFrameEventType.AttackBomb:
					EventFrameProcess((JActionFrameEventAttackBomb) pFrameEvent, cFrameEvent, attackDirection);
					break;

				case eActionScriptFrameEventType.AttackSingleShot:
					EventFrameProcess((JActionFrameEventAttackSingleShot) pFrameEvent);
					break;

				case eActionScriptFrameEventType.AttackBone:
					EventFrameProcess((JActionFrameEventAttackBone) pFrameEvent, cFrameEvent, attackDirection);
					break;

				case eActionScriptFrameEventType.AttackRigidBody:
					EventFrameProcess((JActionFrameEventAttackRigidBody) pFrameEvent, cFrameEvent, attackDirection);
					break;

				case eActionScriptFrameEventType.AttackChannelingMonster:
					// This handler clears the flag and result that were just set, so the event is
					// re-armed and its post handler keeps attacking on later ticks.
					EventFrameProcessAttackRange(cFrameEvent);
					break;

				case eActionScriptFrameEventType.AttackChanneling:
					EventFrameProcessAttackRound((JActionFrameEventAttackChanneling) pFrameEvent);
					break;

				case eActionScriptFrameEventType.AttackHook:
					EventFrameProcess((JActionFrameEventAttackHook) pFrameEvent);
					break;

				case eActionScriptFrameEventType.RangeAreaAttack:
					EventFrameProcessRangeAreaAttack((JActionFrameEventRangeAreaAttack) pFrameEvent);
					break;

				case eActionScriptFrameEventType.RangeAreaDamage:
					EventFrameProcessRangeAreaDamage((JActionFrameEventRangeAreaDamage) pFrameEvent);
					break;

				case eActionScriptFrameEventType.AttackMove:
					EventFrameProcess((JActionFrameEventAttackMove) pFrameEvent);
					break;
				
				case eActionScriptFrameEventType.SetClientCameraMode:
					EventFrameProcessSetClientCameraMode((JActionFrameEventSetClientCameraMode) pFrameEvent);
					break;

				case eActionScriptFrameEventType.CameraShake:
					EventFrameProcessCameraShake((JActionFrameEventCameraShake) pFrameEvent);
					break;

				case eActionScriptFrameEventType.FrameDelay:
					EventFrameProcess((JActionFrameEventFrameDelay) pFrameEvent);
					break;

				case eActionScriptFrameEventType.Sound:
					EventFrameProcessSound((JActionFrameEventSound) pFrameEvent);
					break;

				case eActionScriptFrameEventType.Situation:
					EventFrameProcessSituation((JActionFrameEventSituation) pFrameEvent);
					break;


				//		신규 추가
				case eActionScriptFrameEventType.PlayerTimer: 
					EventFrameProcessPlayerTimer((JActionFrameEventPlayerTimer) pFrameEvent); 
					break;

				case eActionScriptFrameEventType.WallClimbingStart: 
					OnFrame_ClimbingStart((JActionFrameEventClimbingStart) pFrameEvent);		
					break;

				case eActionScriptFrameEventType.WallClimbingEnd: 
					OnFrame_ClimbingEnd((JActionFrameEventClimbingEnd) pFrameEvent);		
					break;

				case eActionScriptFrameEventType.ShortClimbingStart: 
					OnFrame_ShortClimbingStart((JActionFrameEventShortClimbingStart) pFrameEvent);		
					break;

				case eActionScriptFrameEventType.ShortClimbingEnd: 
					OnFrame_ShortClimbingEnd((JActionFrameEventShortClimbingEnd) pFrameEvent);		
					break;

				case eActionScriptFrameEventType.AvatarGrabSetting: 
					OnFrame_AvatarGrabSetting((JActionFrameEventAvatarGrabSetting) pFrameEvent);		
					break;

				case eActionScriptFrameEventType.Effect:
					EventFrameProcessEffect((JActionFrameEventEffect) pFrameEvent);
					break;

				case eActionScriptFrameEventType.EffectActive:
					EventFrameProcessEffectActive((JActionFrameEventEffectActive) pFrameEvent);
					break;

				case eActionScriptFrameEventType.EffectLightIntensity:
					EventFrameProcessEffectLightIntensity((JActionFrameEventEffectLightIntensity) pFrameEvent);
					break;

				case eActionScriptFrameEventType.FootstepEffect:
					EventFrameProcessFootstepEffect((JActionFrameEventFootstepEffect) pFrameEvent);
					break;

				case eActionScriptFrameEventType.GroundHitEffect:
					EventFrameProcessGroundHitEffect((JActionFrameEventGroundHitEffect) pFrameEvent);
					break;

				case eActionScriptFrameEventType.Decal:
					EventFrameProcessDecal((JActionFrameEventDecal) pFrameEvent);
					break;

				case eActionScriptFrameEventType.Throw:
					EventFrameProcessThrow((JActionFrameEventThrow) pFrameEvent);
					break;

				case eActionScriptFrameEventType.SetRotation:
					EventFrameProcessSetRotation();
					break;

				case eActionScriptFrameEventType.ResetCheckTargetID:
					EventFrameProcessResetCheckTargetID();
					break;

				case eActionScriptFrameEventType.Weather:
					EventFrameProcessWeatherColorTable((JActionFrameEventWeather) pFrameEvent);
					break;

				case eActionScriptFrameEventType.MeshSlotShow:
					EventFrameProcessMeshSlotShow((JActionFrameEventMeshSlotShow) pFrameEvent);
					break;


				case eActionScriptFrameEventType.BowStringShow:
					EventFrameProcessBowStringShow((JActionFrameEventBowStringShow) pFrameEvent);
					break;

				case eActionScriptFrameEventType.PickItem:
					EventFrameProcessPickItem((JActionFrameEventPickItem) pFrameEvent);
					break;

				case eActionScriptFrameEventType.CreateObjectScene:
					EventFrameProcessCreateObjectScene((JActionFrameEventCreateObjectScene) pFrameEvent);
					break;

				case eActionScriptFrameEventType.DeleteObjectScene:
					EventFrameProcessDeleteObjectScene((JActionFrameEventDeleteObjectScene) pFrameEvent);
					break;

				case eActionScriptFrameEventType.ColorChange_Skin:
					EventFrameProcessColorChange_Skin((JActionFrameEventColorChange_Skin) pFrameEvent);
					break;

				case eActionScriptFrameEventType.ColorChange_Hair:
					EventFrameProcessColorChange_Hair((JActionFrameEventColorChange_Hair) pFrameEvent);
					break;

				case eActionScriptFrameEventType.ColorChange_C1:
					EventFrameProcessColorChange_C1((JActionFrameEventColorChange_C1) pFrameEvent);
					break;

				case eActionScriptFrameEventType.ColorChange_C2:
					EventFrameProcessColorChange_C2((JActionFrameEventColorChange_C2) pFrameEvent);
					break;

				case eActionScriptFrameEventType.ColorChange_C3:
					EventFrameProcessColorChange_C3((JActionFrameEventColorChange_C3) pFrameEvent);
					break;

				case eActionScriptFrameEventType.ColorChange_C4:
					EventFrameProcessColorChange_C4((JActionFrameEventColorChange_C4) pFrameEvent);
					break;

				case eActionScriptFrameEventType.ColorChange_C5:
					EventFrameProcessColorChange_C5((JActionFrameEventColorChange_C5) pFrameEvent);
					break;

				case eActionScriptFrameEventType.ColorChange_C6:
					EventFrameProcessColorChange_C6((JActionFrameEventColorChange_C6) pFrameEvent);
					break;

				case eActionScriptFrameEventType.Summon:
					EventFrameProcessSummon((JActionFrameEventSummon) pFrameEvent);    
					break;

				case eActionScriptFrameEventType.BoneScale:
					EventFrameProcessBoneScale((JActionFrameEventBoneScale) pFrameEvent, AvatarRenderer);
					break;

				case eActionScriptFrameEventType.BoneLight:
					EventFrameProcessBoneLight((JActionFrameEventBoneLight)pFrameEvent, AvatarRenderer);
					break;
				case eActionScriptFrameEventType.CustomBoneLight:
					EventFrameProcessCustomBoneLight((JActionFrameEventCustomBoneLight)pFrameEvent, AvatarRenderer);
					break;
				case eActionScriptFrameEventType.SelfRemove:
					EventFrameProcessSelfRemove((JActionFrameEventSelfRemove)pFrameEvent);
					break;
				case eActionScriptFrameEventType.Visible:
					EventFrameProcessVisible((JActionFrameEventVisible)pFrameEvent);
					break;
				case eActionScriptFrameEventType.PickupPhysics:
					EventFrameProcessPickupPhysics((JActionFrameEventPickupPhysics)pFrameEvent, false);
					break;

				case eActionScriptFrameEventType.PutdownPhysics:
					EventFrameProcessPutdownPhysics((JActionFrameEventPutdownPhysics)pFrameEvent);
					break;

				case eActionScriptFrameEventType.ThrowPhysics:
					EventFrameProcessThrowPhysics((JActionFrameEventThrowPhysics)pFrameEvent);
					break;

				case eActionScriptFrameEventType.ObstacleEnable:
					EventFrameProcessObstacleEnable((JActionFrameEventObstacleEnable)pFrameEvent);
					break;

				case eActionScriptFrameEventType.ChangeBonePhysShape:
					EventFrameProcessChangeBonePhysShapeType((JActionFrameEventChangeBonePhysShapeType)pFrameEvent);
					break;

				case eActionScriptFrameEventType.ChangeCollisionType:
					EventFrameProcessChangeCollisionType((JActionFrameEventChangeCollisionType)pFrameEvent);
					break;

				case eActionScriptFrameEventType.PhysAnimation:
					EventFrameProcessPhysAnimation((JActionFrameEventPhysAnimation)pFrameEvent);
					break;

				case eActionScriptFrameEventType.MotionBlurRate:
					EventFrameProcessMotionBlurRate((JActionFrameEventMotionBlurRate)pFrameEvent);
					break;

				case eActionScriptFrameEventType.CenterBlur:
					EventFrameProcessCenterBlur((JActionFrameEventCenterBlur)pFrameEvent);
					break;

				case eActionScriptFrameEventType.LocalOffsetEffect:
					EventFrameProcessLocalOffsetEffect((JActionFrameEventLocalOffsetEffect)pFrameEvent);
					break;

				case eActionScriptFrameEventType.LocalOffsetEnvironmentFire:
					EventFrameProcessLocalOffsetEnvironmentFire((JActionFrameEventLocalOffsetEnvironmentFire)pFrameEvent);
					break;

				case eActionScriptFrameEventType.LocalOffsetEnvironmentIce:
					EventFrameProcessLocalOffsetEnvironmentIce((JActionFrameEventLocalOffsetEnvironmentIce)pFrameEvent);
					break;

				case eActionScriptFrameEventType.ScreenEffectBlurRate:
					EventFrameProcessScreenEffectBlurRate((JActionFrameEventScreenEffectBlurRate)pFrameEvent);
					break;

				case eActionScriptFrameEventType.Skill:
					EventFrameProcessSkill((JActionFrameEventSkill)pFrameEvent);
					break;

				case eActionScriptFrameEventType.PushPull:
					EventFrameProcessPushPull((JActionFrameEventPushPull)pFrameEvent);
					break;

				case eActionScriptFrameEventType.ShowMouseCursor:
					EventFrameProcessShowMouseCursor();
					break;

				case eActionScriptFrameEventType.UseSkill:
					EventFrameProcessUseSkill((JActionFrameEventUseSkill)pFrameEvent);
					break;

				case eActionScriptFrameEventType.CharacterAlpha:
					EventFrameProcessCharacterAlpha((JActionFrameEventCharacterAlpha)pFrameEvent, AvatarRenderer);
					break;

				case eActionScriptFrameEventType.Force:
				case eActionScriptFrameEventType.Fury:
				case eActionScriptFrameEventType.SwordTrail:
				case eActionScriptFrameEventType.SwordTrailTexture:
				case eActionScriptFrameEventType.SwordTrailColor:
				case eActionScriptFrameEventType.SwordTrailScale:
							break;

				case eActionScriptFrameEventType.ProductionEquipment:
							EventFrameProcessAIProductionEquipment((JActionFrameEventProductionEquipment) pFrameEvent, ActionScriptController);
					break;

				case eActionScriptFrameEventType.SlowMotion:
					EventFrameProcessSlowMotion((JActionFrameEventSlowMotion) pFrameEvent);
					break;
				
				
				case eActionScriptFrameEventType.LockTargetPosition:
					EventFrameProcessLockTargetPosition((JActionFrameEventLockTargetPosition) pFrameEvent);
					break;
				
				case eActionScriptFrameEventType.GiveOrder:
					EventFrameProcess((JActionFrameEventGiveOrder) pFrameEvent);
					break;

				case eActionScriptFrameEventType.HookReturn:
					EventFrameProcess((JActionFrameEventHookReturn) pFrameEvent);
					break;

				case eActionScriptFrameEventType.Outline:
					EventFrameProcessOutline((JActionFrameEventOutline) pFrameEvent);
					break;

				case eActionScriptFrameEventType.SetFallSpeed:
					EventFrameProcessSetFallSpeed((JActionFrameEventSetFallSpeed) pFrameEvent);
					break;

				case eActionScriptFrameEventType.EnableCharacterShadow:
					EventFrameProcessEnableCharacterShadow((JActionFrameEventEnableCharacterShadow) pFrameEvent);
					break;

				case eActionScriptFrameEventType.PlayerValue:
					EventFrameProcessPlayerValue((JActionFrameEventPlayerValue) pFrameEvent);
					break;

				case eActionScriptFrameEventType.OpenChest:
					EventFrameProcessOpenChest((JActionFrameEventOpenChest) pFrameEvent);
					break;
			}
		}


		/// <summary>
		/// 프레임이벤트 동작 후처리
		/// </summary>
		/// <param name="cFrameEvent"></param>
		/// <param name="pFrameEvent"></param>
		/// <param name="executeFrameEvent"></param>
		/// <param name="attackDirection"></param>
		private void updateFrameEvent_ProcessPost(
			int cFrameEvent,
			JActionFrameEvent pFrameEvent,
			bool executeFrameEvent,
			Vector3 attackDirection
			)
		{
			// Per-tick follow-up for events that act over a span of frames. The listed attack
			// types and OpenChest do nothing here.
			switch (pFrameEvent.FrameEventType) {
				case eActionScriptFrameEventType.AttackChannelingMonster:
					EventFrameProcessPost((JActionFrameEventAttackChannelingMonster) pFrameEvent, cFrameEvent, executeFrameEvent, attackDirection);
					break;

				case eActionScriptFrameEventType.AttackChanneling:
					EventFrameProcessPost((JActionFrameEventAttackChanneling) pFrameEvent, cFrameEvent, executeFrameEvent, attackDirection);
					break;

				case eActionScriptFrameEventType.AttackBone:
					EventFrameProcessPost((JActionFrameEventAttackBone) pFrameEvent, cFrameEvent, executeFrameEvent, attackDirection);
					break;

				case eActionScriptFrameEventType.AttackRigidBody:
					EventFrameProcessPost((JActionFrameEventAttackRigidBody) pFrameEvent, cFrameEvent, executeFrameEvent, attackDirection);
					break;

				case eActionScriptFrameEventType.AttackHook:
					EventFrameProcessPost((JActionFrameEventAttackHook) pFrameEvent);
					break;

				case eActionScriptFrameEventType.AttackMove:
					EventFrameProcessPost((JActionFrameEventAttackMove) pFrameEvent);
					break;

				case eActionScriptFrameEventType.FrameDelay:
					EventFrameProcessPost((JActionFrameEventFrameDelay) pFrameEvent);
					break;

				case eActionScriptFrameEventType.SetRotation:
					EventFrameProcessPost((JActionFrameEventSetRotation) pFrameEvent);
					break;

				//		신규 추가
				case eActionScriptFrameEventType.Force:
					EventFrameProcessPost((JActionFrameEventForce) pFrameEvent);
					break;

				case eActionScriptFrameEventType.Fury:
					EventFrameProcessPostFury();
					break;


				case eActionScriptFrameEventType.HookReturn:
					EventFrameProcessPost((JActionFrameEventHookReturn) pFrameEvent, cFrameEvent);
					break;


				case eActionScriptFrameEventType.AttackNormal:
				case eActionScriptFrameEventType.AttackBomb:
				case eActionScriptFrameEventType.AttackSingleShot:
				case eActionScriptFrameEventType.OpenChest:
					break;
			}
		}

		#endregion





		#region 프레임이벤트 처리

		/// <summary>
		/// Queues a chart switch that UpdateFrameEvent applies at its end. The blend time is stored
		/// with it.
		/// </summary>
		public void SetChangeFrameEventActionName(string actionName, int blendTime = 0)
		{
			FrameEventInfo.NextActionChartName = actionName;
			AnimationState.AnimationBlendTime = blendTime;
		}

		/// <summary>
		/// Uses the global client camera. A shake that is not marked Sure reaches only the local
		/// player's avatar. A non-positive time, scale or squared radius cancels the shake, and a
		/// null origin means the avatar's own position.
		/// </summary>
		public void AddCameraShake(JActionFrameEventCameraShake frameEvent, Vector3? pvecShakeOriginPosition)
		{
			var clientCamera = JGameInstance.ClientInstance.ClientCamera;
			if (null == clientCamera)
				return;

			if (!frameEvent.Sure && !IsMyAvatar)
				return;

			if (frameEvent.Time <= 0.0f || frameEvent.Scale <= 0.0f || frameEvent.SqrRadius <= 0.0f)
				return;

			clientCamera.AddCameraShake(frameEvent, pvecShakeOriginPosition ?? Position);
		}

		/// <summary>
		/// Same filters as the overload above, but it uses this avatar's camera and takes a plain
		/// radius in place of the event's squared one.
		/// </summary>
		public void AddCameraShake(float fShakeTime, float fShakeScale, bool bSure, float fRadius,
			Vector3? pvecShakeOriginPosition, bool bDistanceAttenuation, bool bTimeAttenuation)
		{
			var clientCamera = ClientCamera;
			if (clientCamera == null)
				return;

			if (!bSure && !IsMyAvatar)
				return;

			if (fShakeTime <= 0.0f || fShakeScale <= 0.0f || fRadius <= 0.0f)
				return;

			clientCamera.AddCameraShake(fShakeTime, fShakeScale, fRadius, pvecShakeOriginPosition ?? Position,
				bDistanceAttenuation, bTimeAttenuation);
		}

		public void EventFrameProcessCameraShake(JActionFrameEventCameraShake frameEvent)
		{
			AddCameraShake(frameEvent, null);
		}

		/// <summary>
		/// Changes the camera mode for the local player's avatar, or for anyone when the event
		/// affects everyone. In that case the avatar is passed as the subject, otherwise null is
		/// passed.
		/// </summary>
		public void EventFrameProcessSetClientCameraMode(JActionFrameEventSetClientCameraMode frameEvent)
		{
			var clientCamera = ClientCamera;
			if (null == clientCamera)
				return;

			var affectEveryone = frameEvent.AffectEveryone;
			if (!IsMyAvatar && !affectEveryone)
				return;

			var cameraMode = frameEvent.ClientCameraMode;
			var changeTime = frameEvent.ChangeTime;
			clientCamera.SetClientCameraMode(cameraMode, changeTime, frameEvent.FovDiffer, frameEvent.Height,
				frameEvent.BoneName, affectEveryone ? Avatar : null, eEaseCurveType.EaseInQuad);

			// Entering shot mode refreshes the shot target and source right away so aim starts
			// from the current target.
			if (cameraMode == eGameCameraSubMode_FieldAvatar.C9CCM_Shot) {
				ActionScriptPCController.UpdateShotTarget();
				ActionScriptPCController.UpdateShotSourceAndCharacterRotation();
			}
		}

		public void EventFrameProcessPlayerValue(JActionFrameEventPlayerValue frameEvent)
		{
		}

		public void EventFrameProcessObstacleEnable(JActionFrameEventObstacleEnable frameEvent)
		{
		}

		/// <summary>
		/// Adds up bonus values from item and skill data lists. Item values count only for
		/// player-controlled avatars and are read from the right or left equipped item of the
		/// field's main player controller; other hand types find no item. With two matching entries
		/// of 5 and 3 the result is 8. Entries whose variable is not found add nothing.
		/// </summary>
		public int AddDataValue(List<C9AddAttackValue> varList, eHandType itemType)
		{
			int total = 0;
			int value = 0;
			for (var i = 0; i < varList.Count; ++i) {
				var varType = (eDataInfoType) varList[i].VarType;
				if (varType == eDataInfoType.Item) {
					if (Avatar.IsPlayerControllerType) {
						JNetData_Item item = null;
						var pcController = CurrentField.MainAvatarActionScriptPCController;
						switch (itemType) {
							case eHandType.Right:
								item = pcController.NetItemInventory.GetEquipItem(eEquipItemSlot.RightHand);
								break;
							case eHandType.Left:
								item = pcController.NetItemInventory.GetEquipItem(eEquipItemSlot.LeftHand);
								break;
						}

						if (item != null && JGameUtil.FindVariableValue(item.DataInfo.DataVarList, varList[i].VarCode, ref value))
							total += value;
					}
				} else if (varType == eDataInfoType.Skill) {
					var dataSkill = new JDataInfo_Skill();
					GetSkillInfo(varList[i].Key, out dataSkill);
					if (dataSkill != null && JGameUtil.FindVariableValue(dataSkill.DataVarList, varList[i].VarCode, ref value))
						total += value;
				}
			}
			return total;
		}

		/// <summary>
		/// Empties the lists of characters and physics objects already hit, so later attacks in the
		/// same chart can hit them again.
		/// </summary>
		public void EventFrameProcessResetCheckTargetID()
		{
			ActionScriptController.ActionTarget.m_lstCheckAlreadyTargetID.Resize(0);
			ActionScriptController.ActionTarget.m_lstCheckAlreadyPhysicsObjectID.Resize(0);
		}

		public void EventFrameProcessShowMouseCursor()
		{
			if (IsMyAvatar) {
				JAvatarActionScriptPCController.Instance.SetMouseProcessInput(false);
			}
		}

		/// <summary>
		/// The local player looks a skill up by ID and other players look it up by key; both yield
		/// null when there is no such skill. Non-player avatars read the skill straight from the
		/// game data table, and the cast gives null if the entry is not skill data.
		/// </summary>
		public void GetSkillInfo(int dwSkillInfo, out JDataInfo_Skill ppDataSkill)
		{
			ppDataSkill = null;
			if (Avatar.IsPlayerControllerType) {
				if (IsMyAvatar) {
					var skill = Avatar.SkillController.FindSkill(dwSkillInfo);
					if (skill != null)
						ppDataSkill = skill.DataInfoSkill;
				} else {
					var skill = Avatar.SkillController.FindSkillByKey(dwSkillInfo);
					if (skill != null)
						ppDataSkill = skill.DataInfoSkill;
				}
			} else {
				ppDataSkill = JGameDataInfoManager.AllDatas[11][dwSkillInfo] as JDataInfo_Skill;
			}
		}

		public void SetControlPushPull(JActionFrameEventPushPull frameEvent, JAvatarActionScriptController pControl)
		{
		}

		public void SetControlForce(JActionFrameEventForce frameEvent, JAvatarActionScriptController pControl)
		{
		}

		public void EventFrameProcessRangeObjectDefence(Vector3 vecSource, Vector3 vecTarget)
		{
		}

		/// <summary>
		/// Turns on extra movement at the event's speed and direction. The post handler below turns
		/// it off when EndFrame is crossed, and OnActionChartChanged also clears it.
		/// </summary>
		public void EventFrameProcess(JActionFrameEventAttackMove pFrameEventAttackMove)
		{
			ActionScriptController.ActionLocomotionState.UsingAddMovement = true;
			ActionScriptController.ActionLocomotionState.AddMovementSpeed = pFrameEventAttackMove.MoveSpeed;
			ActionScriptController.ActionLocomotionState.AddMovementDirection = pFrameEventAttackMove.MoveDirection;
		}

		/// <summary>
		/// Scales the clip speed by DelayFrame until the post handler divides it back out when
		/// EndFrame is crossed: speed 1 with DelayFrame 0.2 runs at 0.2, then returns to 1.
		/// </summary>
		public void EventFrameProcess(JActionFrameEventFrameDelay frameEvent)
		{
			CurrentAnimationSpeed *= frameEvent.DelayFrame;
		}

		public void EventFrameProcessSlowMotion(JActionFrameEventSlowMotion frameEvent)
		{
		}

		public void EventFrameProcessSetRotation()
		{
		}

		public void EventFrameProcessPost(JActionFrameEventAttackMove pFrameEventAttackMove)
		{
			// Ends the boost on the tick whose span crosses EndFrame.
			if (pFrameEventAttackMove.EndFrame > m_nPreAnimationFrame && pFrameEventAttackMove.EndFrame <= CurrentFrame) {
				ActionScriptController.ActionLocomotionState.UsingAddMovement = false;
				ActionScriptController.ActionLocomotionState.AddMovementSpeed = 0.0f;
			}

			// While the boost is on, its speed is refreshed on every tick and forced to 0 during
			// hit lag, so the avatar does not slide while frozen.
			if (ActionScriptController.ActionLocomotionState.UsingAddMovement) {
				ActionScriptController.ActionLocomotionState.AddMovementSpeed = pFrameEventAttackMove.MoveSpeed;
				if (Avatar != null && CurrentAnimationDelayTime > 0.0f) {
					ActionScriptController.ActionLocomotionState.AddMovementSpeed = 0.0f;
				}
			}
		}

		public void EventFrameProcessPost(JActionFrameEventFrameDelay frameEvent)
		{
			// Undoes the earlier multiplication only on the tick whose span crosses EndFrame,
			// which restores the speed that was active before the delay.
			if (m_nPreAnimationFrame < frameEvent.EndFrame && frameEvent.EndFrame <= CurrentFrame) {
				CurrentAnimationSpeed /= frameEvent.DelayFrame;
			}
		}

		public void EventFrameProcessPost(JActionFrameEventSetRotation pFrameEventSetRotation)
		{
		}

		public void EventFrameProcessLockTargetPosition(JActionFrameEventLockTargetPosition frameEvent)
		{
		}

		public void EventFrameProcessBoneScale(JActionFrameEventBoneScale frameEvent, JAvatarRenderer pTargetCharacterScene)
		{
		}

		public void EventFrameProcessSetFallSpeed(JActionFrameEventSetFallSpeed frameEvent)
		{
			AvatarLocomotion.JumpState.FallVelocity = frameEvent.Speed;
		}

		/// <summary>
		/// Builds this tick's movement force from the active chart. A frame-window speed, a
		/// constant speed, and plain falling are mutually exclusive; a FromAnimation chart on a
		/// remote avatar then overrides the result. No force is set while jumping or without a
		/// chart.
		/// </summary>
		public void Act_MoveSpeed()
		{
			if (ActiveActionChart == null || Avatar.AvatarStatus.IsJumping)
				return;

			var fallSpeed = ActionScriptController.GetFallSpeed();
			var moveSpeedRate = ActionScriptController.GetAddMoveSpeedRate();
			var startFrame = ActiveActionChart.Movement.FrameMoveSpeedStartFrame;
			var endFrame = ActiveActionChart.Movement.FrameMoveSpeedEndFrame;

			// A start frame above -1 selects windowed movement; outside the window this branch
			// sets no force at all.
			if (-1 < startFrame) {
				if (JUtil.InRangeFrame(startFrame, endFrame, CurrentFrame)) {
					var speed = ActiveActionChart.Movement.FrameMoveSpeed * Time.deltaTime;
					var angle = AvatarLocomotion.RotationY;
					if (ActiveActionChart.Movement.MoveAngle.HasValue)
						angle += ActiveActionChart.Movement.MoveAngle.Value;

					var force = Quaternion.Euler(0.0f, angle, 0.0f) * Vector3.forward * speed;
					// A flying AI chasing a target climbs or dives toward a point 100 above the
					// target's height. With the target 50 below, 200 away horizontally and a step
					// of 2, the vertical force is (-50 + 100) / 200 × 2 = 0.5.
					if (ActionScriptController.TargetAvatarController != null &&
					    ActiveActionChart.ActionProperty.FallCancelType == eAvatarFlyState.Fly &&
					    ActionScriptController.ControllerType == eAvatarControllerType.AI) {
						var toTarget = ActionScriptController.TargetAvatarController.Position - Position;
						var height = toTarget.y + 100.0f;
						toTarget.y = 0.0f;
						force.y = height / toTarget.GetLens() * speed;
					} else {
						force.y = fallSpeed;
					}

					AvatarLocomotion.InputForce = force * moveSpeedRate;
					Act_MoveRotation();
				}
			} else if (ActiveActionChart.Movement.MoveSpeed.HasValue) {
				var speed = ActiveActionChart.Movement.MoveSpeed.Value * Time.deltaTime;
				var angle = AvatarLocomotion.RotationY;
				if (ActiveActionChart.Movement.MoveAngle.HasValue)
					angle += ActiveActionChart.Movement.MoveAngle.Value;

				var force = Quaternion.Euler(0.0f, angle, 0.0f) * Vector3.forward * speed;
				// Flying charts move level. After a jump the fall speed drives the vertical force:
				// a negative fall speed that finds the ground ends the jump and zeroes fall
				// velocity, and any other value marks the avatar airborne.
				if (ActiveActionChart.ActionProperty.FallCancelType == eAvatarFlyState.Fly) {
					force.y = 0.0f;
				} else if (AvatarLocomotion.Jumped) {
					force.y = fallSpeed;
					if (fallSpeed < 0.0f) {
						if (AvatarLocomotion.IsGround) {
							AvatarLocomotion.Jumped = false;
							ActionScriptController.FallVelocity = 0.0f;
						}
					} else {
						AvatarLocomotion.IsGround = false;
					}
				} else {
					force.y = fallSpeed;
				}

				AvatarLocomotion.InputForce = force * moveSpeedRate;
				Act_MoveRotation();
			} else if (!AvatarLocomotion.IsGround &&
			           AvatarLocomotion.SettingPhysics.UseGravity &&
			           ActionScriptController.AvatarStatus.DamageState != eAvatarDamageState.HOOK) {
				AvatarLocomotion.InputForce = new Vector3(0.0f, fallSpeed, 0.0f);
			}

			// Remote avatars on FromAnimation charts take root motion. Rotation is added to the
			// yaw first, and the movement is then turned into that yaw. A non-zero vertical from
			// the animation wins; otherwise flying charts get 0 and airborne AI gets the fall
			// speed.
			if (ActiveActionChart.Movement.MovementType == eActionChartMovementType.FromAnimation && !IsMyAvatar) {
				var animMovement = GetAnimationMovementPosition();
				var rotationY = AvatarLocomotion.RotationY + GetAnimationMovementRotation();
				AvatarLocomotion.RotationY = rotationY;
				animMovement = animMovement.RotateY(rotationY);

				var force = new Vector3(animMovement.x, 0.0f, animMovement.z);
				if (ActiveActionChart.ActionProperty.FallCancelType == eAvatarFlyState.Fly) {
					force.y = 0.0f;
				} else if (ActionScriptController.ControllerType == eAvatarControllerType.AI && !AvatarLocomotion.IsGround) {
					force.y = fallSpeed;
				}
				force.y = animMovement.y != 0.0f ? animMovement.y : force.y;

				AvatarLocomotion.InputForce = force * moveSpeedRate;
				Act_MoveRotation();
			}
		}

		/// <summary>
		/// Turns toward the target by at most Rotation × deltaTime degrees per tick, or spins at a
		/// constant rate when there is no target to face.
		/// </summary>
		private void Act_MoveRotation()
		{
			if (ActiveActionChart.Movement.MoveTargetRotation && ActionScriptController.TargetAvatarController != null) {
				var rotation = ActiveActionChart.Movement.Rotation * Time.deltaTime;
				var toTarget = ActionScriptController.TargetAvatarController.Position - Position;
				toTarget.y = 0.0f;
				toTarget.Normalize();
				var forward = transform.forward;
				forward.Normalize();
				// This is the signed angle from target to facing, -180 to 180 degrees. It is
				// compared with a fixed threshold to decide which way to step, and each step is
				// capped by the rotation allowed per frame.
				var angle = Vector3.SignedAngle(toTarget, forward, Vector3.up);

				// With a step of 3.6, an angle of 10 turns by 3.6, while an angle of 3 snaps by 3
				// because it is smaller than the step; negative angles turn the other way under
				// the same cap.
				if (angle > 2.864789f) {
					if (angle < rotation)
						AvatarLocomotion.RotationY -= angle;
					else
						AvatarLocomotion.RotationY -= rotation;
					return;
				}

				if (angle < 2.864789f) {
					if (-angle < rotation)
						AvatarLocomotion.RotationY -= angle;
					else
						AvatarLocomotion.RotationY += rotation;
				}
			} else if (ActiveActionChart.Movement.Rotation != 0.0f) {
				AvatarLocomotion.RotationY += ActiveActionChart.Movement.Rotation * Time.deltaTime;
			}
		}

		public void EventFrameProcessPickupPhysics(JActionFrameEventPickupPhysics frameEvent, bool bForce)
		{
		}

		public void EventFrameProcessPutdownPhysics(JActionFrameEventPutdownPhysics frameEvent)
		{
		}

		public void EventFrameProcessThrow(JActionFrameEventThrow frameEvent)
		{
		}

		public void EventFrameProcessThrowPhysics(JActionFrameEventThrowPhysics frameEvent)
		{
		}

		public void EventFrameProcessSituation(JActionFrameEventSituation frameEvent)
		{
			ActionScriptController.ActionSituation = frameEvent.Situation;
		}

		public void EventFrameProcessChangeCollisionType(JActionFrameEventChangeCollisionType frameEvent)
		{
		}

		public void EventFrameProcessPhysAnimation(JActionFrameEventPhysAnimation frameEvent)
		{
		}

		public void EventFrameProcessChangeBonePhysShapeType(JActionFrameEventChangeBonePhysShapeType pFrameEventChangeShape)
		{
		}

		public void EventFrameProcessPushPull(JActionFrameEventPushPull frameEvent)
		{
		}

		public void SetPushPullControl(Vector3 vecDir, float fFallVelocity, float fMoveSpeed, bool bSendNet)
		{
		}

		public void EventFrameProcessForce(JActionFrameEventForce frameEvent)
		{
		}

		public void EventFrameProcessPost(JActionFrameEventForce pFrameEventForce)
		{
		}

		/// <summary>
		/// Single-hit attack. Nothing happens once an AttackOnce chart has landed a hit. The range
		/// is the item-adjusted range times the character scale, and any type other than
		/// AttackNormal uses bomb detection.
		/// </summary>
		public void EventFrameProcess(JActionFrameEventAttackNormal fe_attack, int cFrameEvent, Vector3 attackDirection)
		{
			if (FrameEventInfo.AttackFrameEventSkip)
				return;

			if (HasControlAuthority)
				ActionScriptController.DrawDebugOption._attackActive = true;

			ActionScriptController.AddAttackPositionOffset(fe_attack.AttackPositionOffset);
			var attackRange = ItemInventory.GetItemAttackRange(fe_attack.UseAttackItemType, fe_attack.AttackRange) *
			                  Avatar.GetCharacterScale();
			var detectType = fe_attack.FrameEventType == eActionScriptFrameEventType.AttackNormal
				? eAttackCollisionDetectType.C9CAT_NORMAL
				: eAttackCollisionDetectType.C9CAT_BOMB;

			// The camera shakes only when AttackAllEntities returns true, while the camera mode
			// change below applies whether or not anything was hit.
			if (ActionScriptController.AttackAllEntities(fe_attack, detectType, cFrameEvent, attackDirection, attackRange) &&
			    fe_attack.UseShake) {
				AvatarAnimator.EventFrameProcessCameraShake(fe_attack.SubFrameEventCameraShake);
			}

			if (fe_attack.UseFov) {
				EventFrameProcessSetClientCameraMode(fe_attack.SubFrameEventClientCameraMode);
			}
		}

		/// <summary>
		/// Re-arms the event at Index by clearing its flag and result right after it fired.
		/// </summary>
		public void EventFrameProcessAttackRange(int Index)
		{
			FrameEventInfo.FrameEventExecutedFlags[Index] = false;
			FrameEventInfo.FrameEventExecutedResults[Index] = false;
		}

		public void EventFrameProcessAttackRound(JActionFrameEventAttackChanneling pFrameEventAttackRound)
		{
			AvatarSkillController._currentRoundSkillIndex = pFrameEventAttackRound.SkillIndex;
		}

		/// <summary>
		/// Rigid-body events flagged FrameAttack attack over a window in the post handler, so here
		/// they, and events without a resolved body, are skipped.
		/// </summary>
		public void EventFrameProcess(JActionFrameEventAttackRigidBody pFrameEventAttackRigidBody, int cFrameEvent, Vector3 attackDirection)
		{
			if (FrameEventInfo.AttackFrameEventSkip ||
			    pFrameEventAttackRigidBody.FrameAttack ||
			    pFrameEventAttackRigidBody.RigidBodyIndex == -1)
				return;

			var attackRange = ItemInventory.GetItemAttackRange(pFrameEventAttackRigidBody.UseAttackItemType, pFrameEventAttackRigidBody.AttackRange) *
			                  Avatar.GetCharacterScale();
			ActionScriptController.AttackAllEntities(pFrameEventAttackRigidBody, eAttackCollisionDetectType.C9CAT_RIGIDBODY,
				cFrameEvent, attackDirection, attackRange);
		}

		/// <summary>
		/// Bone attacks pass a range of 0, and events without a resolved bone do nothing.
		/// </summary>
		public void EventFrameProcess(JActionFrameEventAttackBone pFrameEventAttackBone, int cFrameEvent, Vector3 attackDirection)
		{
			if (FrameEventInfo.AttackFrameEventSkip ||
			    pFrameEventAttackBone.FrameAttack ||
			    pFrameEventAttackBone.BoneIndex == -1)
				return;

			var attackRange = 0.0f;
			ActionScriptController.AttackAllEntities(pFrameEventAttackBone, eAttackCollisionDetectType.C9CAT_BONE,
				cFrameEvent, attackDirection, attackRange);
		}

		public void EventFrameProcess(JActionFrameEventAttackHook pFrameEventAttackHook)
		{
		}

		public void EventFrameProcess(JActionFrameEventHookReturn pFrameEventHookReturn)
		{
		}

		public void EventFrameProcessIceBreak(Vector3 vecSource, Vector3 vecTarget, JAvatarRenderer pTargetCharacterScene)
		{
		}

		/// <summary>
		/// Repeats an attack on ticks when the event did not just fire. It runs while channeling,
		/// or inside the event's frames, whenever the shared timer reaches ChannelingInterval.
		/// Range grows with progress: over frames 10–30 at frame 20, with a linear InverseLerp, a
		/// range from 2 to 6 gives 4.
		/// </summary>
		public void EventFrameProcessPost(JActionFrameEventAttackNormal fe_attack, int frame, bool executeFrameEvent, Vector3 attackDirection)
		{
			if (FrameEventInfo.AttackFrameEventSkip || executeFrameEvent)
				return;

			var inRange = -1 == fe_attack.Frame ||
			              JUtil.InRangeFrame(fe_attack.Frame, fe_attack.EndFrame, (int)_currentFrame);
			if (!fe_attack.Channeling && !inRange)
				return;

			FrameEventInfo.ChannelingEventTimer += Time.deltaTime;
			if (FrameEventInfo.ChannelingEventTimer < fe_attack.ChannelingInterval)
				return;

			FrameEventInfo.ChannelingEventTimer = 0.0f;
			var rangeStart = fe_attack.AttackRange;
			var rangeEnd = fe_attack.ChannelingAttackRangeEnd;
			var rate = JUtil.InverseLerp(fe_attack.Frame, fe_attack.EndFrame, _currentFrame);
			var range = JUtil.Lerp(rangeStart, rangeEnd, rate);
			var attackRange = ItemInventory.GetItemAttackRange(fe_attack.UseAttackItemType, range) * Avatar.GetCharacterScale();

			if (ActionScriptController.AttackAllEntities(fe_attack, eAttackCollisionDetectType.C9CAT_NORMAL, frame, attackDirection, attackRange) &&
			    fe_attack.UseShake) {
				AvatarAnimator.EventFrameProcessCameraShake(fe_attack.SubFrameEventCameraShake);
			}
		}

		/// <summary>
		/// Fires one extra attack on the tick whose span crosses EndFrame, and only when the event
		/// did not fire on that same tick.
		/// </summary>
		public void EventFrameProcessPost(JActionFrameEventAttackChanneling frameEventAttackChanneling, int cFrameEvent, bool executeFrameEvent, Vector3 attackDirection)
		{
			if (FrameEventInfo.AttackFrameEventSkip)
				return;

			if (executeFrameEvent) {
				Debug.Log("채널링 공격 스킵.... ");
				return;
			}

			if (!JUtil.InRangeFrame(m_nPreAnimationFrame, (int)_currentFrame, frameEventAttackChanneling.EndFrame))
				return;

			if (HasControlAuthority)
				ActionScriptController.DrawDebugOption._attackActive = true;

			var attackRange = ItemInventory.GetItemAttackRange(frameEventAttackChanneling.UseAttackItemType, frameEventAttackChanneling.AttackRange) *
			                  Avatar.GetCharacterScale();

			if (ActionScriptController.AttackAllEntities(frameEventAttackChanneling, eAttackCollisionDetectType.C9CAT_NORMAL, cFrameEvent, attackDirection, attackRange) &&
			    frameEventAttackChanneling.UseShake) {
				AvatarAnimator.EventFrameProcessCameraShake(frameEventAttackChanneling.SubFrameEventCameraShake);
			}
		}

		/// <summary>
		/// Attacks on every tick from the start until EndFrame, because the fire-time handler keeps
		/// clearing the executed flag, which this test requires to be false.
		/// </summary>
		public void EventFrameProcessPost(JActionFrameEventAttackChannelingMonster pFrameEventAttackRange, int cFrameEvent, bool executeFrameEvent, Vector3 attackDirection)
		{
			if (FrameEventInfo.AttackFrameEventSkip || executeFrameEvent)
				return;

			if (pFrameEventAttackRange.EndFrame > m_nPreAnimationFrame &&
			    pFrameEventAttackRange.EndFrame > CurrentFrame &&
			    !FrameEventInfo.FrameEventExecutedFlags[cFrameEvent]) {
				var attackRange = pFrameEventAttackRange.AttackRange * Avatar.GetCharacterScale();
				ActionScriptController.AttackAllEntities(pFrameEventAttackRange, eAttackCollisionDetectType.C9CAT_NORMAL,
					cFrameEvent, attackDirection, attackRange);
			}
		}

		/// <summary>
		/// Windowed rigid-body attack from Frame up to, but not including, EndFrame. The result is
		/// the real hit outcome, so events that need this one fire only after a hit, and on
		/// AttackOnce charts the first hit blocks all attack events until the next reset.
		/// </summary>
		public void EventFrameProcessPost(JActionFrameEventAttackRigidBody pFrameEventAttackRigidBody, int cFrameEvent, bool executeFrameEvent, Vector3 attackDirection)
		{
			if (FrameEventInfo.AttackFrameEventSkip ||
			    pFrameEventAttackRigidBody.RigidBodyIndex == -1 ||
			    executeFrameEvent)
				return;

			if (pFrameEventAttackRigidBody.FrameAttack &&
			    pFrameEventAttackRigidBody.Frame <= CurrentFrame &&
			    pFrameEventAttackRigidBody.EndFrame > CurrentFrame) {
				var boneActor = GetPhysicsBoneActor(pFrameEventAttackRigidBody.RigidBodyIndex);
				if (boneActor == null)
					return;

				boneActor.GetActorPosition();
				var attackRange = ItemInventory.GetItemAttackRange(pFrameEventAttackRigidBody.UseAttackItemType, pFrameEventAttackRigidBody.AttackRange) *
				                  Avatar.GetCharacterScale();
				var hitCharacter = ActionScriptController.AttackAllCharacter(attackDirection, attackRange,
					ActiveActionChart.Attack.AddAttackDirection, eAttackCollisionDetectType.C9CAT_RIGIDBODY, pFrameEventAttackRigidBody, true);
				var hitPhysicsObject = ActionScriptController.AttackAllPhysicsObject(attackDirection, attackRange,
					ActiveActionChart.Attack.AddAttackDirection, eAttackCollisionDetectType.C9CAT_RIGIDBODY, pFrameEventAttackRigidBody, true);

				FrameEventInfo.FrameEventExecutedResults[cFrameEvent] = hitCharacter || hitPhysicsObject;
				if (FrameEventInfo.FrameEventExecutedResults[cFrameEvent] &&
				    ActiveActionChart.IsActionAttr(eActionChartAttrType.AttackOnce)) {
					FrameEventInfo.AttackFrameEventSkip = true;
				}
			}
		}

		public void EventFrameProcessPost(JActionFrameEventAttackBone pFrameEventAttackBone, int cFrameEvent, bool executeFrameEvent, Vector3 attackDirection)
		{
		}

		/// <summary>
		/// Once the hook completes, whether inside the window or on the tick after EndFrame is
		/// passed, it stops holding the clip, queues the chart's end action with its blend frame,
		/// and clears the completion flag so this happens once.
		/// </summary>
		public void EventFrameProcessPost(JActionFrameEventAttackHook pFrameEventAttackHook)
		{
			var currentFrame = AvatarAnimator.CurrentFrame;
			if (((pFrameEventAttackHook.Frame <= currentFrame && pFrameEventAttackHook.EndFrame >= currentFrame) ||
			     (pFrameEventAttackHook.EndFrame >= m_nPreAnimationFrame && pFrameEventAttackHook.EndFrame < currentFrame)) &&
			    ActionScriptController.ActionState.m_bHookComplete) {
				ActionScriptController.ActionState.m_bAnimationKeep = false;
				SetChangeFrameEventActionName(ActiveActionChart.ActionProperty.EndActionName,
					ActiveActionChart.ActionProperty.EndActionBlendFrame);
				ActionScriptController.ActionState.m_bHookComplete = false;
			}
		}

		public void EventFrameProcessPost(JActionFrameEventHookReturn pFrameEventHookReturn, int cFrameEvent)
		{
		}

		public void EventFrameProcessPostFury()
		{
		}

		public void EventFrameProcessAttackDefence(Vector3 vecSource, Vector3 vecTarget, JAvatarActionScriptController pTargetCharacterScene)
		{
		}

		public void EventFrameProcessDefence(Vector3 vecSource, Vector3 vecTarget, JAvatarRenderer pTargetCharacterScene)
		{
		}

		/// <summary>
		/// Builds and launches one projectile. Its owner, action, frame index, target and the item
		/// in use are taken from the current state.
		/// </summary>
		public void EventFrameProcess(JActionFrameEventAttackSingleShot fe_singleShot)
		{
			var projectile = new JNetData_Projectile {
				OwnerID = Avatar.Guid,
				ProjectileClientTempID = JUniqueID.NewID(),
				ActionHashCode = ActiveActionChart.Hashcode,
				FrameIndex = fe_singleShot.GetFrameEventIndex(),
				TargetID = ActionScriptController.ActionTarget._targetAvatarID,
				AttackRange = fe_singleShot.AttackRange,
				AttackSpeed = fe_singleShot.AttackSpeed,
				ShootRange = fe_singleShot.ShootRange,
				UseItemID = ActionScriptController.GetUseItemUID(),
				UseItemKey = ActionScriptController.GetUseItemKey(),
				FrameEventAttackSingleShotID = fe_singleShot.FrameEventID
			};

			// A pierce term of 0.1 or less never pierces. Otherwise a non-piercing shot may still
			// pierce on a roll: with PiercingRate 30 it pierces when JUtil.RandomRange(0, 99)
			// comes out below 30.
			if (fe_singleShot.PierceTerm <= 0.1f) {
				projectile.Pierce = false;
			} else {
				projectile.Pierce = fe_singleShot.Pierce;
				if (!projectile.Pierce && NetData.InstanceInfo.PiercingRate > 0) {
					projectile.Pierce = NetData.InstanceInfo.PiercingRate > JUtil.RandomRange(0, 99);
				}
			}

			projectile.AttackSpeed += AddDataValue(fe_singleShot.AddAttackSpeed, fe_singleShot.UseAttackItemType);
			projectile.AttackRange += AddDataValue(fe_singleShot.AddAttackRange, fe_singleShot.UseAttackItemType);
			projectile.ShootRange += AddDataValue(fe_singleShot.AddShootRange, fe_singleShot.UseAttackItemType);
			// The rate adds half a percent per point after the bonuses: a shoot range of 100 with
			// rate 20 becomes 110.
			projectile.ShootRange += projectile.ShootRange * NetData.InstanceInfo.ShootRangeRate * 0.005f;

			if (IsMyAvatar) {
				ActionScriptPCController.DecideShotStartEndPositionPC(fe_singleShot, out projectile.StartPosition, out projectile.TargetPosition);
				ActionScriptPCController.CheckItemNormalRangeFire(fe_singleShot, false);
			} else {
				ActionScriptController.DecideShotStartEndPositionNPC(fe_singleShot, out projectile.StartPosition, out projectile.TargetPosition);
			}

			// Instant and railgun shots that hit terrain aim at a point AttackRange ahead,
			// scattered within AttackRadius and dropped onto the ground height.
			if ((fe_singleShot.FlyType == eActionScriptArrowFlyType.Instant ||
			     fe_singleShot.FlyType == eActionScriptArrowFlyType.Railgun) &&
			    fe_singleShot.HitType == eActionScriptArrowHitType.Terrain) {
				var targetPosition = Position + ForwardDirection * fe_singleShot.AttackRange +
				                     JUtil.RandomVectorXZ(fe_singleShot.AttackRadius, false);
				targetPosition.y = FieldPhysics.PickHeight(targetPosition, 100.0f);
				projectile.TargetPosition = targetPosition;
			}

			// Auto-targeting scans a cone of radius 10 from the start position and aims at the
			// center of the first attackable enemy; with none found the aim is unchanged.
			if (fe_singleShot.AutoTargeting) {
				var startPosition = projectile.StartPosition;
				var targetPosition = projectile.TargetPosition;
				var radius = 10.0f;
				var direction = JUtil.MakeDirection(startPosition, targetPosition, true);
				var target = FieldPhysics.OverlapConeAvatars(startPosition, radius, direction, fe_singleShot.AutoTargetingAngle, false)
					.FirstOrDefault(m => ActionScriptController.IsAttackable(m.ActionScriptController, eActionTargetType.Enemy, false, false));
				if (target != null) {
					projectile.TargetPosition = target.CenterPosition;
				}
			}

			ProjectileManager.LaunchProjectile(ActionScriptController, projectile);
		}

		/// <summary>
		/// Only the local player's avatar launches area attacks, and it also sends the fire message
		/// to the network.
		/// </summary>
		public void EventFrameProcessRangeAreaAttack(JActionFrameEventRangeAreaAttack pFrameEvent)
		{
			if (!Avatar.IsMyAvatar)
				return;

			var targetPosition = new Vector3(0.0f, 0.0f, 0.0f);
			Vector3 direction;
			var actionScriptController = Avatar.ActionScriptController;

			// Terrain picking casts the shot ray up to 100 against terrain and gives up on a miss.
			// Without picking, the target is Distance ahead at the event's angle from the avatar's
			// yaw.
			if (pFrameEvent.PickTerrain) {
				if (IsMyAvatar) {
					var clientCamera = ClientCamera;
					if (clientCamera == null)
						return;

					actionScriptController.MakePickRayForShot();
					var distance = 100.0f;
					var normal = new Vector3(0.0f, 1.0f, 0.0f);
					if (!FieldPhysics.RaycastObject(actionScriptController.ShotRay, distance,
						    eCollisionGroupMask.CCGM_RAY_TERRAIN, out targetPosition, out normal, out distance))
						return;
				} else if (null != ActionScriptController.TargetAvatarController) {
					targetPosition = ActionScriptController.TargetAvatarController.Position;
				} else {
					targetPosition = Position;
				}
			} else {
				direction = new Vector3(0.0f, 0.0f, 1.0f);
				direction = direction.RotateY(ActionScriptController.LocalRotationY + pFrameEvent.Direction);
				targetPosition = Avatar.Position + direction * pFrameEvent.Distance;
			}

			// The launch point is offset from the target in the avatar's yaw frame. SkyPosition
			// (2, 10, -5) places it 10 up, 5 behind and 2 to the right.
			var skyPosition = targetPosition;
			direction = new Vector3(0.0f, 0.0f, 1.0f);
			direction = direction.RotateY(ActionScriptController.LocalRotationY);
			var right = Vector3.Cross(new Vector3(0.0f, 1.0f, 0.0f), direction);
			direction *= pFrameEvent.SkyPosition.z;
			right *= pFrameEvent.SkyPosition.x;
			skyPosition.y += pFrameEvent.SkyPosition.y;
			skyPosition += direction + right;

			ProjectileManager.LaunchAreaProjectile(ActionScriptController, pFrameEvent, targetPosition, skyPosition,
				ActionScriptController.GetUseItemUID(), ActionScriptController.GetUseItemData());

			var message = new JMESSAGE_FIRE_ATTACK_RAY(Avatar.Guid, skyPosition, targetPosition,
				pFrameEvent.GetActionCode(), pFrameEvent.GetFrameEventIndex(),
				ActionScriptController.ActionTarget._targetAvatarID,
				pFrameEvent.FrameEventAttackSingleShot.AttackRange,
				pFrameEvent.FrameEventAttackSingleShot.ShootRange,
				pFrameEvent.FrameEventAttackSingleShot.AttackSpeed,
				pFrameEvent.FrameEventAttackSingleShot.Pierce);
			JEventHandler.ExecuteNetworkEvent(JGameEvents.OnMessageType_FireAttackRay, message);
		}

		public void EventFrameProcessRangeAreaDamage(JActionFrameEventRangeAreaDamage pFrameEvent)
		{
		}

		public void EventFrameProcessOpenChest(JActionFrameEventOpenChest pFrameEvent)
		{
		}

		public void EventFrameProcessCreateObjectScene(JActionFrameEventCreateObjectScene pFrameEvent)
		{
		}

		public void EventFrameProcessDeleteObjectScene(JActionFrameEventDeleteObjectScene pFrameEvent)
		{
		}

		public void EventFrameProcessEffectLightIntensity(JActionFrameEventEffectLightIntensity pFrameEvent)
		{
		}

		public void EventFrameProcessColorChange_Skin(JActionFrameEventColorChange_Skin pFrameEvent)
		{
		}

		public void EventFrameProcessColorChange_Hair(JActionFrameEventColorChange_Hair pFrameEvent)
		{
		}

		public void EventFrameProcessColorChange_C1(JActionFrameEventColorChange_C1 pFrameEvent)
		{
		}

		public void EventFrameProcessColorChange_C2(JActionFrameEventColorChange_C2 pFrameEvent)
		{
		}

		public void EventFrameProcessColorChange_C3(JActionFrameEventColorChange_C3 pFrameEvent)
		{
		}

		public void EventFrameProcessColorChange_C4(JActionFrameEventColorChange_C4 pFrameEvent)
		{
		}

		public void EventFrameProcessColorChange_C5(JActionFrameEventColorChange_C5 pFrameEvent)
		{
		}

		public void EventFrameProcessColorChange_C6(JActionFrameEventColorChange_C6 pFrameEvent)
		{
		}

		public void EventFrameProcessPickItem(JActionFrameEventPickItem pEvent)
		{
		}

		public void EventFrameProcessUseSkill(JActionFrameEventUseSkill pFrameEvent)
		{
			AvatarSkillController.UseSkillType = pFrameEvent.UseSkillType;
		}

		/// <summary>
		/// Only the local player's avatar applies skill events. Targets are chosen by type: 4 or
		/// TargetSelf means self, 1 or TargetParent means the parent when one is set, 3 means
		/// same-team avatars in range other than self, 2 means other-team avatars in range, and
		/// anything else means the current target. Observers are excluded, and range is compared
		/// squared.
		/// </summary>
		public void EventFrameProcessSkill(JActionFrameEventSkill pFrameEvent)
		{
			if (!Avatar.IsMyAvatar)
				return;

			var targetIDs = new List<long>();
			if (pFrameEvent.TargetSelf || pFrameEvent.TargetType == 4) {
				targetIDs.Add(Avatar.Guid);
			} else if ((pFrameEvent.TargetParent || pFrameEvent.TargetType == 1) && Avatar.m_ParentID != 0) {
				targetIDs.Add(Avatar.m_ParentID);
			} else if (pFrameEvent.TargetType == 3) {
				foreach (var avatar in CurrentField.Avatars) {
					if (avatar.GetTeam() == Avatar.GetTeam() && avatar != Avatar && !avatar.AvatarStatus.IsObserverMode()) {
						var offset = Position - avatar.Position;
						if (offset.sqrMagnitude < pFrameEvent.Range * pFrameEvent.Range)
							targetIDs.Add(avatar.AvatarID);
					}
				}
			} else if (pFrameEvent.TargetType == 2) {
				foreach (var avatar in CurrentField.Avatars) {
					if (avatar.GetTeam() != Avatar.GetTeam() && !avatar.AvatarStatus.IsObserverMode()) {
						if ((Position - avatar.Position).sqrMagnitude < pFrameEvent.Range * pFrameEvent.Range)
							targetIDs.Add(avatar.AvatarID);
					}
				}
			} else {
				// In the default case nothing is sent when there is no target, while the team
				// cases send even an empty list.
				if (ActionScriptController.TargetAvatarController == null)
					return;
				targetIDs.Add(ActionScriptController.TargetAvatarController.AvatarGuid);
			}

			// The damage is sent as a fresh normal attack that carries only the skill type.
			var attackNormal = new JActionFrameEventAttackNormal();
			attackNormal.SkillType = pFrameEvent.SkillTypeKey;
			Avatar.ActionScriptController.NetSendAttackDamage(targetIDs, 0, attackNormal,
				Avatar.ActionScriptController.GetUseItemUID(), Avatar.ActionScriptController.GetUseItemData(), false, null);
		}

		/// <summary>
		/// Only the local player's avatar summons. The count is random between the minimum and
		/// maximum, with the maximum capped by SummonLimit and the minimum capped by the maximum.
		/// Nothing is summoned without the matching skill.
		/// </summary>
		public async void EventFrameProcessSummon(JActionFrameEventSummon pFrameEvent)
		{
			if (!IsMyAvatar)
				return;

			var minNum = pFrameEvent.MinNum;
			var maxNum = pFrameEvent.MaxNum;
			var summonLimit = pFrameEvent.SummonLimit;
			var currentSummonCount = 0;
			if (summonLimit <= currentSummonCount)
				return;

			maxNum = Mathf.Min(maxNum, summonLimit - currentSummonCount);
			minNum = Mathf.Min(maxNum, minNum);
			var summonCount = JUtil.RandomRange(minNum, maxNum);

			var skill = Avatar.SkillController.FindSkillByType(pFrameEvent.SkillTypeKey);
			if (skill == null)
				return;

			var summonOffset = Vector3.zero;
			// Without terrain picking, the whole group is shifted Distance ahead in the event's
			// direction from the avatar's yaw.
			if (!pFrameEvent.PickTerrain && float.Epsilon < pFrameEvent.Distance) {
				summonOffset = new Vector3(0.0f, 0.0f, pFrameEvent.Distance);
				summonOffset = summonOffset.RotateY(Avatar.RotationY + pFrameEvent.Direction);
			}

			var angleAdder = 360.0f / summonCount;
			var rotOffset = 0.0f;
			for (var i = 0; i < summonCount; ++i) {
				var offset = new Vector3(0.0f, 0.0f, JUtil.RandomRange(pFrameEvent.MinRange, pFrameEvent.MaxRange));
				// Formation spreads the summons evenly around the circle, so four summons sit at
				// 0, 90, 180 and 270 degrees. Otherwise each gets a random angle, and each always
				// gets a random radius between MinRange and MaxRange.
				if (pFrameEvent.Formation) {
					offset = offset.RotateY(rotOffset);
					rotOffset += angleAdder;
				} else {
					offset = offset.RotateY(JUtil.RandomRange(0, 360));
				}

				var position = summonOffset + offset;
				// With terrain picking the position is not moved by the avatar's position.
				if (!pFrameEvent.PickTerrain)
					position += Avatar.Position;

				// Summons load one after another, each awaited before the next, and each is put on
				// the avatar's team and added to the field.
				var monster = await JGameAssetManager.LoadMonsterAsync(skill.DataInfoSkill.SkillIndexKey, position, Avatar.RotationY, null);
				monster.SetTeam(Avatar.TeamId);
				CurrentField.AddPawn(monster, true);
			}
		}

		public void EventFrameProcess(JActionFrameEventGiveOrder pFrameEventGiveOrder)
		{
		}

		public override void OnFrame_Projectile(string strEventParams)
		{
		}

		/// <summary>
		/// Launches a skill effect projectile. The start point is an offset in the avatar's own
		/// axes; Ray projectiles aim 10 units straight ahead, and the others aim at the skill's
		/// target position. Nothing launches without a current skill.
		/// </summary>
		public override void OnFrame_ProjectileDataInfo(JDataInfo_MotionFrameEvent frameEvent)
		{
			JLogger.Write("[OnFrame_Projectile]");
			var currentSkill = Avatar.SkillStateManager.CurrentSkill;
			if (currentSkill == null)
				return;

			var effectName = frameEvent._effect_name;
			var movementType = frameEvent._projectileMovementType;
			var moveSpeed = frameEvent._projectileSpeed;
			var position = LocalPosition + (RightDirection * frameEvent._relative_position.x +
			                                UpDirection * frameEvent._relative_position.y +
			                                ForwardDirection * frameEvent._relative_position.z);
			var rotation = LocalRotation;
			var targetPosition = currentSkill.TargetPosition;
			if (movementType == eProjectileMovementType.Ray)
				targetPosition = position + ForwardDirection * 10.0f;

			JEffectManager.Instance.LaunchProjectileAsync(new JEffectCreateOption {
				ProjectileMovementType = movementType,
				EffectName = effectName,
				Position = position,
				Rotation = rotation,
				OwnerPawn = Avatar,
				CustomData = currentSkill,
				TargetPosition = targetPosition,
				TargetTransform = currentSkill.ActiveTarget?.transform,
				MoveSpeed = moveSpeed,
				RotatingMovementSpeed = new Vector3(0.0f, 30.0f, 0.0f),
				RotatingMovementWorld = false
			});
		}

		public override void OnFrame_LookAtTarget(string strEventParams)
		{
			JLogger.Write("[OnFrame_LookAtTarget]" + strEventParams);
		}

		public void OnFrame_ClimbingStart(JActionFrameEventClimbingStart pFrameEvent)
		{
			JLogger.Write("[OnFrame_ClimbingStart]");
			ActionScriptController.StartClimb();
		}

		public void OnFrame_ClimbingEnd(JActionFrameEventClimbingEnd pFrameEvent)
		{
			JLogger.Write("[OnFrame_ClimbingEnd]");
			ActionScriptController.StopClimb();
		}

		public void OnFrame_ShortClimbingStart(JActionFrameEventShortClimbingStart pFrameEvent)
		{
			JLogger.Write("[OnFrame_ShortClimbingStart]");
			ActionScriptController.StartShortClimb();
		}

		public void OnFrame_ShortClimbingEnd(JActionFrameEventShortClimbingEnd pFrameEvent)
		{
			JLogger.Write("[OnFrame_ShortClimbingEnd]");
			ActionScriptController.StopShortClimb();
		}

		public void OnFrame_AvatarGrabSetting(JActionFrameEventAvatarGrabSetting pFrameEvent)
		{
			JLogger.Write("[OnFrame_AvatarGrab]");
			// Sets the grab distance and changes the standard bone only when it differs.
			ActionScriptController.SettingGrab.GrabDistance = pFrameEvent.Distance;
			if (ActionScriptController.SettingGrab.StandardBone != pFrameEvent.BoneName) {
				ActionScriptController.SettingGrab.StandardBone = pFrameEvent.BoneName;
			}
		}

		/// <summary>
		/// Spawns an effect at the avatar that plays in step with the current clip speed.
		/// </summary>
		public void EventFrameProcessEffect(string strEffectFilename)
		{
			var position = Avatar.Position;
			var option = new JEffectCreateOption();
			option.EffectName = strEffectFilename;
			option.Position = position;
			option.OwnerPawn = Avatar;
			option.AnimationSpeed = CurrentAnimationSpeed;
			JFieldEffectManager.Instance.SpawnAsync(option).WrapErrors();
		}

		/// <summary>
		/// Local-space effects turn their offset and rotation into world space from the avatar's
		/// axes and rotation; world-space effects keep the event's values. Only events with Index
		/// -1 are spawned here.
		/// </summary>
		public void EventFrameProcessEffect(JActionFrameEventEffect pEvent)
		{
			var option = new JEffectCreateOption {
				EffectName = pEvent.EffectFile,
				Position = pEvent.Position,
				Rotation = Quaternion.Euler(pEvent.Rotation),
				Scale = pEvent.Scale,
				OwnerPawn = Avatar,
				BoneName = pEvent.Bone,
				PoolLevel = pEvent.PoolLevel,
				Duration = pEvent.Duration
			};

			if (pEvent.CharAniSpeed)
				option.AnimationSpeed = CurrentAnimationSpeed;

			if (!pEvent.UsingWorldDirection) {
				var offset = Vector3.zero;
				if (pEvent.Position != Vector3.zero) {
					offset = option.Position.x * RightDirection + option.Position.y * UpDirection + option.Position.z * ForwardDirection;
				}
				option.Position = offset + Position;
				option.Rotation = Rotation * option.Rotation;
			}

			if (pEvent.Index == -1) {
				JFieldEffectManager.Instance.SpawnAsync(option).WrapErrors();
			}
		}

		public void EventFrameProcessEffectActive(JActionFrameEventEffectActive pEvent)
		{
		}

		public void EventFrameProcessWeatherColorTable(JActionFrameEventWeather pEvent)
		{
		}

		/// <summary>
		/// Plays a randomly chosen clip from the list and returns at once when the list is empty.
		/// The local player's avatar hears it in 2D, while other avatars play it at their position,
		/// attached to a bone when requested.
		/// </summary>
		public async void EventFrameProcessSound(JActionFrameEventSound pEvent)
		{
			if (pEvent.lstSoundFile.Count == 0)
				return;

			var strSelectedSoundFileName = pEvent.lstSoundFile[JUtil.RandomRange(0, pEvent.lstSoundFile.Count)];
			if (IsMyAvatar) {
				JSoundManager.Instance.PlayEffect(strSelectedSoundFileName, pEvent.Volume, pEvent.LoopNum);
			} else {
				var position = Position;
				var audioClip = await JSoundManager.Instance.PlayEffectAsync(strSelectedSoundFileName, position,
					pEvent.MinDistance, pEvent.MaxDistance, pEvent.Volume, pEvent.LoopNum);
				if (pEvent.Attach) {
					AvatarRenderer.AddAttachSound(audioClip, pEvent.BoneName);
				}
			}
			JLogger.WriteFormat("[FrameEvent] Play Sound {0}\n", strSelectedSoundFileName);
		}

		public void EventFrameProcessDecal(JActionFrameEventDecal pFrameEvent)
		{
		}

		/// <summary>
		/// Picks a footstep sound from armor and ground material. A player's equipped foot item
		/// overrides the avatar's armor material, and out-of-range values fall back to the defaults
		/// before the lookup.
		/// </summary>
		public void EventFrameProcessFootstepEffect(JActionFrameEventFootstepEffect pFrameEvent)
		{
			if (Avatar == null)
				return;

			var armorMaterialType = NetData.DataInfo.eArmorMaterialType;
			var physicsMaterialType = (ePhysicsMaterialType) Avatar.CollisionDetector.GetOnTerrainPhysicsMaterialType();

			if (null != ActionScriptPCController) {
				var footItem = ActionScriptPCController.NetItemInventory.GetEquipItem(eEquipItemSlot.Foot);
				if (footItem != null)
					armorMaterialType = footItem.DataInfo.Armor_MaterialType;
			}

			if ((int) armorMaterialType < 0 || (int) armorMaterialType >= 7)
				armorMaterialType = eArmorMaterialType.None;

			if ((int) physicsMaterialType < 0 || (int) physicsMaterialType >= 9)
				physicsMaterialType = ePhysicsMaterialType.Default;

			var position = Position;
			// The last argument picks a random variant for the material pair; nothing plays if no
			// file name is found.
			var soundFileName = JGameDataInfoManager.FindFootstepSoundFileName(armorMaterialType, physicsMaterialType, JUtil.RandomRange(0, 2));
			if (!string.IsNullOrEmpty(soundFileName)) {
				if (IsMyAvatar) {
					JSoundManager.Instance.PlayEffect(soundFileName, 1.0f, 0);
				} else {
					JSoundManager.Instance.PlayEffect(soundFileName, position,
						ActionScript.Effect.SoundMinDistance, ActionScript.Effect.SoundMaxDistance, 1.0f, 0);
				}
			}
		}

		public void EventFrameProcessGroundHitEffect(JActionFrameEventGroundHitEffect pFrameEvent)
		{
		}

		/// <summary>
		/// Player timers apply only to the local player's avatar.
		/// </summary>
		public void EventFrameProcessPlayerTimer(JActionFrameEventPlayerTimer pFrameEvent)
		{
			if (!IsMyAvatar)
				return;

			ActionScriptPCController.ControlPlayerTimer(pFrameEvent);
		}

		public void EventFrameProcessCenterBlur(JActionFrameEventCenterBlur pFrameEvent)
		{
		}

		public void EventFrameProcessMotionBlurRate(JActionFrameEventMotionBlurRate pFrameEvent)
		{
		}

		public void EventFrameProcessLocalOffsetEffect(JActionFrameEventLocalOffsetEffect pFrameEvent)
		{
		}

		public void EventFrameProcessLocalOffsetEnvironmentFire(JActionFrameEventLocalOffsetEnvironmentFire pFrameEvent)
		{
		}

		public void EventFrameProcessLocalOffsetEnvironmentIce(JActionFrameEventLocalOffsetEnvironmentIce pFrameEvent)
		{
		}

		public void EventFrameProcessScreenEffectBlurRate(JActionFrameEventScreenEffectBlurRate pFrameEvent)
		{
		}

		public void EventFrameProcessCharacterAlpha(JActionFrameEventCharacterAlpha pFrameEvent, JAvatarRenderer pCharacterScene)
		{
		}

		public void EventFrameProcessBoneLight(JActionFrameEventBoneLight pFrameEvent, JAvatarRenderer pTargetCharacterScene)
		{
		}

		public void EventFrameProcessCustomBoneLight(JActionFrameEventCustomBoneLight pFrameEvent, JAvatarRenderer pTargetCharacterScene)
		{
		}

		public void EventFrameProcessOutline(JActionFrameEventOutline pFrameEvent)
		{
		}

		public void EventFrameProcessEnableCharacterShadow(JActionFrameEventEnableCharacterShadow pFrameEvent)
		{
		}

		public void EventFrameProcessVisible(JActionFrameEventVisible pFrameEvent)
		{
		}

		public void EventFrameProcessSelfRemove(JActionFrameEventSelfRemove pFrameEvent)
		{
		}

		public void EventFrameProcessMeshSlotShow(JActionFrameEventMeshSlotShow pEvent)
		{
		}

		public void EventFrameProcessBowStringShow(JActionFrameEventBowStringShow pEvent)
		{
		}

		/// <summary>
		/// Swaps the visible weapon for a non-player avatar by enabling one named child object and
		/// disabling another. It logs an error and stops if the event or controller is missing, if
		/// the avatar is the local player's, or if either object is not found.
		/// </summary>
		public void EventFrameProcessAIProductionEquipment(JActionFrameEventProductionEquipment pFrameEvent, JAvatarActionScriptController pControl)
		{
			if (pFrameEvent == null || null == pControl || pControl.IsMyAvatar) {
				Debug.LogError("무기장착 연출 이벤트 실패");
				return;
			}

			var avatarTransform = pControl.Avatar.gameObject.transform;
			var onWeapon = FindChild(avatarTransform, pFrameEvent.OnWeaphonName);
			var offWeapon = FindChild(avatarTransform, pFrameEvent.OffWeaphonName);
			if (null == onWeapon || null == offWeapon) {
				Debug.LogError("연출 할 장비 프리팹이 없습니다.");
				return;
			}

			onWeapon.SetActive(true);
			offWeapon.SetActive(false);
		}

		/// <summary>
		/// Depth-first search that checks a node before its children and returns the first object
		/// whose name matches, including the root itself.
		/// </summary>
		private GameObject FindChild(Transform tr, string strTargetName)
		{
			if (tr.gameObject.name == strTargetName)
				return tr.gameObject;

			for (var i = 0; i < tr.childCount; ++i) {
				var child = FindChild(tr.GetChild(i), strTargetName);
				if (null != child && child.name == strTargetName)
					return child;
			}

			return null;
		}

		#endregion





		#region 기타 API

        public void ResetCharacterSceneAniSpeed(float fPrevAnimationSpeed)
		{

		}


		/// <summary>
		/// Hit Lag 시 연속 공격을 위해서 Hit Lag 의 Delay 를 연속적으로 사용하여 다음 공격이 다시 적중되도록 하는 옵션입니다.
		/// 예를 들면 특정 시점에서 시점을 멈추고 다시 애니메이션을 플레이 하여 추가 공격이 적중되도록 하는 스킬입니다.
		/// </summary>
		public bool m_bCharacterAnimationLinear;

		public void SetAnimationLinear(bool bAnimationLinear)
		{
			this.m_bCharacterAnimationLinear = bAnimationLinear;
		}

		public void ResetAnimationInfo()
		{

		}


		public void ResetAnimation()
		{

		}


		public void UpdateAddKeyFrameAnimation()
		{

		}


		public Vector3 GetAnimationMovementPosition()
		{
			return new Vector3();
		}

		public float GetAnimationMovementRotation()
		{
			return 0.0f;
		}

		public void SetRegistStopAnimationTick(float fRegistStopAnimationTick)
		{

		}
		#endregion



		#region 공격대상 지정

		public bool m_bTargetCheckAnimationStop;
		public bool m_bTargetCheckAnimationFromBone;

		public int m_nTargetCheckAnimationStartFrame;
		public int m_nTargetCheckAnimationEndFrame;


		public void SetTargetCheckAnimationStop(bool bTargetCheckAnimationStop)
		{
			this.m_bTargetCheckAnimationStop = bTargetCheckAnimationStop;
		}

		public void SetTargetCheckAnimationFrame(int nTargetCheckAnimationStartFrame, int nTargetCheckAnimationEndFrame)
		{
			m_nTargetCheckAnimationStartFrame = nTargetCheckAnimationStartFrame;
			m_nTargetCheckAnimationEndFrame = nTargetCheckAnimationEndFrame;
		}

		public bool GetTargetCheckAnimationStop()
		{
			return this.m_bTargetCheckAnimationStop;
		}

		public void SetTargetCheckAnimationFromBone(bool bTargetCheckAnimationFromBone)
		{
			this.m_bTargetCheckAnimationFromBone = bTargetCheckAnimationFromBone;
		}

		#endregion






		#region 본(Bone) 제어

		public void SetTraceBoneIndex(int nTraceBone)
		{

		}

		public void SetTraceLength(float fLength)
		{
			this.m_fTraceLength = fLength;
		}

		public void SetTraceWidth(float fWidth)
		{
			this.m_fTraceWidth = fWidth;
		}

		public void SetTraceAxis(Vector3 vecTraceAxis)
		{
			this.m_vecTraceAxis = vecTraceAxis;
		}

		public bool IsLoadBone()
		{
			return this.m_bIsLoadBone;
		}

		/// <summary>
		/// Returns -1, which the chart-change code and the bone attack handlers treat as an
		/// unresolved bone.
		/// </summary>
		public int GetBoneIndex(string strBoneName)
		{
			if (false == string.IsNullOrEmpty(strBoneName)) {
				if (true == this.m_bIsLoadBone) {

				}
			}

			return -1;
		}

		public Matrix4x4 GetBoneMatrix(int nIndex)
		{
			return new Matrix4x4();

		}

		public int GetBoneSize()
		{
			return 0;
		}

		/// <summary>
		/// Returns the identity matrix when bones are not loaded or the index is -1.
		/// </summary>
		public Matrix4x4 GetBoneMatrixResult(int nIndex)
		{
			Matrix4x4 mat;
			mat = new Matrix4x4();

			if (false == this.m_bIsLoadBone || -1 == nIndex) {
				mat.MakeIdent();
				return mat;
			}

			return mat;
		}

		/// <summary>
		/// Keeps the two custom-scale lists in step by index. The size is multiplied by the
		/// character's current scale before it is stored.
		/// </summary>
		public void AddCustomBoneScaleList(string strBoneName, Vector3 vecSize)
		{
			Skeleton.CustomScaleBoneNames.Add(strBoneName);
			vecSize *= this.Avatar.GetCharacterScale();
			Skeleton.CustomScaleBoneSizes.Add(vecSize);
		}

		public void SetCustomBoneScale(string strBoneName, Vector3 vecSize)
		{

		}

		public void SetScaleBoneGroup(int nGroupID, float frate)
		{

		}

		public void ResetScaleBoneGroup(int nGroupID)
		{

		}

		public void SetBoneMatrixByIndex(int nIndex, Matrix4x4 mat)
		{

		}

		#endregion




		#region 이팩트 관련

		public void ClearParentNodes() { }

		public void SetIKLookAtTaget(JAvatar pTagetScene)
		{
			
		}


		#endregion






		#region 피직스 본


		public void LoadPhysicsScene() { }

		public void ResetPhysicsBoneActor()
		{

		}

		public void SetPhysicsBoneActorInfo(int nActorIndex, int nCollisionFilterInfo, float fDamageRate, int nJointType)
		{

		}

		public int FindBoneActorIndex(string strActorName)
		{
			return 0;
		}

		/// <summary>
		/// Indexes the actor list directly, so an out-of-range index throws.
		/// </summary>
		public C9PhysicsBoneActor GetPhysicsBoneActor(int nActorIndex)
		{
			return Skeleton.BoneActors[nActorIndex];
		}

		public List<C9PhysicsBoneActor> GetPhysicsBoneActorList()
		{
			return Skeleton.BoneActors;
		}

		public List<int> GetCatchBoneIndexList()
		{
			return Skeleton.CatchBoneIndices;
		}

		public List<Matrix4x4> GetCatchPositionBoneList()
		{
			return Skeleton.CatchPositionBones;
		}

		public List<int> GetHoldMeBoneIndexList()
		{
			return Skeleton.HoldMeBoneIndices;
		}

		public List<Matrix4x4> GetHoldMePositionBoneList()
		{
			return Skeleton.HoldMePositionBones;
		}

		public void SetPhysAnimation(bool bPhysAnimation) { }
		public void SetPhysBoneActorGroup(int nGroup)
		{
			Skeleton.PhysicsBoneActorGroup = nGroup;
		}

		public int GetPhysBoneActorGroup()
		{
			return Skeleton.PhysicsBoneActorGroup;
		}

		public void SetFootIKCalc(bool bCalc)
		{
			Skeleton.FootIKCalc = bCalc;
		}

		public void SetLookIKCalc(bool bCalc)
		{
			Skeleton.LookIKCalc = bCalc;
		}

		public void UpdateCharacterPhysicsPreResult()
		{

		}

		public void UpdateCharacterPhysicsPostResult()
		{

		}

		public void UnloadPhysicsScene() { }

		public void ClearFootIKBoneIndex() { }

		public void ClearLookIKBoneIndex() { }
		#endregion



		#region RPC 동기화

		/// <summary>
		/// 멀티 동기화
		/// </summary>
		public void RPCMulticast_UnitAnimation(
			int stateHash, float normalizedDuration, int layer,
			float normalizedTime, float speedMultiplier)
		{
		    var running = SkillStateManager.IsRunning;
		}

		/// <summary>
		/// 멀티 동기화 by 문자열
		/// </summary>
		public void RPCMulticast_UnitAnimationString(
			string animationName, float normalizedDuration, int layer, 
			float normalizedTime, float speedMultiplier)
		{
		    var running = SkillStateManager.IsRunning;
		}

		/// <summary>
		/// float 동기화
		/// </summary>
		/// <param name="param_name"></param>
		/// <param name="value"></param>
		public void RPCMulticast_UnitAnimationSetFloat(string param_name, float value)
		{
			// Sets the value at once, with none of the easing that ApplyActionScriptParameter
			// uses.
			AvatarAnimator.SetFloat(param_name, value);
		}

        /// <summary>
        /// string 동기화
        /// </summary>
        public void RPCMulticast_UnitAnimationName(string name, float normalizedDuration, int layer,
            float normalizedTime, float speedMultiplier)
		{
		    var running = SkillStateManager.IsRunning;
		}

		/// <summary>
		/// 초기화 상태 전파
		/// </summary>
		/// <param name="guid"></param>
		public virtual void RPCMulticast_InitializeAvatar(long guid)
		{
		}

		#endregion





		public void UpdateFixedShoot()
		{
		}

		public void DestroyFixedShoot()
		{
		}

        /// <summary>
        /// 아바타 스케일 적용
        /// </summary>
        /// <param name="pInfo"></param>
        public void ApplyAvatarScale(JDataInfo_Avatar pInfo)
		{
			// For a player with custom info, the custom whole-body value from 0 to 255 maps
			// linearly into the body-scale limits: 0 gives 0.95, 127.5 gives 1.0 and 255 gives
			// 1.05. Other avatars use the data scale, and a player controller type is assumed to
			// cast to the PC controller.
			var pOwner = ActionScriptController;
			float fScale = pInfo.ActionScript.AvatarProperty.Scale;
            if ( pOwner.ControllerType == eAvatarControllerType.Player ) {
                var pOwnerPc = (JAvatarActionScriptPCController) pOwner;
                if ( pOwnerPc.IsSetCustomInfo() ) {
                    fScale = pOwnerPc.GetCustomWholeScale() / 255.0f * (JAvatarAnimator.MAXCUSTOMBODYSCALE - JAvatarAnimator.MINCUSTOMBODYSCALE) + JAvatarAnimator.MINCUSTOMBODYSCALE;
                }
            }

            // When the main body collider is a capsule, its radius and height are copied into the
            // avatar's net data, not into pInfo, which supplies the sizes below.
            var capsule = CollisionDetector.MainBodyCollider as CapsuleCollider;
            if ( null != capsule ) {
                NetData.ActionScript.AvatarProperty.Width = capsule.radius;
                NetData.ActionScript.AvatarProperty.Height = capsule.height;
            }

			var width = pInfo.ActionScript.AvatarProperty.Width * fScale;
			var height = pInfo.ActionScript.AvatarProperty.Height * fScale;
			// The radius uses the larger of the width and one fifth of the height: width 0.5 and
			// height 2 give 0.5.
			Avatar.SetCharacterRadius(new Vector3(0, Mathf.Max(width, height * 0.2f), 0));
			Avatar.SetCharacterSize(new Vector2(width, height));

			// 표현.
			var rw = pInfo.ActionScript.AvatarProperty.RenderWidth * fScale;
			var rh = pInfo.ActionScript.AvatarProperty.RenderHeight * fScale;
			Avatar.SetCharacterRenderSize(new Vector2(rw, rh));
			// The scale is stored last; the attack range code reads it through GetCharacterScale.
			Avatar.SetCharacterScale(fScale);
		}

		public void ApplyBoneScale(JActionScript actionScript)
		{
			JGameDataInfoManager.FindAvatar(Avatar.AvatarKey);
		}
	}
}
