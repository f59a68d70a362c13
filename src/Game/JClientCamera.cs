/*
 * Drives a Unity camera that follows a player avatar, and UpdateCamera picks one per-frame update
 * path from m_CameraMode. The field-avatar path reads mouse input into the shared
 * m_MouseKeyboardData and builds an eye, target and up vector for the active sub-mode. It then
 * pulls the eye in front of walls with a sphere cast, blends between sub-modes after
 * SetClientCameraMode, adds the strongest queued shake and shifts the view toward the shoulder.
 * Last, it applies position, LookAt and field of view. The quarter-view modes instead orbit or
 * trail the focused avatar with SmoothDamp, and the RTS mode pans on right-drag. Make creates or
 * adopts a camera, binds it to the avatar and picks the top-level mode from the game flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zensator.Network;

namespace Zensator.Game
{
    public class JClientCamera : JEntity
    {
        /// <summary>
        /// Set in Awake, so it holds the most recently awakened client camera.
        /// </summary>
        public static JClientCamera Instance;

        /// <summary>
        /// Bounds for m_MouseKeyboardData.m_fDistance, enforced by OffsetCameraDistance; the
        /// maximum is also the starting distance.
        /// </summary>
        public const float CLIENT_CAMERA_DISTANCE_MIN = 2.2f;
        public const float CLIENT_CAMERA_DISTANCE_MAX = 5f;
        /// <summary>
        /// Upper clamp for the distance-driven field of view, and the base that SetClientCameraMode
        /// adds fDifferFOV to for the shot field of view.
        /// </summary>
        public const float CLIENT_CAMERA_FOV_MAX = 70f;

        /// <summary>
        /// Selects the update path in UpdateCamera; change it through SetCameraMode so the
        /// motion-blur and input side effects go with it.
        /// </summary>
        public eGameCameraMode			m_CameraMode;

        /// <summary>
        /// The sub-mode that updateFieldAvatarMode switches on; SetClientCameraMode changes it, and
        /// a finished FOV-only pulse resets it to Normal.
        /// </summary>
        private eGameCameraSubMode_FieldAvatar	m_CurrentCameraMode;
        private eGameCameraSubMode_FieldAvatar	m_PreCameraMode;
        /// <summary>
        /// Remaining seconds of the sub-mode blend; the blend runs only while this is above zero
        /// and counts down by deltaTime each frame.
        /// </summary>
        protected float						m_fCameraModeChangeTime;		//	카메라 모드가 바뀌고 다음 모드를 위한 카메라 위치가 잡힐때 걸리는 시간
        /// <summary>
        /// Starting value of the countdown, used as the denominator for blend progress.
        /// </summary>
        protected float						m_fCameraModeChangeTotalTime;
        protected float						m_fCameraShotModeHeight;		    //	Shot Mode일때 스크린 샷에서 몇 도만큼 기울일것인지.
        protected float						m_fShotModeCameraDistance;
        protected float						m_fCharacterCameraHeightRate;   //	캐릭터키의 몇 %지점을 카메라의 FOV 에 둘것인지.
        protected float						m_fCharacterCameraSidleRate;    //  FPS모드에서 디폴트로 카메라를 캐릭터의 어깨 쪽으로 비낀 정도.

        /// <summary>
        /// updateFieldAvatarMode and SetClientCameraMode return early while this is null.
        /// </summary>
        private JAvatar	                    m_pFocusCharacterScene;			//  캐릭터 카메라가 따라다녀야하는 캐릭터. 즉 유저 캐릭터.
        private JAvatar			            m_pFocusOtherCharacterScene;    //  %상대편 캐릭터 보기 모드인 경우에 사용. 다른 캐릭터에 포커싱을 할때 직접 지정해줘야한다.
        /// <summary>
        /// Taken from the same GameObject in Awake when not assigned in the inspector.
        /// </summary>
        public Camera                       UnityCamera;

        /**
        세개의 벡터는 LookAt에 사용되는 파라미터 들이다
        LookAt은 테이터는 두가지 형식이 있으며(Vec2, Vec3)
        이것들을 조작하기 위한 위치벡터 및 방향벡터이다.
    
            Source				    :	시선의 출발점.
            Target				    :	시선의 목적지.
            Up					    :	시선의 윗부분의 방향
        */

        Vector3 m_vecCurrentSourcePosition;
        Vector3 m_vecCurrentTargetPosition;
        Vector3 m_vecCurrentUp;

        /**
        Pre로 시작하는 뜻은 Mode가 바뀌기 전의 변수들을 이름해 놓은 것으로 
        Mode가 바뀌기 전까지는 Pre의 변수들은 Current의 변수들과 값이 같고
        Mode를 바꾸어 Current의 값이 시간에 따라 바뀔 때 그 과도의 값으로 Lerp를 
        이용하기 위해서 사용된다.
        */
        Vector3 m_vecPreModeChangeSourcePosition;
        /// <summary>
        /// SetClientCameraMode copies these from the current values, which by then already include
        /// the previous frame's shake and shoulder offset.
        /// </summary>
        Vector3 m_vecPreModeChangeTargetPosition;
        Vector3 m_vecPreModeChangeUp;

        /// <summary>
        /// Screen pixel point that ScreenPointToRay casts through; calculateScreenSpaceTargetPoint
        /// recomputes it on each field-avatar frame.
        /// </summary>
        Vector2 m_ptScreenSpaceTargetPoint;


        /// <summary>
        /// Field of view pushed to UnityCamera at the end of each field-avatar update.
        /// </summary>
        float 					m_fCurrentFOV;
        /// <summary>
        /// Smoothed eye-to-target distance: it eases outward but snaps inward, following the
        /// sphere-cast result.
        /// </summary>
        float 					m_fCurrentCameraDistance;
        float 					m_fPreModeChangeFOV;

        string				m_strBoneModeBoneName;			//	본 타겟 보기 모드일 경우 타겟으로 둘 본의 이름이 들어하게 된다.
        /// <summary>
        /// Shot-mode field of view: CLIENT_CAMERA_FOV_MAX plus the fDifferFOV given to
        /// SetClientCameraMode.
        /// </summary>
        float				m_fShotOrBoneModeFOV;
        /// <summary>
        /// Result of the last sphere cast; while it is set, OffsetCameraDistance changes only the
        /// desired distance, not m_fCurrentCameraDistance.
        /// </summary>
        bool				m_bCameraWallHit;					//  카메라가 벽에 걸렸느냐
        public LayerMask      	CollisionLayerMask;             // 카메라 충돌 처리를 할 레이어
        public bool UsingCollisionDetection;                    //  카메라 충돌처리를 할 것인지 에대한 플래그


        /**
            마우스를 움직여서 카메라의 방향을 바꾸는 Mode 때 사용 되는 변수들.
            캐릭터가 움직일 때 마우스도 움직이는 경우와
            마우스만 움직이는 경우 이 방향 벡터를 참조해서 
            카메라의 방향을 얻어오기 때문에 다른 카메라 모드에서는 사용되지 않는다.
        */
        Vector3		    m_vFixMouseMoveDir;
        /// <summary>
        /// Angles captured on entering MouseMove. x and z hold a yaw in radians and y the vertical
        /// component; UpdateFixMoveDir measures rotation relative to them.
        /// </summary>
        Vector3		    m_vOrigFixMouseMoveDir;
        /// <summary>
        /// Total yaw and pitch snapshot taken by SetOrigFixRot, subtracted in UpdateFixMoveDir so
        /// only the rotation made since then is applied.
        /// </summary>
        float			m_fOrigRotX;
        float			m_fOrigRotY;

        Vector3			m_vecCatchCameraDir;
        protected bool m_bFocusCatcher;					//	캐치캐릭터 또는 잡힌캐릭터를 포커스 하게될 경우 그 캐릭터의 방향을 포함해서 포커스 해야한다.

        /// <summary>
        /// Position the quarter-view modes move toward; it is kept across frames with
        /// _cameraVelocity so SmoothDamp stays continuous.
        /// </summary>
        Vector3 _smoothPositionTarget;

        /// <summary>
        /// One queued shake: its remaining time, its current attenuated scale and the world point
        /// it comes from.
        /// </summary>
        public class C9CameraShakeElement
        {
            public JActionFrameEventCameraShake m_pFrameEventCameraShake;	//  현재 카메라 쉐이크 정보
            public float m_fCurrentTime;
            public float m_fCurrentScale;
            public Vector3 m_vecShakeOriginPosition;				//	카메라 흔들림에 영향을 주는 객체(캐릭터 등..)

            /// <summary>
            /// fRadius lands in SqrRadius, and updateCameraShakes compares it with a squared
            /// distance; a value of 100 here reaches zero attenuation at 10 units.
            /// </summary>
            public C9CameraShakeElement(float fTime, float fScale, float fRadius, Vector3 vecShakeOriginPosition, bool bDistanceAttenuation, bool bTimeAttenuation)
            {
                m_fCurrentTime = fTime;
                m_fCurrentScale = fScale;
                m_vecShakeOriginPosition = vecShakeOriginPosition;

                m_pFrameEventCameraShake = new JActionFrameEventCameraShake();
                m_pFrameEventCameraShake.Time = fTime;
                m_pFrameEventCameraShake.Scale = fScale;
                m_pFrameEventCameraShake.SqrRadius = fRadius;
                m_pFrameEventCameraShake.DistanceAttenuation = bDistanceAttenuation;
                m_pFrameEventCameraShake.TimeAttenuation = bTimeAttenuation;
            }

            /// <summary>
            /// Starts the countdown from the event's own Time and Scale.
            /// </summary>
            public C9CameraShakeElement(JActionFrameEventCameraShake pFrameEventCameraShake, Vector3 vecShakeOriginPosition)
            {
                m_fCurrentTime = pFrameEventCameraShake.Time;
                m_fCurrentScale = pFrameEventCameraShake.Scale;
                m_vecShakeOriginPosition = vecShakeOriginPosition;
                m_pFrameEventCameraShake = pFrameEventCameraShake;
            }
        }


        #region CameraOption
        /// <summary>
        /// Parameters for the FOV-only pulse run by updateCameraModeChanged; OriginalFov is
        /// refreshed from the zoom distance on every Normal or Check-mode frame.
        /// </summary>
        public class NSubFovEffect
        {
            public bool OnlyFOV;
            public float FovDiffer;
            public float OriginalFov;
            public JAvatarAnimator TargetAnimator;

            public eEaseCurveType SubFovEffectUseEaseCurveType = eEaseCurveType.EaseInOutQuad;

            public NSubFovEffect()
            {
            }
        }

        /// <summary>
        /// Serializable so the values can be set in the Unity inspector; angles are in degrees and
        /// distances in world units.
        /// </summary>
        [Serializable]
        public class NQuarterViewSetting
        {
            /// <summary>
            /// When set, updateImpl_QuaterViewTracking orbits with mouse drag and zooms with
            /// scroll; otherwise it trails at a fixed offset along world -Z.
            /// </summary>
            public bool UsingQuarterViewRotation;

            public float Height = 7f;

            public float Distance = 7f;

            public float Pitch = 40f;

            /// <summary>
            /// SmoothDamp time in seconds, roughly how long the camera takes to reach its target.
            /// </summary>
            public float SmoothTime = 0.3f;

            public float Yaw = 180f;

            /// <summary>
            /// Pitch limits in degrees, applied only while dragging.
            /// </summary>
            public float MinPitch = -60f;

            public float MaxPitch = 85f;

            /// <summary>
            /// Bounds for Distance under scroll zoom.
            /// </summary>
            public float MinDistance = 3;

            public float MaxDistance = 20;

            public float ZoomSpeed = 1;

            public float RotationSpeed = 20;
        }

        public NQuarterViewSetting QuarterViewSetting = new NQuarterViewSetting();

        /// <summary>
        /// Pan speed scale for the RTS mode's right-drag.
        /// </summary>
        public float MoveSpeed = 1f;
        #endregion

        /// <summary>
        /// SmoothDamp velocity carried between frames; resetting it would make the trailing motion
        /// jump.
        /// </summary>
        Vector3 _cameraVelocity = Vector3.zero;

        public NSubFovEffect SubFovEffect = new NSubFovEffect();
        /// <summary>
        /// Active shakes; updateCameraShakes ages them on each field-avatar frame and drops expired
        /// ones.
        /// </summary>
        List<C9CameraShakeElement> _cameraShakeElements = new List<C9CameraShakeElement>();

        public eGameCameraSubMode_FieldAvatar GetCurrentClientCameraMode
        {
            get { return m_CurrentCameraMode; }
        }

        public float CharacterCameraSidleRate
        {
            get { return m_fCharacterCameraSidleRate; }
            set { m_fCharacterCameraSidleRate = value; }
        }


        public float CharacterCameraHeightRate
        {
            get { return m_fCharacterCameraHeightRate; }
            set { m_fCharacterCameraHeightRate = value; }
        }


        /// <summary>
        /// Setting the focus also drops back to the Normal sub-mode with no blend, unless the
        /// camera is already in Normal.
        /// </summary>
        public JAvatar FocusCharacterScene
        {
            get { return m_pFocusCharacterScene; }
            set
            {
                m_pFocusCharacterScene = value;
                OnFocusCharacterScene();
            }
        }

        public float GetShotModeHeight
        {
            get { return m_fCameraShotModeHeight; }
        }

        public Vector2 GetScreenSpaceTargetPoint
        {
            get { return m_ptScreenSpaceTargetPoint; }

        }

        public float FieldOfView
        {
            get { return m_fCurrentFOV; }
        }

        public bool IsClientCameraMode(eGameCameraSubMode_FieldAvatar cameraMode)
        {
            return m_CurrentCameraMode == cameraMode;
        }

        public bool IsLookingOtherCharacterCamera()
        {
            return (m_pFocusOtherCharacterScene!=null);
        }

        public void SetClientCameraNormalMode(float fChangeTime =-1.0f)
        {
            SetClientCameraMode(eGameCameraSubMode_FieldAvatar.C9CCM_Normal, fChangeTime, 60.0f);
        }

        /// <summary>
        /// True only in Shot or RangeShot while m_fCameraModeChangeTime is negative. That holds
        /// when the mode was set with a negative change time, or when the blend countdown has
        /// stepped below zero.
        /// </summary>
        public bool GetShotAim()
        {
            if ((m_CurrentCameraMode == eGameCameraSubMode_FieldAvatar.C9CCM_Shot
                || m_CurrentCameraMode == eGameCameraSubMode_FieldAvatar.C9CCM_RangeShot)
                && m_fCameraModeChangeTime < 0.0f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool LookingOtherCharacterCamera()
        {
            return (m_pFocusOtherCharacterScene != null);
        }

        /// <summary>
        /// Shot points are world positions, used directly as eye and target in Shot and RangeShot.
        /// </summary>
        public Vector3 ShotTarget
        {
            get { return m_MouseKeyboardData.m_vecShotTarget; }
            set { m_MouseKeyboardData.m_vecShotTarget = value; }
        }

        public Vector3 ShotSource
        {
            get { return m_MouseKeyboardData.m_vecShotSource; }
            set { m_MouseKeyboardData.m_vecShotSource = value; }
        }

        public float SetShotYAxis
        {
            set
            {
                m_MouseKeyboardData.m_fShotRotationYAxis = value;
            }
        }

        /// <summary>
        /// Moving both points by the same offset keeps the aim direction and only translates the
        /// view.
        /// </summary>
        public void UpdateShotModeMovement(Vector3 vecMovement)
        {
            m_MouseKeyboardData.m_vecShotSource = m_MouseKeyboardData.m_vecShotSource + vecMovement;
            m_MouseKeyboardData.m_vecShotTarget = m_MouseKeyboardData.m_vecShotTarget + vecMovement;
        }

        /// <summary>
        /// The Y value is the vertical part of an eye direction whose horizontal part has length 1,
        /// so 0.95 lifts the eye about 43.5 degrees above the target and -0.5 drops it about 26.6
        /// degrees below. The current value is re-clamped only on the next mouse update.
        /// </summary>
        public void SetNormalYAxisLimit()
        {
            m_MouseKeyboardData.m_fRotationYAxisMax = 0.95f;
            m_MouseKeyboardData.m_fRotationYAxisMin = -0.5f;
        }

        /// <summary>
        /// Wider range for flying: the eye can reach about 56.3 degrees above and 68.2 degrees
        /// below the target.
        /// </summary>
        public void SetFlyYAxisLimit()
        {
            m_MouseKeyboardData.m_fRotationYAxisMax =  1.5f;
            m_MouseKeyboardData.m_fRotationYAxisMin = -2.5f;
        }


        /// <summary>
        /// Without a camera, builds a new GameObject whose Camera renders every layer except Gui3D
        /// and carries an AudioListener and a JClientCamera. A supplied camera must already have a
        /// JClientCamera on it, since GetComponent is what finds it.
        /// </summary>
        public static JClientCamera Make(JAvatar targetAvatar, bool enableCamera = true, Camera camera = null)
        {
            JClientCamera clientCamera = null;

            if (null == camera)
            {
                GameObject newCameraObject = new GameObject("ClientCamera-" + targetAvatar.Name);
                camera = newCameraObject.AddComponent<Camera>();
                camera.enabled = enableCamera;
                camera.tag = "MainCamera";
                camera.cullingMask = ~((1 << LayerMask.NameToLayer("Gui3D")));
                newCameraObject.AddComponent<AudioListener>();
                newCameraObject.AddComponent<JClientCamera>();
            }

            //Camera에 FocusCharacterScene을 세팅해준다.
            camera.transform.parent = (targetAvatar.OwnerUser)?.transform;
            // The JClientCamera's Awake already ran during AddComponent and cleared the focus, so
            // the focus has to be assigned after it.
            clientCamera = camera.GetComponent<JClientCamera>();
            clientCamera.FocusCharacterScene = targetAvatar;
            targetAvatar.ClientCamera = clientCamera;

            // The game flags are checked in order; when none matches, no mode is set here.
            if (true == JGameBase.IsJOne)
            {
                // All layers except layer 31: in the default unchecked context, int.MinValue - 1
                // wraps to int.MaxValue, and masking with ~int.MinValue keeps the same bits. This
                // replaces whatever mask the camera had, including the Gui3D exclusion above.
                int intMinValue = int.MinValue;

                camera.cullingMask = (intMinValue - 1);
                camera.cullingMask = camera.cullingMask & ~intMinValue;

                clientCamera.SetCameraMode(eGameCameraMode.FieldAvatar);
            }
            else if (true == JGameBase.IsDinoAdventure || true == JGameBase.IsDinoEcosystem || true == JGameBase.IsDreamFantasia)
                clientCamera.SetCameraMode(eGameCameraMode.QuarterViewTracking);
            else if (true == JGameBase.IsDivergent)
                clientCamera.SetCameraMode(eGameCameraMode.QuarterViewTracking);

            return clientCamera;
        }

        /// <summary>
        /// Resets every camera field to its default. This runs before Make assigns the focus, so
        /// m_pFocusCharacterScene starts null.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            // clientCamera 예외처리
            Instance = this;

            if (null == UnityCamera)
            {
                UnityCamera = GetComponent<Camera>();
            }

            m_CurrentCameraMode = eGameCameraSubMode_FieldAvatar.C9CCM_Normal;
            m_PreCameraMode = eGameCameraSubMode_FieldAvatar.C9CCM_Normal;
            m_fCameraModeChangeTime = -1.0f;
            m_fCameraModeChangeTotalTime = 0.0f;
            m_fCameraShotModeHeight = 0.0f;
            m_fShotModeCameraDistance = 3.0f;

            m_pFocusCharacterScene = null;
            m_fCharacterCameraHeightRate = 0.8f;
            m_fCharacterCameraSidleRate = 0.5f;
            m_pFocusOtherCharacterScene = null;
            m_strBoneModeBoneName = "";
            m_fShotOrBoneModeFOV = 60.0f;

            m_vecCurrentSourcePosition = Vector3.zero;
            m_vecCurrentTargetPosition = Vector3.zero;
            m_vecCurrentUp = Vector3.up;
            m_fCurrentFOV = 60.0f;
            m_fCurrentCameraDistance = CLIENT_CAMERA_DISTANCE_MAX;
            m_bCameraWallHit = false;

            m_vecPreModeChangeSourcePosition = Vector3.zero;
            m_vecPreModeChangeTargetPosition = Vector3.zero;
            m_vecPreModeChangeUp = Vector3.up;
            m_fPreModeChangeFOV = 60.0f;

            // Starts aiming at the exact screen centre; the first field-avatar update moves the
            // point 50 pixels up.
            m_ptScreenSpaceTargetPoint.x = Screen.width / 2.0f;
            m_ptScreenSpaceTargetPoint.y = Screen.height / 2.0f;
        }


        /// <summary>
        ///  Main Camera Update
        /// </summary>
        /// <param name="deltaTime"></param>
        public void UpdateCamera(float deltaTime)
        {
            // Any mode not listed here, FieldAvatar included, takes the default branch.
            switch (m_CameraMode)
            {
                case eGameCameraMode.C9CM_CAMERA_TRACE:
                    UpdateTrackingCamera();
                    break;
                case eGameCameraMode.C9CM_CAMERA_GUILDHOUSE_EDIT:
                    UpdateGuildHousingCamera();
                    break;
                case eGameCameraMode.C9CM_CAMERA_ROTATE:
                    UpdateRotatingCamera(deltaTime);
                    break;

                case eGameCameraMode.QuarterViewTracking:
                    updateImpl_QuaterViewTracking(deltaTime);
                    break;

                case eGameCameraMode.QuarterViewRTS:
                    updateImpl_QuaterViewRTS(deltaTime);
                    break;

                default:
                    {
                        // The default path runs in a fixed order. The controller updates the
                        // character camera first, and a catch focus can end the frame. Then mouse
                        // input updates the shared rotation and distance before
                        // updateFieldAvatarMode reads them.
                        JAvatarActionScriptPCController playerControl = FocusCharacterScene.ActionScriptPCController;

                        if (null == playerControl)
                        {
                            updateMode_FreeMove();
                            return;
                        }

                        JUnityInput playerInput = playerControl.PlayerInput;

                        // Without input or control authority, the camera keeps last frame's
                        // transform.
                        if (null == playerInput || playerControl.HasControlAuthority == false)
                            return;
                        playerControl.UpdateCharacterCamera();

                        if (UpdateCatchCamera(playerControl))
                            return;

                        updatePlayerInput(playerControl, playerInput, deltaTime);
                        updateFieldAvatarMode(deltaTime);
                    }
                    break;
            }
        }

        public void OnFocusCharacterScene()
        {
            if (!IsClientCameraMode(eGameCameraSubMode_FieldAvatar.C9CCM_Normal))
            {
                SetClientCameraNormalMode();
            }
        }

        /// <summary>
        /// FieldAvatar turns on motion-blur focus and resumes player and mouse input. Trace and
        /// quarter-view modes turn the focus off. Guild-house edit and rotate change nothing beyond
        /// the mode.
        /// </summary>
        public void SetCameraMode(eGameCameraMode cameraMode)
        {
            m_CameraMode = cameraMode;

            switch (m_CameraMode)
            {
                case eGameCameraMode.FieldAvatar:
                    JGameClientRoot.Instance.MotionBlurFocusAvatar = true;
                    JGameInstance.ClientInstance.PlayerInputStop = false;
                    JAvatarActionScriptPCController.Instance.SetMouseProcessInput(true);
                    break;
                case eGameCameraMode.C9CM_CAMERA_TRACE:
                    JGameClientRoot.Instance.MotionBlurFocusAvatar = false;
                    break;

                case eGameCameraMode.QuarterViewTracking:
                    JGameClientRoot.Instance.MotionBlurFocusAvatar = false;
                    break;

                case eGameCameraMode.C9CM_CAMERA_GUILDHOUSE_EDIT:
                case eGameCameraMode.C9CM_CAMERA_ROTATE:
                    break;
            }
        }

        private void updatePlayerInput(JAvatarActionScriptPCController playerControl, JPlayerInput playerInput, float deltaTime)
        {
            // Vertical look and scroll zoom apply only while the controller processes mouse input.
            if (playerControl.IsMouseProcessInput)
            {
                float fTempRotationYAxis = m_MouseKeyboardData.m_fRotationYAxis;
                // Example: m_fRotationYAxis 0.9 and a mouse Y of 5 give 0.9 + 0.1 = 1.0, which is
                // clamped to the 0.95 maximum.
                float fYMovement = playerInput.MouseMovement.y * 0.020f;

                // Y Rotation은 배속이 적용되지 않기 때문에 임의로 곱해준다
                fTempRotationYAxis += fYMovement * (JUserSetting.m_InverseMouse != 0 ? -1.0f : 1.0f);

                if (fTempRotationYAxis > m_MouseKeyboardData.m_fRotationYAxisMax)
                    fTempRotationYAxis = m_MouseKeyboardData.m_fRotationYAxisMax;
                else if (fTempRotationYAxis < m_MouseKeyboardData.m_fRotationYAxisMin)
                    fTempRotationYAxis = m_MouseKeyboardData.m_fRotationYAxisMin;

                m_MouseKeyboardData.m_fRotationYAxis = fTempRotationYAxis;

                // The negative factor makes forward scroll zoom in: a scroll of 1 on a 0.016 s
                // frame subtracts 0.064 from the distance.
                OffsetCameraDistance(playerInput.GetMouseScrollDelta().y * Time.deltaTime * -4);

            }


            //	캐릭터의 입장에서 카메라의 이동량을 구한다. X축만.
            if (playerInput.GetKey(KeyCode.Mouse2) && playerControl.IsMouseProcessInput)
            {
                // Holding the middle button drags the added yaw directly and parks
                // m_fRotateDeltaTime at -1, the idle state, so no return blend runs during the
                // drag.
                float fXMovement = playerInput.MouseMovement.x;
                m_MouseKeyboardData.m_fAddRotationXAxis -= fXMovement;
                m_MouseKeyboardData.m_fRotateDeltaTime = -1.0f;
            }
            else if (!playerControl.GetNoneRotation() && Mathf.Abs(m_MouseKeyboardData.m_fAddRotationXAxis) > 0.001f && m_MouseKeyboardData.m_fRotateDeltaTime < 0.0f)
            {
                // After release, an added yaw above 0.001 starts the return blend by moving
                // m_fRotateDeltaTime off -1, unless the controller reports no rotation. 57.29578
                // converts radians to degrees.
                m_MouseKeyboardData.m_qtFirstRotate = Quaternion.Euler(0.0f, m_MouseKeyboardData.m_fAddRotationXAxis * 57.29578f, 0.0f);
                m_MouseKeyboardData.m_fRotateDeltaTime = 0.001f;
            }
            else if (m_MouseKeyboardData.m_fRotateDeltaTime >= 0.0f)
            {
                // While the timer runs, each frame slerps from the current offset toward no offset
                // by the timer value and writes back what is left, so the offset decays. For
                // example, 0.4 rad at t 0.5 leaves about 0.2 rad. Past one second the timer
                // returns to -1, which ends the blend with whatever offset remains.
                m_MouseKeyboardData.m_qtFirstRotate = Quaternion.Euler(0.0f, m_MouseKeyboardData.m_fAddRotationXAxis * 57.29578f, 0.0f);
                Quaternion qtTemp = Quaternion.Slerp(m_MouseKeyboardData.m_qtFirstRotate, Quaternion.identity, m_MouseKeyboardData.m_fRotateDeltaTime);
                m_MouseKeyboardData.m_fRotateDeltaTime += deltaTime * 1.0f;        // 현재로써는 1초 이상 가는 회전값은 인위적으로 원점으로 돌려준다.

                if (m_MouseKeyboardData.m_fRotateDeltaTime > 1.0f)
                {
                    m_MouseKeyboardData.m_fRotateDeltaTime = -1.0f;
                }
                else
                {
                    Vector3 vecTempAxis;
                    float fTempAngle;
                    qtTemp.ToAngleAxis(out fTempAngle, out vecTempAxis);
                    // The angle, signed by the axis y, turns the slerped rotation back into a
                    // yaw angle in radians.
                    m_MouseKeyboardData.m_fAddRotationXAxis = Mathf.DeltaAngle(0.0f, fTempAngle * vecTempAxis.y) * Mathf.Deg2Rad;
                }
            }
        }

        /// <summary>
        /// Zero returns early; otherwise the new desired distance is clamped to 2.2..5, so 4.9 +
        /// 0.3 gives 5.
        /// </summary>
        public void OffsetCameraDistance(float fOffsetValue)
        {
            if (fOffsetValue == 0.0f)
            {
                return;
            }
            m_MouseKeyboardData.m_fDistance += fOffsetValue;
            m_MouseKeyboardData.m_fDistance = Mathf.Clamp(m_MouseKeyboardData.m_fDistance, CLIENT_CAMERA_DISTANCE_MIN, CLIENT_CAMERA_DISTANCE_MAX);

            // While a wall blocks the view, the smoothed distance stays under the control of the
            // sphere cast in updateFieldAvatarMode.
            if (!m_bCameraWallHit)
            {
                m_fCurrentCameraDistance = m_MouseKeyboardData.m_fDistance;
            }
        }


        /// <summary>
        /// Rebuilds m_vFixMouseMoveDir from the stored origin angles plus the rotation made since
        /// SetOrigFixRot; the -π/2 shift turns a yaw into an X/Z direction through cos and sin.
        /// </summary>
        public void UpdateFixMoveDir(bool bSetOrigValue)
        {
            float fCharacterForwardYAxis = m_pFocusCharacterScene.RotationY;

            float fTempMoveDirX = Mathf.Cos(m_vOrigFixMouseMoveDir.x - m_fOrigRotX + m_MouseKeyboardData.m_fRotationXAxis + m_MouseKeyboardData.m_fAddRotationXAxis - Mathf.PI*0.5f);
            float fTempMoveDirY = (m_vOrigFixMouseMoveDir.y - m_fOrigRotY + m_MouseKeyboardData.m_fRotationYAxis);
            float fTempMoveDirZ = Mathf.Sin(m_vOrigFixMouseMoveDir.z - m_fOrigRotX + m_MouseKeyboardData.m_fRotationXAxis + m_MouseKeyboardData.m_fAddRotationXAxis - Mathf.PI*0.5f);

            Vector3 vecTempMoveDir = new Vector3(fTempMoveDirX, fTempMoveDirY, fTempMoveDirZ);

            vecTempMoveDir.Normalize();

            if (bSetOrigValue)		//	마우스 조시는 상태를 계산하기 위해서는 (마우스로 시점을 움직인 값 + 캐릭터의 방향)으로 오리지날 값을 잡아줘야 한다.
            {
                // 캐릭터끼리의 각도차를 구한다.
                m_vOrigFixMouseMoveDir.x = (m_vOrigFixMouseMoveDir.x - m_fOrigRotX) + m_MouseKeyboardData.m_fRotationXAxis + m_MouseKeyboardData.m_fAddRotationXAxis;
                m_vOrigFixMouseMoveDir.y = (m_vOrigFixMouseMoveDir.y - m_fOrigRotY) + m_MouseKeyboardData.m_fRotationYAxis;
                m_vOrigFixMouseMoveDir.z = (m_vOrigFixMouseMoveDir.z - m_fOrigRotX) + m_MouseKeyboardData.m_fRotationXAxis + m_MouseKeyboardData.m_fAddRotationXAxis;
            }

            // The direction is computed from the origin before it is rebased, so rebasing affects
            // only later calls; m_fOrigRotX and m_fOrigRotY change only in SetOrigFixRot.
            m_vFixMouseMoveDir = vecTempMoveDir;
        }

        /// <summary>
        /// Snapshot of total yaw (base plus added) and of pitch, which UpdateFixMoveDir subtracts.
        /// </summary>
        public void SetOrigFixRot()
        {
            m_fOrigRotX = m_MouseKeyboardData.m_fRotationXAxis + m_MouseKeyboardData.m_fAddRotationXAxis;
            m_fOrigRotY = m_MouseKeyboardData.m_fRotationYAxis;
        }

        public void MoveCamera(Vector3 vecPosition, Vector3 vecDirection)
        {
        }

        public void MoveCameraSectorOrthgonal(int iSectorX, int iSectorY)
        {
        }

        public void SetCameraOrthgonal(bool bIsOrthgonal, int iSectorX, int iSectorY)
        {
        }


        /// <summary>
        ///  Character Forwar Direction 
        /// </summary>
        /// <param name="dirType"></param>
        /// <returns></returns>
        internal Vector3 FindDirection(eActionScriptMoveDirection dirType)
        {
            // 아바타가 바라보고 있는 각도에 대한 방향 계산
            return Rotation * JGameUtil.ToDirection(dirType);
        }

        /// <summary>
        /// Turns a move-direction type into a world direction relative to this camera's rotation,
        /// then converts it to an angle with GetAngleFromLocalForward.
        /// </summary>
        internal float FindDirectionAngle(eActionScriptMoveDirection dirType)
        {
            Vector3 dir = FindDirection(dirType);

            return GetAngleFromLocalForward(dir);
        }

        /// <summary>
        /// Shakes stack: each call queues a new element, and updateCameraShakes applies only the
        /// strongest one per frame.
        /// </summary>
        public void AddCameraShake(float fShakeTime, float fShakeScale, float fRadius, Vector3 vecShakeOriginPosition, bool bDistanceAttenuation, bool bTimeAttenuation)
        {
            _cameraShakeElements.Add(new C9CameraShakeElement(fShakeTime, fShakeScale, fRadius, vecShakeOriginPosition, bDistanceAttenuation, bTimeAttenuation));
        }

        public void AddCameraShake(JActionFrameEventCameraShake pFrameEventCameraShake, Vector3 vecShakeOriginPosition)
        {
            _cameraShakeElements.Add(new C9CameraShakeElement(pFrameEventCameraShake, vecShakeOriginPosition));
        }

        /// <summary>
        /// Ages every shake by fDeltaTime and removes the expired ones. The rest are attenuated by
        /// squared distance and remaining time. Eye and target are then offset by one random unit
        /// vector scaled by the strongest current scale.
        /// </summary>
        private void updateCameraShakes(float fDeltaTime, Vector3 vecCharacterPosition)
        {
            C9CameraShakeElement pFrontShakeElement = null;

            int iCurIndex = 0;
            while (iCurIndex < _cameraShakeElements.Count)
            {
                // The front element starts as the first one visited; if that one expires, the next
                // element visited takes its place.
                C9CameraShakeElement pCurElement = _cameraShakeElements[iCurIndex];
                if (pFrontShakeElement == null)
                {
                    pFrontShakeElement = pCurElement;
                }

                pCurElement.m_fCurrentTime -= fDeltaTime;
                float fCurrentTime = pCurElement.m_fCurrentTime;
                if (fCurrentTime < 0.0f)
                {
                    if (pFrontShakeElement == pCurElement)
                        pFrontShakeElement = null;

                    // Removal leaves iCurIndex unchanged because the next element shifts into this
                    // slot.
                    _cameraShakeElements.RemoveAt(iCurIndex);
                }
                else
                {
                    float fAttenuation = 1.0f;
                    float fDistance = Vector3.SqrMagnitude(pCurElement.m_vecShakeOriginPosition - vecCharacterPosition);
                    float fRadius = pCurElement.m_pFrameEventCameraShake.SqrRadius;
                    if (pCurElement.m_pFrameEventCameraShake.DistanceAttenuation)
                    {
                        // Example: SqrRadius 100 and a source 5 units away give 1 - 25/100 = 0.75.
                        // With time attenuation and half the time left, that becomes 0.375, and a
                        // Scale of 0.2 then gives 0.075.
                        fAttenuation = 1.0f - (fDistance / fRadius);
                    }
                    float fTime = pCurElement.m_pFrameEventCameraShake.Time;
                    if (pCurElement.m_pFrameEventCameraShake.TimeAttenuation)
                    {
                        fAttenuation *= (fCurrentTime / fTime);
                    }
                    // Outside the radius, or with a negative factor, the shake adds nothing but
                    // stays queued until its time runs out.
                    if ((fRadius < fDistance) || (fAttenuation < 0.0f))
                    {
                        fAttenuation = 0.0f;
                    }

                    pCurElement.m_fCurrentScale = pCurElement.m_pFrameEventCameraShake.Scale * fAttenuation;

                    if (pFrontShakeElement.m_fCurrentScale < pCurElement.m_fCurrentScale)
                    {
                        pFrontShakeElement = pCurElement;
                    }
                    ++iCurIndex;
                }
            }

            // A zero or negative delta applies no offset. Eye and target move together, so the
            // shake translates the view without turning it.
            if ((pFrontShakeElement != null) && (0.0f < fDeltaTime))
            {
                float fX = UnityEngine.Random.Range(-1.0f, 1.0f);
                float fY = UnityEngine.Random.Range(-1.0f, 1.0f);
                float fZ = UnityEngine.Random.Range(-1.0f, 1.0f);

                Vector3 vecWorkSpace = new Vector3(fX, fY, fZ);
                vecWorkSpace.Normalize();


                vecWorkSpace *= pFrontShakeElement.m_fCurrentScale;

                m_vecCurrentSourcePosition += vecWorkSpace;
                m_vecCurrentTargetPosition += vecWorkSpace;
            }
        }

        #region < 쓰지 않는 코드 >
        public int KinematicObjectIndex
        {
            get { return m_KinematicObjectIndex; }
            set { m_KinematicObjectIndex = value; }
        }
        int m_KinematicObjectIndex = -1;

        public void Rotate(float LookVectorX, float LookVectorY)
        {
        }

        public void Move(float LookVectorX, float LookVectorY)
        {
        }

        /// <summary>
        /// Casts through the screen target point, which sits 50 pixels above centre after the first
        /// field-avatar update.
        /// </summary>
        public Ray ScreenPointToRay()
        {
            return UnityCamera.ScreenPointToRay(GetScreenSpaceTargetPoint);
        }
        #endregion

        public void updateMode_FreeMove()
        {
        }

        /// <summary>
        ///  Character Player Camera Control
        /// </summary>
        /// 
        protected void updateFieldAvatarMode(float deltaTime)
        {
            // Without a focus avatar, the camera keeps its last transform.
            if (null == m_pFocusCharacterScene)
            {
                return;
            }

            ///< 머리 위치를 구한다. 캐릭터의 중심이 머리는 아니니까.
            Vector3 vecFocusCharacterCenter = m_pFocusCharacterScene.Position;
            // The target height is a fraction of the avatar's size, 0.8 by default, so an avatar 2
            // units tall is looked at 1.6 units above its position.
            float fFocusCharacterHeight = m_pFocusCharacterScene.GetCharacterSize().y * m_fCharacterCameraHeightRate;

            switch (m_CurrentCameraMode)
            {
                case eGameCameraSubMode_FieldAvatar.C9CCM_Normal:
                case eGameCameraSubMode_FieldAvatar.C9CCM_CheckOneAttack:
                case eGameCameraSubMode_FieldAvatar.C9CCM_CheckFrameAttack:
                    {
                        // << 기본적인 Fest Person Mode>>>
                        // 카메라의 시선점은 항상 캐릭터를 향하게 만든다.
                        // 캐릭터가 회전하면 캐릭터의 설정 각도 + 마우스가 제공하는 각도가 합쳐져서 카메라가 위치하게 된다.
                        // 기본적인 동작외에 고려되는 변수는
                        // 1. 벽과의 충돌
                        // 2. 캐릭터와의 상대적인 상하 위치 비율

                        /*
                                Target	*	<--- LookAt My Main Character
                        H		|				< My Character Height x 0.8
                                *	<-- Camera Position

                        1. Height
                        2. Distance
                        3. camera angle 1
                        4. camera angle 2
                        */

                        float fTargetAngle = m_pFocusCharacterScene.AvatarLocomotion.TargetLocalRotationY * Mathf.Deg2Rad;
                        // Yaw is the avatar's target rotation minus both mouse yaws. The
                        // horizontal part is (-sin, -cos) of it and the vertical part is the raw Y
                        // rotation, so at yaw 0 the eye sits behind the avatar on -Z.
                        float fSourcePosZ = Mathf.Sin(fTargetAngle - m_MouseKeyboardData.m_fRotationXAxis - m_MouseKeyboardData.m_fAddRotationXAxis);
                        float fSourcePosY = m_MouseKeyboardData.m_fRotationYAxis;
                        float fSourcePosX = Mathf.Cos(fTargetAngle - m_MouseKeyboardData.m_fRotationXAxis - m_MouseKeyboardData.m_fAddRotationXAxis);

                        Vector3 vecSourcePosition = new Vector3(-fSourcePosZ, fSourcePosY, -fSourcePosX);
                        vecSourcePosition.Normalize();
                        m_vecCurrentSourcePosition = vecFocusCharacterCenter + new Vector3(0.0f, fFocusCharacterHeight, 0.0f) + vecSourcePosition * m_MouseKeyboardData.m_fDistance;
                        m_vecCurrentTargetPosition = vecFocusCharacterCenter + new Vector3(0.0f, fFocusCharacterHeight, 0.0f);
                        m_vecCurrentUp = new Vector3(0.0f, 1.0f, 0.0f);

                        if (m_CurrentCameraMode == eGameCameraSubMode_FieldAvatar.C9CCM_Normal)
                        {
                            // Field of view follows zoom as (distance - 1.5) * 30, clamped to
                            // 20..70. Distance 3 gives 45, 2.2 gives 21, and 5 would give 105,
                            // which is clamped to 70.
                            float fCameraModeSettingFOV = (m_MouseKeyboardData.m_fDistance - 1.5f) * 30.0f;
                            m_fCurrentFOV = Mathf.Clamp(fCameraModeSettingFOV, 20.0f, CLIENT_CAMERA_FOV_MAX);
                        }

                        {
                            // This block runs in all three modes: it refreshes the FOV-only
                            // pulse's base value and sets the current field of view from zoom.
                            SubFovEffect.OriginalFov = (m_MouseKeyboardData.m_fDistance - 1.5f) * 30.0f;
                            SubFovEffect.OriginalFov = m_fCurrentFOV = Mathf.Clamp(SubFovEffect.OriginalFov, 20.0f, CLIENT_CAMERA_FOV_MAX);
                        }

                        //////////////////////////////////////////////////////////////////////////
                        // Player Control Collision Detection
                        float fRayDistance = m_MouseKeyboardData.m_fDistance;
                        RaycastHit pHit;
                        // A sphere of radius 0.4 is swept from the target toward the eye; on a
                        // hit, the eye is pulled to the contact point.
                        m_bCameraWallHit = Physics.SphereCast(m_vecCurrentTargetPosition, 0.4f, vecSourcePosition, out pHit, fRayDistance, CollisionLayerMask);

                        if (m_bCameraWallHit)
                        {
                            m_vecCurrentSourcePosition = pHit.point;
                        }
                        //////////////////////////////////////////////////////////////////////////
                        // end.

                        float fValidDistance = Mathf.Max(m_pFocusCharacterScene.GetCharacterSize().x, Vector3.Distance(m_vecCurrentSourcePosition, m_vecCurrentTargetPosition));
                        // The avatar's X size is a floor on the distance. Farther distances ease
                        // out by 5 * deltaTime of the gap per frame: from 2 toward 5 at 0.02 s
                        // gives 2 + 3 * 0.1 = 2.3. Nearer distances, and any frame of 0.1 s or
                        // more, snap at once.
                        if (fValidDistance > m_fCurrentCameraDistance && deltaTime < 0.1f)
                        {
                            m_fCurrentCameraDistance += (fValidDistance - m_fCurrentCameraDistance) * deltaTime * 5;
                        }
                        else
                        {
                            m_fCurrentCameraDistance = fValidDistance;
                        }

                        // The eye is rebuilt along the sweep direction at the smoothed distance,
                        // replacing the raw hit point.
                        m_vecCurrentSourcePosition = m_vecCurrentTargetPosition + vecSourcePosition * m_fCurrentCameraDistance;
                    }
                    break;
                case eGameCameraSubMode_FieldAvatar.C9CCM_Shot:
                case eGameCameraSubMode_FieldAvatar.C9CCM_RangeShot:
                    {
                        // Shot modes use the stored shot points as they are; these come from
                        // SetClientCameraMode, the ShotSource and ShotTarget setters, or
                        // UpdateShotModeMovement.
                        m_vecCurrentSourcePosition = m_MouseKeyboardData.m_vecShotSource;
                        m_vecCurrentTargetPosition = m_MouseKeyboardData.m_vecShotTarget;
                        m_vecCurrentUp = new Vector3(0.0f, 1.0f, 0.0f);
                        m_fCurrentFOV = m_fShotOrBoneModeFOV;
                    }
                    break;
                case eGameCameraSubMode_FieldAvatar.C9CCM_MouseMove:	///< 캐릭터 방향과는 상관없이 마우스의 입력만으로 카메라의 시선이 움직인다. (但 캐릭터를 향한 상태)
                    {
                        // Same as Normal, except the direction comes from m_vFixMouseMoveDir, so
                        // the avatar's turning does not swing the camera.
                        m_vecCurrentSourcePosition = vecFocusCharacterCenter + new Vector3(0.0f, fFocusCharacterHeight, 0.0f) + m_vFixMouseMoveDir * m_MouseKeyboardData.m_fDistance;
                        m_vecCurrentTargetPosition = vecFocusCharacterCenter + new Vector3(0.0f, fFocusCharacterHeight, 0.0f);
                        m_vecCurrentUp = new Vector3(0.0f, 1.0f, 0.0f);
                        // The field of view follows the zoom distance, as in Normal mode.
                        m_fCurrentFOV = Mathf.Clamp((m_MouseKeyboardData.m_fDistance - 1.5f) * 30.0f, 20.0f, CLIENT_CAMERA_FOV_MAX);
                        float fRayDistance = m_MouseKeyboardData.m_fDistance;


                        //////////////////////////////////////////////////////////////////////////
                        // Player Control Collision Detection
                        RaycastHit pHit;
                        m_bCameraWallHit = Physics.SphereCast(m_vecCurrentTargetPosition, 0.4f, m_vFixMouseMoveDir, out pHit, fRayDistance, CollisionLayerMask);

                        if (m_bCameraWallHit)
                        {
                            m_vecCurrentSourcePosition = pHit.point;
                        }
                        //////////////////////////////////////////////////////////////////////////
                        // end.



                        float fValidDistance = Mathf.Max(m_pFocusCharacterScene.GetCharacterSize().x, Vector3.Distance(m_vecCurrentSourcePosition, m_vecCurrentTargetPosition));
                        if (fValidDistance > m_fCurrentCameraDistance && deltaTime < 0.1f)
                        {
                            m_fCurrentCameraDistance += (fValidDistance - m_fCurrentCameraDistance) * deltaTime * 5;
                        }
                        else
                        {
                            m_fCurrentCameraDistance = fValidDistance;
                        }

                        m_vecCurrentSourcePosition = m_vecCurrentTargetPosition + m_vFixMouseMoveDir * m_fCurrentCameraDistance;
                    }
                    break;
            }



            //////////////////////////////////////////////////////////////////////////
            //	카메라 모드가 바뀔때 위치를 정비하여 이후 자연스러운 Mode변경이 Lerp에 의해서 되도록 한다.
            if (m_fCameraModeChangeTime > 0)
            {
                // The blend runs after the new view is computed, so it mixes this frame's view
                // with the snapshot.
                updateCameraModeChanged(deltaTime);
            }

            // Shake is added before the shoulder offset, and both end up in the current vectors
            // that a later SetClientCameraMode snapshots.
            updateCameraShakes(deltaTime, vecFocusCharacterCenter);

            //	카메라를 캐릭터의 어깨 쪽으로 비낀다.
            Vector3 vecSidle = Vector3.Cross(Vector3.up, m_vecCurrentTargetPosition - m_vecCurrentSourcePosition);
            // The cross product of up with the view direction points to the camera's right in
            // Unity's left-handed space. Moving eye and target together, by 0.5 by default, shifts
            // the view sideways without turning it.
            vecSidle.Normalize();
            m_vecCurrentSourcePosition += vecSidle * m_fCharacterCameraSidleRate;
            m_vecCurrentTargetPosition += vecSidle * m_fCharacterCameraSidleRate;

            //	조작된 m_vecCurrentSourcePosition, m_vecCurrentTargetPosition m_vecCurrentUp를 이용해서 실제로 카메라라는 컴포넌트에 LookAt을 걸어준다.
            Position = m_vecCurrentSourcePosition;
            transform.LookAt(m_vecCurrentTargetPosition, m_vecCurrentUp);

            UnityCamera.fieldOfView = m_fCurrentFOV;

            calculateScreenSpaceTargetPoint();
        }

        /// <summary>
        /// Ignored without a focus avatar. Otherwise it snapshots the current view and field of
        /// view as the blend start, prepares the data the new sub-mode needs, then commits the
        /// mode, timer and parameters. A change time of zero or less means no blend;
        /// SetClientCameraNormalMode passes -1.
        /// </summary>
        public void SetClientCameraMode(eGameCameraSubMode_FieldAvatar cameraMode, float fChangeTime = 0.0f, float fDifferFOV = 0.0f, float fShotModeHeight = 0.0f, string pszBoneName = "", JAvatar pOtherCharacterScene = null, eEaseCurveType EaseCurveType = eEaseCurveType.EaseInQuad)
        {
            if (null == m_pFocusCharacterScene)
            {
                return;
            }

            m_PreCameraMode = m_CurrentCameraMode;

            //	원래의 위치 세팅.
            m_vecPreModeChangeSourcePosition = m_vecCurrentSourcePosition;
            m_vecPreModeChangeTargetPosition = m_vecCurrentTargetPosition;
            m_vecPreModeChangeUp = m_vecCurrentUp;
            m_fPreModeChangeFOV = m_fCurrentFOV;

            SubFovEffect.OnlyFOV = false;
            switch (cameraMode)
            {
                case eGameCameraSubMode_FieldAvatar.C9CCM_RangeShot:
                    // RangeShot uses fShotModeHeight for both offsets: the eye sits that far above
                    // the avatar's position, and the target that far ahead along its facing, at
                    // foot level. With 2, the eye is 2 up and the target 2 forward.
                    Vector3 vPos = m_pFocusCharacterScene.Position;
                    m_MouseKeyboardData.m_vecShotSource = vPos + new Vector3(0.0f, fShotModeHeight, 0.0f);
                    
                    Vector3 vRot = new Vector3(0.0f, 0.0f, fShotModeHeight);
                    vRot = vRot.RotateY(m_pFocusCharacterScene.AvatarLocomotion.TargetLocalRotationY);

                    m_MouseKeyboardData.m_vecShotTarget = vPos + vRot;
                    break;
                case eGameCameraSubMode_FieldAvatar.C9CCM_CheckOneAttack:
                    // CheckOneAttack only pulses the field of view by fDifferFOV; the view itself
                    // is the Normal one.
                    SubFovEffect.FovDiffer = fDifferFOV;
                    SubFovEffect.OnlyFOV = true;
                    SubFovEffect.SubFovEffectUseEaseCurveType =  EaseCurveType;
                    break;
                case eGameCameraSubMode_FieldAvatar.C9CCM_MouseMove:
                    {
                        // Re-entering MouseMove keeps the existing origin and direction.
                        if (m_CurrentCameraMode != cameraMode)
                        {
                            // 기존 모드가 m_eCurrentCameraSubModeFieldAvatar 가 아닌경우에만 m_vOrigFixMouseMoveDir를 건드린다.

                            float fCharacterForwardYAxis = m_pFocusCharacterScene.AvatarLocomotion.TargetLocalRotationY * Mathf.Deg2Rad;
                            // Origin x and z both hold the total yaw (character plus mouse), so
                            // later deltas are measured against it.
                            m_vOrigFixMouseMoveDir.x = (fCharacterForwardYAxis) + m_MouseKeyboardData.m_fRotationXAxis + m_MouseKeyboardData.m_fAddRotationXAxis;
                            m_vOrigFixMouseMoveDir.y = (m_MouseKeyboardData.m_fRotationYAxis);	//	이 부분은 캐릭터의 회전과는 상관이 없다.
                            m_vOrigFixMouseMoveDir.z = (fCharacterForwardYAxis) + m_MouseKeyboardData.m_fRotationXAxis + m_MouseKeyboardData.m_fAddRotationXAxis;

                            // 카메라가 바라다 보는 방향을 구한다.
                            float fTempMoveDirX = Mathf.Cos(fCharacterForwardYAxis + m_MouseKeyboardData.m_fRotationXAxis + m_MouseKeyboardData.m_fAddRotationXAxis - Mathf.PI * 0.5f);
                            float fTempMoveDirY = (m_MouseKeyboardData.m_fRotationYAxis);	//	X축의 회전과는 상관이없다.
                            float fTempMoveDirZ = Mathf.Sin(fCharacterForwardYAxis + m_MouseKeyboardData.m_fRotationXAxis + m_MouseKeyboardData.m_fAddRotationXAxis - Mathf.PI * 0.5f);

                            Vector3 vecTempMoveDir = new Vector3(fTempMoveDirX, fTempMoveDirY, fTempMoveDirZ);
                            vecTempMoveDir.Normalize();
                            m_vFixMouseMoveDir = vecTempMoveDir;
                        }
                    }
                    break;

                    //	else모드는 설정해줄 것이 없으니 없엔다.
                case eGameCameraSubMode_FieldAvatar.C9CCM_Normal:
                case eGameCameraSubMode_FieldAvatar.C9CCM_Shot:
                    break;
            }

            //	ChangeMode
            m_CurrentCameraMode = cameraMode;
            // Timer and total start equal, so blend progress begins at 1.
            m_fCameraModeChangeTime = fChangeTime;
            m_fCameraModeChangeTotalTime = fChangeTime;
            // For example, fDifferFOV -20 yields a shot field of view of 50.
            m_fShotOrBoneModeFOV = CLIENT_CAMERA_FOV_MAX + fDifferFOV;
            m_fCameraShotModeHeight = fShotModeHeight;
            m_strBoneModeBoneName = pszBoneName;
            m_pFocusOtherCharacterScene = pOtherCharacterScene;
        }

        /// <summary>
        ///  Field Avatar Mode Changed
        /// </summary>
        /// <param name="fDeltaTime"></param>
        private void updateCameraModeChanged(float fDeltaTime)
        {
            //	원래의 위치 - 따라가야 할 위치의 Lerp를 해서 값을 넣는다.
            //	Field Camera 조작방법에 관련된 것들이기 때문에 결국엔 Lerp를 하여 결과를 받오는 것은 위치와 방향 그리고 fov 가 되겠다.
            if (SubFovEffect.OnlyFOV)
            {
                float ff = SubFovEffect.OriginalFov;
                float fTargetFov = SubFovEffect.OriginalFov + SubFovEffect.FovDiffer;

                // Progress p = remaining / total runs from 1 down to 0. For p at or above 0.5,
                // which is the first half of the time, the ease curve is fed 2 - 2p, rising from 0
                // to 1. For p below 0.5 it is fed 2p, falling from 1 to 0. Each half then clamps
                // ff against a bound chosen by the sign of FovDiffer.
                float fFovModeCurrTime = m_fCameraModeChangeTime / m_fCameraModeChangeTotalTime;

                if (fFovModeCurrTime < 0.5f)
                {
                    ff = ff + SubFovEffect.FovDiffer * JUtil.GetEaseCurveValue(SubFovEffect.SubFovEffectUseEaseCurveType, fFovModeCurrTime * 2, 1, 0);

                    if (fTargetFov > SubFovEffect.OriginalFov && ff > fTargetFov)
                        ff = fTargetFov;
                    else if (fTargetFov < SubFovEffect.OriginalFov && ff < fTargetFov)
                        ff = fTargetFov;
                }
                else if (0.5f <= fFovModeCurrTime && fFovModeCurrTime <= 1)
                {
                    ff = ff + SubFovEffect.FovDiffer * JUtil.GetEaseCurveValue(SubFovEffect.SubFovEffectUseEaseCurveType, 1 - (fFovModeCurrTime * 2 - 1), 1, 0);

                    if (fTargetFov > SubFovEffect.OriginalFov && ff > SubFovEffect.OriginalFov)
                        ff = SubFovEffect.OriginalFov;
                    else if (fTargetFov < SubFovEffect.OriginalFov && ff < SubFovEffect.OriginalFov)
                        ff = SubFovEffect.OriginalFov;
                }

                m_fCurrentFOV = ff;
                m_fCameraModeChangeTime -= fDeltaTime;

                // When the countdown ends, the pulse is over: the sub-mode returns to Normal with
                // the base field of view.
                if (m_fCameraModeChangeTime <= 0)
                {
                    //	Completed
                    m_CurrentCameraMode = eGameCameraSubMode_FieldAvatar.C9CCM_Normal;
                    m_fCurrentFOV = SubFovEffect.OriginalFov;
                    SubFovEffect.OnlyFOV = false;
                }
            }
            else
            {
                // The total equals the starting countdown, which is above zero whenever this runs,
                // so the division is defined. Lerping from this frame's new view toward the
                // snapshot by p shows the old view at p 1 and the new one at p 0; 0.25 s left of
                // 0.5 s gives the midpoint.
                float fModeCurrTime = m_fCameraModeChangeTime / m_fCameraModeChangeTotalTime;

                m_vecCurrentSourcePosition = Vector3.Lerp(m_vecCurrentSourcePosition, m_vecPreModeChangeSourcePosition, fModeCurrTime);
                m_vecCurrentTargetPosition = Vector3.Lerp(m_vecCurrentTargetPosition, m_vecPreModeChangeTargetPosition, fModeCurrTime);
                m_vecCurrentUp = Vector3.Lerp(m_vecCurrentUp, m_vecPreModeChangeUp, fModeCurrTime);
                m_vecCurrentUp.Normalize();

                // RangeShot eases the field of view from OriginalFov toward the shot value; other
                // modes lerp it toward the snapshot field of view, like the positions.
                if (m_CurrentCameraMode == eGameCameraSubMode_FieldAvatar.C9CCM_RangeShot)
                {
                    m_fCurrentFOV = SubFovEffect.OriginalFov + (m_fShotOrBoneModeFOV - SubFovEffect.OriginalFov) * JUtil.GetEaseCurveValue(SubFovEffect.SubFovEffectUseEaseCurveType, fModeCurrTime, 1, 0);
                    m_fCameraModeChangeTime -= fDeltaTime;
                }
                else
                {
                    m_fCurrentFOV = Mathf.Lerp(m_fCurrentFOV, m_fPreModeChangeFOV, fModeCurrTime);
                    m_fCameraModeChangeTime -= fDeltaTime;
                }
            }
        }

        /// <summary>
        /// True only when the catcher-focus flag is set and the controller reports a nonzero catch
        /// source; UpdateCamera then ends the frame before input and view updates.
        /// </summary>
        public bool UpdateCatchCamera(JAvatarActionScriptController pPlayerControl = null)
        {
            if (false == m_bFocusCatcher || pPlayerControl.GetCatchSourceID() == 0)
            {
                return false;
            }

            return true;
        }

        public void SetCatchCamera(JAvatarActionScriptController pControl, bool bFocusCatcher)
        {
        }

        private void calculateScreenSpaceTargetPoint()
        {
            // 50 pixels above centre, since Unity screen Y grows upward; on 1920x1080 this gives
            // (960, 590), truncated to whole pixels.
            Vector2 v2Target = new Vector2(Screen.width / 2.0f, Screen.height / 2.0f + 50.0f);

            Vector2 v2Source = v2Target;

            m_ptScreenSpaceTargetPoint.x = (int)v2Source.x;
            m_ptScreenSpaceTargetPoint.y = (int)v2Source.y;
        }

        /// <summary>
        /// Two behaviours. With UsingQuarterViewRotation the camera orbits on right-drag and zooms
        /// on scroll; otherwise it trails at a fixed height and -Z offset, with a fixed pitch and
        /// no yaw. Both need the PC controller instance and a focus avatar.
        /// </summary>
        protected void updateImpl_QuaterViewTracking(float deltaTime)
        {
            if (JAvatarActionScriptPCController.Instance == null)
            {
                updateMode_FreeMove();
                return;
            }

            // Read before Rotation changes this frame, so the collision ray uses last frame's
            // facing.
            var forward = transform.forward;
            if (QuarterViewSetting.UsingQuarterViewRotation)
            {
                float fPitch = QuarterViewSetting.Pitch;
                float fYaw = QuarterViewSetting.Yaw;
                float rotationSpeed = QuarterViewSetting.RotationSpeed;
                var mouseDelta = JInputSystem.Instance.MouseMovement;
                // Mouse button 1 is Unity's right button.
                bool isLeftClick = Input.GetMouseButton(1);
                bool useSmoothMove = true;
                // While dragging, the angles change by speed * deltaTime * mouse delta and are
                // stored back, and the position snaps instead of smoothing.
                if (isLeftClick)
                {
                    fPitch -= deltaTime * rotationSpeed * mouseDelta.y;
                    fYaw += deltaTime * rotationSpeed * mouseDelta.x;
                    fPitch = Mathf.Clamp(fPitch, QuarterViewSetting.MinPitch, QuarterViewSetting.MaxPitch);
                    QuarterViewSetting.Pitch = fPitch;
                    QuarterViewSetting.Yaw = fYaw;
                    useSmoothMove = false;
                }
                Rotation = Quaternion.Euler(fPitch, fYaw, 0);
                float fDistance = QuarterViewSetting.Distance;
                {
                    var scroll = JInputSystem.Instance.MouseScroll;
                    // Example: distance 7, zoom speed 1 and a scroll of 10 over a 0.1 s frame give
                    // 6, clamped to 3..20.
                    fDistance -= deltaTime * QuarterViewSetting.ZoomSpeed * scroll;
                    fDistance = Mathf.Clamp(fDistance, QuarterViewSetting.MinDistance, QuarterViewSetting.MaxDistance);
                    QuarterViewSetting.Distance = fDistance;
                }
                RaycastHit hit;
                // The ray starts 2 units in front of the avatar's centre and runs backward. A hit
                // places the camera on the contact point at once and makes that point the target.
                if (UsingCollisionDetection && Physics.Raycast(FocusCharacterScene.CenterPosition - forward * 2, -forward, out hit, fDistance, CollisionLayerMask))
                {
                    transform.position = _smoothPositionTarget = hit.point;
                }
                // Without a hit, the target is the unobstructed position behind the character.
                else
                {
                    _smoothPositionTarget = new Vector3(FocusCharacterScene.Position.x, FocusCharacterScene.Position.y + QuarterViewSetting.Height, FocusCharacterScene.Position.z)
                        - ForwardDirection * QuarterViewSetting.Distance;
                }
                transform.position = useSmoothMove
                    ? Vector3.SmoothDamp(transform.position, _smoothPositionTarget, ref _cameraVelocity, QuarterViewSetting.SmoothTime)
                    : _smoothPositionTarget;
                return;
            }

            // With the default settings, this is 7 above and 7 behind the avatar on world -Z,
            // pitched down 40 degrees.
            _smoothPositionTarget = new Vector3(FocusCharacterScene.Position.x, FocusCharacterScene.Position.y + QuarterViewSetting.Height, FocusCharacterScene.Position.z - QuarterViewSetting.Distance);
            if (UsingCollisionDetection && m_pFocusCharacterScene != null)
            {
                // The ray length is the distance from the avatar's centre to the trailing point.
                float targetToCameraDist = Vector3.Distance(_smoothPositionTarget, m_pFocusCharacterScene.CenterPosition);
                RaycastHit hit;
                if (Physics.Raycast(m_pFocusCharacterScene.CenterPosition - forward * 2, -forward, out hit, targetToCameraDist, CollisionLayerMask))
                {
                    transform.position = _smoothPositionTarget = hit.point;
                }
            }
            transform.position = Vector3.SmoothDamp(transform.position, _smoothPositionTarget, ref _cameraVelocity, QuarterViewSetting.SmoothTime);
            transform.rotation = Quaternion.Euler(QuarterViewSetting.Pitch, 0, 0);
        }

        protected void updateImpl_QuaterViewRTS(float deltaTime)
        {
            // Pans only while the pointer is off the UI and the right button is held. The camera
            // moves opposite to the drag on the XZ plane, scaled by deltaTime and MoveSpeed, and
            // keeps its height.
            var playerInput = JPlayerInput.ClientInstance;
            if (playerInput.IsPointerOverUI() == false)
            {
                if (playerInput.GetMouseButton(1))
                {
                    Vector2 mouseDelta = playerInput.MouseMovement * deltaTime * MoveSpeed;
                    transform.position += new Vector3(-mouseDelta.x, 0, -mouseDelta.y);
                }
            }
        }

        public void UpdateTrackingCamera()
        {
        }

        public void SetTrackingCamera(int dwCameraTraceID, bool bLoop, bool bStartCurrentCamera, bool bEndCurrentCamera)
        {
        }

        public void SetTrackingCameraIndex(int iIndex)
        {
        }

        public void CalcCurrentTrackingCameraPoint()
        {
        }


        public void UpdateGuildHousingCamera()
        {
        }

        /// <summary>
        /// Auto-orbit: each frame adds deltaTime * 0.1 * mouse speed rate to the added yaw, about
        /// 0.1 per second at rate 1. The avatar's yaw is held at 0 so the orbit depends only on
        /// that value, and the view is rendered through updateFieldAvatarMode without reading
        /// input.
        /// </summary>
        public void UpdateRotatingCamera(float deltaTime)
        {
            JAvatarActionScriptPCController playerControl = JAvatarActionScriptPCController.Instance;
            if (playerControl == null)
            {
                updateMode_FreeMove();
                return;
            }

            playerControl.UpdateCharacterCamera();

            m_MouseKeyboardData.m_fAddRotationXAxis += deltaTime * 0.1f * JUserSetting.m_fMouseSpeedRate;
            m_MouseKeyboardData.m_qtFirstRotate = Quaternion.Euler(0.0f, m_MouseKeyboardData.m_fAddRotationXAxis, 0.0f);
            m_MouseKeyboardData.m_fRotateDeltaTime = 0.001f;

            m_pFocusCharacterScene.RotationY = 0;

            updateFieldAvatarMode(deltaTime);
        }

        /// <summary>
        /// Mouse-driven camera state shared by input handling, the sub-mode view math and the shot
        /// modes. The X yaws are in radians, and the Y rotation is the vertical part of the eye
        /// direction.
        /// </summary>
        public class C9MouseKeyBoardData
            {
                // 마우스에서 들어오는 값.
                // 마우스 좌우 입력에 따라 좌우로 회전하는 축
                public float m_fRotationXAxis;

				// 마우스 상하 입력에 따라 상하로 회전하는 축
                public float m_fRotationYAxis;

				// 시작점과 마우스에서 나가는 회전점과의 거리
                public float m_fDistance;

				//	= 추가된 카메라의 X축 회전량
                public float m_fAddRotationXAxis;

                // = 추가된 카메라의 Y축 회전량
                public float m_fAddRotationYAxis;

                /// <summary>
                /// m_fRotateDeltaTime works as a state: -1 is idle, and 0 to 1 is a running return
                /// blend of the added yaw, with m_qtFirstRotate as its start rotation.
                /// </summary>
                public Quaternion m_qtFirstRotate;
                public float m_fRotateDeltaTime;

                /**
                 *	Shot Mode에서 카메라 위치를 먼저 구입 한 뒤 조작해야 하는 문제 때문에
                 *	마우스 입력에 반응하는 LookAt항목을 Label화 한다.
                 */
				// Shot Mode에서 카메라 위치의 RotationY
                public float m_fShotRotationYAxis;

                public float m_fRotationYAxisMax;   // 카메라의 Y축 회전의 제한 값
                public float m_fRotationYAxisMin;   // 카메라의 Y축 회전의 제한 값

                public Vector3 m_vecShotTarget;

                public Vector3 m_vecShotSource;

                public C9MouseKeyBoardData()
                {
                    m_fRotationXAxis = 0;
                    m_fRotationYAxis = 0;
                    m_fDistance = CLIENT_CAMERA_DISTANCE_MAX;
                    m_fAddRotationXAxis = 0;
                    m_fAddRotationYAxis = 0;
                    m_qtFirstRotate = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
                    // Starting at 1 makes the first updatePlayerInput run the blend branch once,
                    // step past 1 and settle at -1, unless the middle button is held.
                    m_fRotateDeltaTime = 1;
                    m_vecShotTarget = new Vector3(0, 0, 0);
                    m_vecShotSource = new Vector3(0, 0, 0);

                    m_fShotRotationYAxis = 0;

                    // The same limits as SetNormalYAxisLimit.
                    m_fRotationYAxisMax = 0.95f;
                    m_fRotationYAxisMin = -0.5f;
                }
            }

            /// <summary>
            /// One instance per camera, read and written by input, view and shot code alike.
            /// </summary>
            public C9MouseKeyBoardData m_MouseKeyboardData = new C9MouseKeyBoardData(); //	마우스 상태.
        protected static float s_fCameraDistance = 500.0f;
    }

}
