/*
 * Declares the nested state containers that one avatar controller keeps for actions, script
 * variables, locomotion, targeting, network sync, grabbing and climbing, and implements the
 * short-climb and wall-climb steps on top of them. Short climb runs StartShortClimb to ignore
 * collisions with the obstacle and make the rigidbody kinematic, then UpdateShortClimb each frame
 * to drive Animator.MatchTarget toward ShortClimb.ClimbPosition, and StopShortClimb to give the
 * body back to physics. Wall climb runs ConditionCheck_Climb to find and mount a surface,
 * StartClimb to enter the climb, UpdateClimb per frame and StopClimb to undo it. Each stop method
 * reads the same climbable object its start method used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using Zensator;
using Zensator.Network;
using Vector3 = UnityEngine.Vector3;

namespace Zensator.Game
{
    /// <summary>
    /// AI 와 플레이어 아바타를 초기에 별도의 클래스로 구현했으나
    /// 정리를 하고 보니 거의 대부분에 기능이 중복되어 사용되는 부분이
    /// 많아서 하나로 합쳐졌음.
    /// </summary>
    public partial class JAvatarActionScriptController : JPawnController
    {        
        #region Section: NClass, Enum
                
        /// <summary>
        /// <see cref="ActionScriptEngine"/>를 사용하여 액션 스크립트를 관리하는 클래스
        /// </summary>
        [Serializable]
        public class NActionManager
        {
            public JActionChart ActiveActionChart;
            public JActionChart PrevActionChart;
            public JActionChart BaseActionChart;
            public JActionChart NextActionChart;
            
            public JActionChart GuardCrashActionChart;
            /// <summary>
            /// Created with the manager, so it is never null unless reassigned; indexing a missing
            /// int key on a Dictionary throws, so lookups need TryGetValue or ContainsKey.
            /// </summary>
            public Dictionary<int, JActionChart> ActionCharts = new Dictionary<int, JActionChart>();
            
            public JActionChart MemorizedActionChart;
        }
        
        /// <summary>
        /// <see cref="ActionScriptEngine"/>에서 사용 할 Variable
        /// </summary>
        [Serializable]
        public class NScriptVariable
        { 
            /// <summary>
            /// 스크립트 swich 함수에 사용되는 플레이어 변수. player.variable[index]=value
            /// </summary>
            public Dictionary<int, float> _playerScriptVariables;
            
            /// <summary>
            /// Neither this map, the one below it, nor the player variable map above is created by
            /// this class, so all three stay null until other code assigns them.
            /// </summary>
            public Dictionary<int, float> _aiScriptVariables;
            public Dictionary<int, float> _aiScriptParams;
        }

        /// <summary>
        /// 로컬 위치 및 회전 정보
        /// </summary>
        [Serializable]
        public class NActionLocomotionState
        {
            public bool UsingAddMovement;
            public eActionScriptMoveDirection AddMovementDirection;
            /// <summary>
            /// Mouse Process Input 으로 회전 중인지
            /// </summary>
            public bool UsingMouseProcessInput;
            
            /// <summary>
            /// 방향
            /// </summary>
            public float Movement;
            public float MoveSpeed;
            /// <summary>
            /// 현재 액션에서 사용하는 속력. 추가 이동
            /// </summary>
            public float AddMovementSpeed;
            public float FixedAddRotation;
            public float EndFrameRotation;
        }
        
        /// <summary>
        /// 액션 업데이트 시간 등등
        /// </summary>
        [Serializable]
        public class NActionState
        {
            public float ActiveActionTimer;

            public bool m_bAnimationKeep;
            public bool m_bHookComplete;

            public long m_uidHookTarget;
            public bool m_bCountDamageHit;
            public int m_iHitCount;
            public int m_iDamageCount;

            /// <summary>
            /// Created empty with the state object, so ids can be added without a null check.
            /// </summary>
            public List<long> m_lstSummonedCharacterID = new List<long>();

            /// <summary>
            /// AttackBow 액션의 공격 범위 벗어 나는 거리.
            /// </summary>
            public float m_fAttackBowShootRange;

            /// <summary>
            /// 포커싱(focusActive:1) 상태로 있을때 몬스터와의 거리
            /// </summary>
            public float m_fFocusCharacterDistance;
            
            public Vector3 m_vecLockedTargetPosition;

            /// <summary>
            /// 몬스터 액션 공격 상태에서 지정 방식.false-타켓팅된 대상, true-hitCrash가 가장 낮은 대상
            /// </summary>
            public int m_iTypeShotTarget;

            public long m_LastAttackingMeCharacterID;

            /// <summary>
            /// 마지막 프레임에서 애니메이션 속도랑 곱해진 역속력
            /// </summary>
            public Int32 m_nSpeedFetchLastAnimationFrame;

            /// <summary>
            /// 마지막 프레임에서 액션 차트명 : 강제 변경 하는 경우 기억시켰다가 원래대로 되돌림.
            /// </summary>
            public string m_pMemorizedActionChartName;
            
            /// <summary>
            /// 지면의 경사각을 얻기 위한 레이캐스트 충돌 지점의 normal
            /// </summary>
            public Vector3 m_vecTerrainNormal;
        }
        
        /// <summary>
        /// 자신을 대상으로 하는 타겟 대해 <see cref="JActionFrameEventAttackHook"/> 를 참조
        /// </summary>
        [Serializable]
        public class NActionTarget
        {
            public JAvatarActionScriptController _targetAvatarController;
            public List<JAvatarActionScriptController> _targetAvatarControllers;
            public long _targetAvatarID;
            public long _prevTargetAvatarID;
            
            /// <summary>
            /// This list and the physics object list below start empty with the instance; both hold
            /// long ids like the other id fields here.
            /// </summary>
            public List<long> m_lstCheckAlreadyTargetID = new List<long>();

            public List<long> m_lstCheckAlreadyPhysicsObjectID = new List<long>();
        }
        
        [Serializable]
        public class NNetworkData
        {
            public float m_fUpdatePlayerTime;

            public Vector3 m_vecNetSendPrevPosition;
            public float m_fNetSendPrevRotation;

            public bool m_bControlPlayerInterpolationPos;
            public Vector3 m_vecPrevPCPosition;
            public Vector3 m_vecNextInterpolPosition;
            public Vector3 m_vecPrevInterpolPosition;
            public Vector3 m_vecInterpolDir;
            public float m_fInterpolLens;
            
            //네트워크 플레이어 움직임
            public JActionChart m_pNetworkActionChart;
            public float m_fPlayerMoveTime;

            public bool m_bSetPlayerPosition;
        }

        [Serializable]
        public class NSettingGrab
        {
            public string StandardBone;
            public GameObject StandardEGo;
            public float GrabDistance = 1.0f;
            public long ThrowInput;
        }
        /// <summary>
        /// 잡기 액션 데이터
        /// </summary>
        [Serializable]
        public class NActionGrab
        {
            public string GrabbedActionName;
            public long SourceAvatarID;
            public List<long> TargetAvatarIDs = new List<long>();
        }
        
        /// <summary>
        /// 짧은 클라이밍 설정
        /// </summary>
        [Serializable]
        public class NSettingShortClimb
        {
            public float MoveToClimbDistance = 0.5f;
            public float MaxClimbHeight = 3.0f;
                                                           
            /// <summary>
            /// 짧은 클라이밍을 시작하기 전에 클라이밍 오브젝트까지의 최소 이동 속도
            /// </summary>
            public float MinMoveToTargetSpeed = 0.5f;  
            
            /// <summary>
            /// The value -1 makes StartShortClimb skip its forward raycast. Any other value is
            /// added to the body collider radius to set how far the approach point sits off the hit
            /// surface.
            /// </summary>
            public float StartClimbOffset = 0.2f;  
            
            public float HorizontalMatchTargetOffset = -0.3f;

            /// <summary>
            /// StartMatchTarget and StopMatchTarget form the normalized-time window that
            /// UpdateShortClimb hands to MatchTarget. With the defaults, matching runs only while
            /// the clip's fractional time is below 0.1, and it never starts before 0.05.
            /// </summary>
            public float StartMatchTarget = 0.05f;
            
            public float StopMatchTarget = 0.1f;
            
            /// <summary>
            /// 애니메이션에 수직 동작이 있는 경우 올바른 위치에 매치 타겟하기 위한 Node의 local position
            /// </summary>
            public float VerticalMatchTargetOffset;
        }
        
        [Serializable]
        public class NShortClimb
        {
            public bool IsClimbing;
            /// <summary>
            /// Filled by the forward raycast in StartShortClimb; left untouched when
            /// StartClimbOffset is -1.
            /// </summary>
            public RaycastHit RaycastHit;
            /// <summary>
            /// 한번만 실행
            /// </summary>
            public bool FrameWait;  
            /// <summary>
            /// Set by shortClimbInPosition and cleared at the end of every UpdateShortClimb, so the
            /// first update after starting skips matching.
            /// </summary>
            public bool HangClimb;
            public Transform ShotClimbableObject;
            
            /// <summary>
            /// The left-hand target for MatchTarget. StartShortClimb reads and writes only a local
            /// copy and never changes this field.
            /// </summary>
            public Vector3 ClimbPosition;
            
            /// <summary>
            /// 각각의 축 잠금 변수
            /// </summary>
            public MatchTargetWeightMask MatchTargetWeightMask = new MatchTargetWeightMask(Vector3.one, 0);
        }
        
        [Serializable]
        public class NSettingClimb
        {
            /// <summary>
            /// Degrees, because it is compared with Vector3.Angle between the reversed hit normal
            /// and the avatar's forward.
            /// </summary>
            public float m_StartClimbMaxAngle = 40.0f;
            public float m_StartClimbMaxDistance = 0.58f;
            /// <summary>
            /// Sphere radius for the ConditionCheck_Climb cast. The sphere also starts this far
            /// behind the avatar, so a surface touching its front is still swept rather than
            /// overlapping at the start, which SphereCast would not report.
            /// </summary>
            public float m_SearchRadius = 0.2f;
        }
        
        public enum eClimbState
        {   
            /// <summary>
            /// -1 keeps "not climbing" outside the 0-based range of real states; StopClimb resets
            /// to it and UpdateClimb tests for it.
            /// </summary>
            None = -1,
            
            /// <summary>
            /// The rest count up from 0 in declaration order, so inserting a member renumbers every
            /// member after it. Only None and ClimbWall are assigned by the code here.
            /// </summary>
            MountTop = 0,
            MountBottom,
            DismountTop,
            DismountBottom,
            
            ClimbLeftUp,
            ClimbRightUp,
            ClimbLeftDown,
            ClimbRightDown,
            ClimbUp,
            ClimbDown,
            
            ClimbWall,
            VerticalHorizontalLeftTransition,
            VerticalHorizontalRightTransition,
            HorizontalVerticalBackwardLeftTransition,
            HorizontalVerticalBackwardRightTransition,
            HorizontalVerticalForwardLeftTransition,
            HorizontalVerticalForwardRightTransition,
            ClimbHorizontalForwardRight,
            ClimbHorizontalBackwardRight,
            ClimbHorizontalForwardLeft,
            ClimbHorizontalBackwardLeft,
            DismountTopLeft,
            DismountTopRight,
            DismountBottomLeft,
            DismountBottomRight,
        }

        [Serializable]
        public class NClimb
        {
            public eClimbState ClimbState = eClimbState.None;
            
            /// <summary>
            /// Shared by two casts: ConditionCheck_Climb writes its sphere-cast hit here, and
            /// climbImpl_ApplyUserInput later overwrites it with its sideways raycast hit.
            /// </summary>
            public RaycastHit m_RaycastHit;
            public Vector3 m_RaycastHitPosition;
            
            public JFieldClimbableObject ClimbableObject;
            /// <summary>
            /// Set together with ClimbableObject in ConditionCheck_Climb; climbImpl_ApplyUserInput
            /// compares later raycast hits against it to tell whether the same object is still in
            /// front.
            /// </summary>
            public Transform m_ClimbableTransform;
            
            /// <summary>
            /// StartClimb sets m_AcceptInput and m_Mounted only for the default climbable type, and
            /// StopClimb clears them. climbImpl_ApplyUserInput does nothing unless m_Mounted is
            /// true.
            /// </summary>
            public bool m_AcceptInput;
            public bool m_Vertical;
            public bool m_Mounted;
            
            /// <summary>
            /// m_ClimbNormal and m_StartNormal are computed in ConditionCheck_Climb, either from
            /// the box object's forward axis or from the hit normal.
            /// </summary>
            public Vector3 m_ClimbNormal;
            public Vector3 m_StartNormal;
            public Vector3 m_MountStartPosition;
            
            /// <summary>
            /// state 변이 체크
            /// </summary>
            public bool m_Transitioning;
        }
        #endregion
        
        protected Dictionary<string, int> _variables = new Dictionary<string, int>();
        protected List<string> _receiveEvents = new List<string>();

        public bool UsingDebugDrawGizmo = true;
        
        //Nested data
        /// <summary>
        /// 액션을 관리하는 매니저 클래스. <see cref="NActionManager"/>
        /// </summary>
        public NActionManager ActionManager = new NActionManager();
        public NScriptVariable ScriptVariable = new NScriptVariable();
        public NActionLocomotionState ActionLocomotionState = new NActionLocomotionState();
        public NActionState ActionState = new NActionState();
        public NActionTarget ActionTarget = new NActionTarget();
        public NNetworkData NetworkData = new NNetworkData();
        public List<long> _attackDamageTargetList = new List<long>();
        public NDrawDebugOption DrawDebugOption = new NDrawDebugOption();

        public NSettingGrab SettingGrab = new NSettingGrab();
        public NActionGrab ActionGrab = new NActionGrab();
        public NSettingShortClimb SettingShortClimb = new NSettingShortClimb();
        public NShortClimb ShortClimb = new NShortClimb();
        public NSettingClimb SettingClimb = new NSettingClimb();
        public NClimb Climb = new NClimb();

        public class NDrawDebugOption
        {
            public eActionScriptFrameEventType _frameEventType = eActionScriptFrameEventType.None;
            
            public bool _attackActive;
            public int _activeFrame;

            public float _attackRange = 0f;
            public float _attackAngle = 0f;

            /// <summary>
            /// Reset sets _activeFrame to 5, while a new instance starts at 0, so a reset instance
            /// and a fresh one differ in that field.
            /// </summary>
            public void Reset()
            {
                _frameEventType = eActionScriptFrameEventType.None;
                _attackActive = false;
                _activeFrame = 5;

                _attackRange = 0f;
                _attackAngle = 0f;
            }
        }

        /// <summary>
        /// Both properties forward to SettingClimb, so a change made through them is what
        /// ConditionCheck_Climb and climbImpl_ApplyUserInput read next.
        /// </summary>
        public float StartClimbMaxAngle {
            get => SettingClimb.m_StartClimbMaxAngle;
            set => SettingClimb.m_StartClimbMaxAngle = value;
        }
        
        public float StartClimbMaxDistance 
        {
            get => SettingClimb.m_StartClimbMaxDistance;
            set => SettingClimb.m_StartClimbMaxDistance = value;
        }

        public eClimbState ClimbState => Climb.ClimbState;
        public JFieldClimbableObject ClimbableObject => Climb.ClimbableObject;
        /// <summary>
        /// Dereferences ClimbableObject, so it throws on a null reference; this can happen after a
        /// failed ConditionCheck_Climb, which stores null there.
        /// </summary>
        public JFieldClimbableObject.eClimbableType ClimbableType => ClimbableObject.ClimbableType;

        #region 등반/숏 클라이밍
        /// <summary>
        /// Needs ShortClimb.ShotClimbableObject to be non-null, because it is used without a check.
        /// It puts the avatar into the kinematic climbing state through shortClimbInPosition,
        /// whichever branch runs.
        /// </summary>
        public void StartShortClimb()
        {
            ShortClimb.IsClimbing = false;
            // Only enabled child colliders are ignored against the main body, so the kinematic
            // avatar can move into the obstacle's volume during the animation. StopShortClimb
            // reverts the same enabled-only set.
            Collider[] colliders = ShortClimb.ShotClimbableObject.GetComponentsInChildren<Collider>();
            for (int i = 0; i < colliders.Length; ++i)
            {
                if (colliders[i].enabled)
                {
                    JLayerManager.IgnoreCollision(colliders[i], CollisionDetector.MainBodyCollider);
                }
            }
            
            if (SettingShortClimb.StartClimbOffset != -1)
            {
                // The ray starts 0.1 units above the avatar's position along its up axis and looks
                // MoveToClimbDistance ahead. It uses layer mask 1024 and skips trigger colliders.
                Physics.Raycast(transform.position + transform.up * .1f, transform.forward, out ShortClimb.RaycastHit,
                    SettingShortClimb.MoveToClimbDistance, 1024, QueryTriggerInteraction.Ignore);

                // Example: with a body radius of 0.3 and the default offset of 0.2, the point lies
                // 0.5 units out from the hit point along the surface normal.
                Vector3 climbPosition = ShortClimb.RaycastHit.point +
                                        ShortClimb.RaycastHit.normal *
                                        (CollisionDetector.MainBodyCollider.radius +
                                         SettingShortClimb.StartClimbOffset);
                // The height is kept at the avatar's own y, so only the horizontal approach point
                // is derived. It is not stored in ClimbPosition, which keeps the ledge point
                // that ConditionCheck_ShortClimb set for MatchTarget.
                climbPosition.y = transform.position.y;
                shortClimbInPosition();
            }
            else
            {
                shortClimbInPosition();
            }
        }

        /// <summary>
        /// Clears IsClimbing so UpdateShortClimb returns false from then on, and hands the
        /// rigidbody back to physics. The null check lets it run even when no obstacle was set.
        /// </summary>
        public void StopShortClimb()
        {
            ShortClimb.IsClimbing = false;
            AvatarLocomotion.m_Rigidbody.isKinematic = false;
            if (ShortClimb.ShotClimbableObject != null)
            {
                Collider[] colliders = ShortClimb.ShotClimbableObject.GetComponentsInChildren<Collider>();
                for (int i = 0; i < colliders.Length; ++i)
                {
                    if (colliders[i].enabled)
                    {
                        JLayerManager.RevertCollision(colliders[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Turning on isKinematic stops the physics simulation from moving the body while climbing;
        /// FrameWait makes the next UpdateShortClimb skip matching.
        /// </summary>
        void shortClimbInPosition()
        {
            AvatarLocomotion.m_Rigidbody.isKinematic = true;
            ShortClimb.IsClimbing = true;
            ShortClimb.FrameWait = true;
        }
        #endregion
        
        #region Update Section
        /// <summary>
        /// Returns false only when no short climb is active. While climbing it returns true,
        /// whether or not MatchTarget was called this frame.
        /// </summary>
        public bool UpdateShortClimb()
        {
            if (ShortClimb.IsClimbing == false) return false;

            Animator uAnimator = AvatarAnimator.UnityAnimator;
            
            // Matching is attempted only after the first frame and only while base layer 0 is not
            // in a transition.
            if (!ShortClimb.FrameWait && !uAnimator.IsInTransition(0))
            {
                // The % 1 keeps only the fractional part of a looping state's time, and Max lifts
                // it to at least StartMatchTarget. With defaults, time 1.02 gives 0.05 and
                // matches, 0.07 gives 0.07 and matches, and 0.12 reaches the 0.1 stop and skips
                // the call.
                float start = Mathf.Max(SettingShortClimb.StartMatchTarget, uAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1);
                if (start < SettingShortClimb.StopMatchTarget)
                {
                    uAnimator.MatchTarget(ShortClimb.ClimbPosition, Quaternion.identity, AvatarTarget.LeftHand, 
                        ShortClimb.MatchTargetWeightMask, start, SettingShortClimb.StopMatchTarget);
                }
            }
            // Cleared on every call, so only the first update after shortClimbInPosition is
            // skipped.
            ShortClimb.FrameWait = false;

            return true;
        }

        /// <summary>
        /// Runs only on the ground. On success it has already mounted the object and filled the
        /// normals and mount start position. On a failed component lookup it leaves ClimbableObject
        /// null; when the cast misses or the angle check fails, ClimbableObject keeps its previous
        /// value.
        /// </summary>
        public bool ConditionCheck_Climb()
        {
            if (!AvatarLocomotion.IsGround) return false;

            var position = transform.position;
            // The sphere starts 0.1 units up and SearchRadius behind the avatar, and the cast
            // length adds the radius back. With defaults (0.2 radius, 0.58 distance), the center
            // sweeps from 0.2 behind to 0.58 in front, on layer mask 512 with triggers ignored.
            if (Physics.SphereCast(position + transform.up * .1f -
                transform.forward * SettingClimb.m_SearchRadius,
                SettingClimb.m_SearchRadius,
                transform.forward,
                out Climb.m_RaycastHit,
                StartClimbMaxDistance + SettingClimb.m_SearchRadius,
                512, QueryTriggerInteraction.Ignore))
            {
                Vector3 normal = Climb.m_RaycastHit.normal;

                // -normal points into the surface, so a wall faced head-on gives 0°; more than 40°
                // off (the default) is rejected.
                if (Vector3.Angle(-normal, transform.forward) < SettingClimb.m_StartClimbMaxAngle)
                {
                    // Stores the hit transform and the component in one expression; the Unity
                    // object's implicit bool conversion makes a missing component fail the test.
                    if ((Climb.ClimbableObject = JUtil.GetComponentForType<JFieldClimbableObject>(
                        (Climb.m_ClimbableTransform = Climb.m_RaycastHit.transform).gameObject)))
                    {
                        JFieldClimbableObject climbableObject = Climb.ClimbableObject;
                        Transform climbableTransform = Climb.m_ClimbableTransform;
                        // - Mount
                        Climb.ClimbableObject.Mount(transform);
                        
                        // For box-collider objects the object's own forward axis is used. The sign
                        // of the avatar's local z tells which side it stands on: negative z gives
                        // +forward as the start normal, otherwise -forward. Mathf.Sign(0) is 1, so
                        // standing exactly on the plane counts as the positive side.
                        if (JUtil.GetComponentForType<BoxCollider>(climbableObject.gameObject))
                        {
                            Climb.m_StartNormal = climbableTransform.forward *
                                (Mathf.Sign(climbableTransform.InverseTransformPoint(transform.position).z) == -1f ? 1 : -1);
                            // The climb normal follows the side only when CanReverseMount is set;
                            // otherwise it is always -forward. Example: at local z=-2 with
                            // CanReverseMount false, the start normal is +forward and the climb
                            // normal is -forward.
                            Climb.m_ClimbNormal = climbableTransform.forward * ((climbableObject.CanReverseMount && Mathf.Sign(climbableTransform.InverseTransformPoint(transform.position).z) == -1f) ? 1 : -1);
                            Climb.m_MountStartPosition = climbableObject.MountPosition(false);
                        }
                        else
                        {
                            // For other colliders, both normals point into the surface. The start
                            // normal is flattened to the horizontal plane and renormalized, so a
                            // sloped face still gives a level facing.
                            Climb.m_ClimbNormal = Climb.m_StartNormal = -normal;
                            Climb.m_StartNormal.y = 0;
                            Climb.m_StartNormal.Normalize();
                            // The object's mount offset is rotated into a frame that looks along
                            // the flattened outward normal and is then added to the hit point.
                            Climb.m_MountStartPosition = Climb.m_RaycastHit.point +
                                Quaternion.LookRotation(-Climb.m_StartNormal) *
                                climbableObject.MountPosition(true);
                        }
                        
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Needs ClimbableObject set, normally by ConditionCheck_Climb. Vertical collision
        /// detection is switched off and enabled child colliders are ignored against the main body.
        /// Only the enum's default climbable type enters ClimbWall with input and mount flags set;
        /// for other types ClimbState is left as it was.
        /// </summary>
        public void StartClimb()
        {
            Climb.m_Vertical = true;
            AvatarLocomotion.SettingCollision.DetectVerticalCollisions = false;
            Collider[] colliders = Climb.ClimbableObject.GetComponentsInChildren<Collider>();
            for (int i = 0; i < colliders.Length; ++i)
            {
                if (colliders[i].enabled)
                {
                    JLayerManager.IgnoreCollision(colliders[i], CollisionDetector.MainBodyCollider);
                }
            }
            if (ClimbableType == default(JFieldClimbableObject.eClimbableType))
            {
                Climb.ClimbState = eClimbState.ClimbWall;
                Climb.m_AcceptInput = true;
                Climb.m_Mounted = true;
            }
        }

        /// <summary>
        /// Needs ClimbableObject non-null. Forces IsGround true and turns vertical collision
        /// detection back on before reverting the collisions that StartClimb ignored.
        /// </summary>
        public void StopClimb()
        {
            Climb.ClimbState = eClimbState.None;
            // A chained assignment, so all three flags become false.
            Climb.m_AcceptInput = 
            Climb.m_Transitioning =
            Climb.m_Mounted = false;
            
            AvatarLocomotion.IsGround = true;
            AvatarLocomotion.SettingCollision.DetectVerticalCollisions = true;

            Collider[] colliders = Climb.ClimbableObject.GetComponentsInChildren<Collider>();
            for (int i = 0; i < colliders.Length; ++i)
            {
                if (colliders[i].enabled)
                {
                    JLayerManager.RevertCollision(colliders[i]);
                }
            }
        }

        /// <summary>
        /// Returns true when no climb is active and false otherwise. Types other than the default
        /// and Wall return before any input is read. For the rest, inputDirection is passed by ref,
        /// so its vertical part can be zeroed.
        /// </summary>
        public bool UpdateClimb(ref Vector2 inputDirection)
        {
            if (ClimbState == eClimbState.None) return true;
            
            if (ClimbableType != default(JFieldClimbableObject.eClimbableType) &&
                ClimbableType != JFieldClimbableObject.eClimbableType.Wall)
                return false;

            climbImpl_ApplyUserInput(ref inputDirection);
            return false;
        }

        /// <summary>
        /// Acts only while mounted and not transitioning, and only when vertical input exceeds
        /// 0.01. If the sideways-offset ray hits nothing, the vertical input is zeroed for the
        /// caller.
        /// </summary>
        private bool climbImpl_ApplyUserInput(ref Vector2 inputDirection)
        {
            if (!Climb.m_Mounted || Climb.m_Transitioning)
                return false;

            bool isClimbable = true; 
            if (Mathf.Abs(inputDirection.y) > 0.01f)
            {
                // The ray starts HorizontalPadding to the avatar's left when x < -0.01, and to its
                // right otherwise, including for zero x. It reaches StartClimbMaxDistance plus the
                // body diameter on layer mask 512.
                if (Physics.Raycast(transform.TransformPoint((ClimbableObject.HorizontalPadding * (inputDirection.x < -.01f ? -1 : 1)), 0, 0),
                    transform.forward, out Climb.m_RaycastHit,
                    StartClimbMaxDistance + CollisionDetector.MainBodyCollider.radius * 2, 512, QueryTriggerInteraction.Ignore))
                {
                    isClimbable = Climb.m_RaycastHit.transform.Equals(Climb.m_ClimbableTransform);
                }
                else
                {
                    isClimbable = false;
                    inputDirection.y = 0f;
                }
            }

            return false;
        }

        #endregion
        #region Static

        /// <summary>
        /// Static, so this list and the hook list below are shared by every controller instance
        /// rather than held per avatar.
        /// </summary>
        public static List<Int32> m_vecPreLoadEffect = new List<int>();
        
        public static List<C9HookElement> m_lstHookElement = new List<C9HookElement>();

        public class C9HookElement
        {
            public long m_ShootFromCharacterID;
            public long m_ShootTargetCharacterID;

            /// <summary>
            /// These vectors start at zero, while the other fields keep the C# default values,
            /// apart from the two the constructor sets.
            /// </summary>
            public Vector3 m_vecStartPosition=Vector3.zero;
            public Vector3 m_vecEndPosition=Vector3.zero;
            public Vector3 m_vecNowPosition=Vector3.zero;
            public Vector3 m_vecShotDir=Vector3.zero;
            public float m_fNowSpeed;
            public float m_fReturnDistTime;
            public float m_fLiveTime;

            public Int32 m_dwEffectID;
            public Int32 m_dwTrailID;

            public bool m_bHookReturn;
            public float m_fHookRange;

            public Int32 m_nBoneIndex;
            public Int32 m_nBoneIndexForMesh;

            public Int32 m_iPhase;
            public float m_fRotateAngle;
            public float m_fMeshRotateSpeed;
            public Vector3 m_vRotateAxis;

            public long m_uidAttacker;
            public long m_uidHookTarget;
            public bool m_bNotHookAttack;
            public bool m_bPierce;

            public JActionFrameEventAttackHook m_pFrameEventAttackHook;
            public Int32 m_uiActionCodeHookReturn;
            public Int32 m_iHookReturnFrameEventIndex;


            public C9HookElement()
            {
                m_bHookReturn = false;
                m_fRotateAngle = 0;
            }
        }
        #endregion
    }
}
