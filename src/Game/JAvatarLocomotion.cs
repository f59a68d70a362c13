using UnityEngine;
using DG.Tweening;
using Zensator;
using Zensator.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Debug = UnityEngine.Debug;

namespace Zensator.Game
{
	public class JAvatarLocomotion : JAvatarComponent, IForceObject
	{

		public const float c_SlopeLimitSpacing = 0.3f;

		private const float c_WallBoundThreshold = 7f; // Damage velocity above which a wall hit stuns the character.
		private const float c_FallGravityAcceleration = -56f; // Gravity used while the character is knocked into the air.
		private const float c_MaxFallingSpeed = -100f; // The fastest the character can fall while knocked into the air.
		private const int c_KinematicObjectLayerMask = 117442304; // The layers that are treated as moving platforms.

		public Transform m_Transform;

		public Rigidbody m_Rigidbody;

		public Animator m_Animator;

		/// The time since the previous FixedUpdate.
		public float m_DeltaTime;

		public JAvatarMovementSequence _movementSequence;

		protected ILookSource _lookSource;

		[Serializable]
		public class NSettingBody
		{
			public float Mass = 100f;
			public float m_Radius = float.MaxValue; // Distance from the origin to the local edge of the collider.
			public float m_Height = 2f;
			public float SkinWidth = 0.08f; // Distance from the center of the collider where collisions will occur.
			public float m_MaxHeight; // Stores the max height the CharacterLocomotion has been at during the jump.
			public bool PositionFix;

		}

		[Serializable]
		public class NSettingMotor
		{
			public float RotationSpeed = 10; // How fast the character model rotates.
			public float MotorBackwardsMultiplier = 0.7f; // Amount to multiply the throttle value when the input is moving backwards.
			public float TimeScale = 1f;
			public float MotorDamping = 0.27f;
			public float MotorAirborneDamping = 0.27f;
			public float PreviousAccelerationInfluence = 1; // How much acceleration from the previous frame influences the next.
			public float MotorSlopeForceUp = 1; // Extra acceleration applied when moving up a slope.
			public float MotorSlopeForceDown = 1.25f; // Extra acceleration applied when moving down a slope.
			public bool AdjustMotorForceOnSlope = true; // Should the input be modified when on a slope?

		}

		[Serializable]
		public class NSettingRootMotion
		{
			public bool UseRootMotion;
			public bool UseRootMotionPosition = true; // Should the rigidbody position be modified while using root motion?
			public bool UseRootMotionRotation = true; // Should the rigidbody rotation be modified while using root motion?
			public float RootMotionSpeedMultiplier = 1; // Multiplier for the Velocity of the character when using AnimatorDrive.
			public float RootMotionAirForceMultiplier = 1; // multipler for the Air velocity of the character while using root motion
			public float RootMotionRotationMultiplier = 1; // multiplier for the rotation of the character while using rootmotion rotation

		}

		[Serializable]
		public class NSettingPhysics
		{
			public bool UseGravity = true; // Should gravity be applied to the character?
			public float SlopeLimit = 40; // The limit of the slope - beyond that limit the character cannot climb.
			public float MaxStepHeight = 0.35f; // The height the character can step.
			public float ExternalForceDamping = 0.1f; // Coefficient of friction.
			public float ExternalForceAirDamping = 0.05f; // Same as ExternalForceDamping except when the character is in the air.
			public Vector3 GravityDirection = new Vector3(0f, -1f, 0f); // Which way is down.
			public float GravityModifier = 1f; // Amount to modify gravity force by.
			public bool m_AlignToGravity; // Is the character oriented to the gravity direction?
			public Transform[] SmoothedBones; // Smooths the bones from a ragdoll to a default character pose.
			public int m_KinematicObjectIndex = -1; // When a character is moved with a KinematicObject, the index of the KinematicObject.
			public AnimationCurve WallGlideCurve = new AnimationCurve(new Keyframe[3]
			{
				new Keyframe(0f, 0f),
				new Keyframe(0.1f, 1.5f, 0f, 0f),
				new Keyframe(1f, 1.5f)
			}); // Controls how forcefully the character should be pushed off a wall, depending on the dot product value between the move direction and the character/wall normals.
			public float WallBounceModifier = 1f; // Modifier for how forcefully the character should be pushed from the wall in response to its bounciness material.
			public Vector3 m_MaxHeightPosition; // Where the character was in the world space when the maximum height was reached.

		}

		[Serializable]
		public class NSettingMovement
		{
			public bool m_ForceUseGravity; // The gravity direction should always be used.
			public bool m_AllowUseGravity = true; // Allow gravity.
			public bool StickToGround = true; // Should forces be applied that stick the character onto the ground? This can help prevent flying while using inclines.
			public float Stickiness = 0.2f; // A continuous amount of extra force to stick the character to the ground.
			public bool UsingLookAtTarget; // Indicates whether or not the Avatar is using the LookAtTarget.

		}

		[Serializable]
		public class NSettingJump
		{
			public int MaxRepeatedJumpCount; // The number of times the character can jump in the air. -1 for no max.
			public float MinCeilingJumpHeight = 0.05f; // Don't allow jump when close to ceiling
			public float GroundedGracePeriod = 0.05f; // How long after leaving the ground the character can still jump.
			public float VerticalVelocityStopThreshold = -0.001f; // The local vertical velocity at or below which the jump can stop.
			public float Force = 13.2f; // The force of the jump.
			public float SidewaysForceMultiplier = 0.8f; // Multiplier applied to the jump force if the character is going sideways.
			public float BackwardsForceMultiplier = 0.7f; // Multiplier applied to the jump force if the character is going backwards.
			public float ForceDamping = 0.08f; // Amount of damping to apply each time fixed update is run.
			public float ForceHold = 0.18f; // Amount of force to continue to apply if the jump button is held down.
			public float ForceDampingHold = 0.5f; // Dampens ForceHold after a number of update loops.
			public int Frames = 1; // The number of frames the jump should be applied.
			public float RepeatedJumpForce = 0.6f; // The force of the repeated jump.
			public int RepeatedJumpFrames = 10; // Number of frames to apply the repeated jump force.
			public float RecurrenceDelay = 0.2f; // The minimum delay between repeated jumps or jumps from the ground.

		}

		[Serializable]
		public class NSettingCollision
		{
			public bool m_ForceHorizontalCollisionDetection; // forces a horizontal collision detection regardless of the DetectHorizontalCollision value.
			public bool m_ForceVerticalCollisionDetection; // forces a vertical collision detection regardless of the DetectVerticalCollision value.
			public bool m_CheckRotationCollision; // indicates if collisions should be detected when the character is rotated.
			public bool DetectHorizontalCollisions = true; // Should horizontal collisions be detected and acted upon?
			public bool DetectVerticalCollisions = true; // Should vertical collisions be detected and acted upon?
			public LayerMask ColliderLayerMask = (LayerMask) ~(1 << JLayerManager.IgnoreRaycast | 1 << JLayerManager.SubCharacter | 1 << JLayerManager.Overlay | 1 << JLayerManager.VisualEffect); // The layers that the character will collide with.
			public int MaxCollisionCount = 100; // The maximum number of collisions to resolve per frame.
			public int MaxSoftForceFrames = 100; // The maximum number of frames that a force can be applied over.
			public int RotationCollisionCheckCount = 10; // The number of times that the collider should be checked when rotating.
			public int MaxOverlapIterations = 6; // The number of overlap iterations to perform.
			public bool m_AllowHorizontalCollisionDetection = true; // allow DetectHorizontalCollision to be set by external factors.
			public bool m_AllowVerticalCollisionDetection = true; // allow DetectVerticalCollisions to be set by external factors.

		}

		[Serializable]
		public class NSettingMovingPlatform
		{
			public float MovingPlatformForceDamping; // The amount of damping to apply to the movement after the character leaves a moving platform.
			public bool StickToMovingPlatform = true; // Should the character move with the moving platform if changing platforms?
			public float MovingPlatformSeperationVelocity = 5; // The velocity to seperate from the moving platform if it's velocity/transform change is greater than the separation value.
			public float MinHorizontalMovingPlatformStickSpeed = 2; // The velocity where the character should stick with the moving platform when moving horizontally.

		}

		[Serializable]
		public class NMovementInput
		{
			public Vector2 m_InputVector;
			public Vector2 m_RawInputVector;
			public Vector3 m_DeltaRotation;
			public Vector3 Acceleration = new Vector3(0.18f, 0f, 0.18f); // How fast does the character accelerate in each direction?
			public Vector3 AirborneAcceleration = new Vector3(0.18f, 0f, 0.18f); // How fast does the character in the air accelerate in each direction?
			public Vector3 InputForce;
			public Vector3 m_ExternalForce;

		}

		[Serializable]
		public class NRootMotionInput
		{
			public Vector3 m_AnimatorDeltaPosition;
			public Quaternion m_AnimatorDeltaRotation;
			public float DeltaAngle; // if animation has to turn angle

		}

		[Serializable]
		public class NBodyState
		{
			public bool IsGround = true; // Is the character on the ground?
			public bool m_Moving; // Is the motor applying force?
			public Vector3 m_LocalRootMotionForce;
			public Quaternion m_LocalRootMotionRotation = Quaternion.identity;
			public float m_GravityAmount;
			public float m_FramerateDeltaTime;
			public float m_SlopeFactor = 1; // An extra amount of acceleration that is applied based on the current slope.
			public bool m_SmoothGravityYawDelta = true; // Should the player smoothly move into the new rotation when on a non-standard gravity plane?
			public float m_YawMultiplier = 7f; // using with free view .. linear velocity of camera
			public Vector3[] m_SoftForceFrames; // stores the soft external forces value.
			public float m_YawAngle; // target angle
			public float DamageVelocity;
			public float DamageAcceleration;
			public float DeadUpdateTime;
			public Vector3 DamageDirection; // direction of velocity

		}

		[Serializable]
		public class NPositionPhysics
		{
			public Vector3 m_MotorThrottle;
			public Vector3 m_MoveDirection;
			public Vector3 m_Velocity;
			public Vector3 m_Up; // cached up direction
			public Vector3 m_PrevPosition; // The position of the transform in the last FixedUpdate.
			public Vector3 PrevMovementDirection;

		}

		[Serializable]
		public class NRotationalPhysics
		{
			public float TargetLocalRotationPitch;
			public float TargetLocalRotationY; // The direction that the character localRotation should be facing.
			public bool UsingRotationInterpolation; // Is rotation interpolation currently being used?
			public Quaternion m_MotorRotation; // The rotation of the in the last Update. Used in the rotation lerping to account for Time.timeScale getting set to 0
			public Quaternion m_PrevMotorRotation; // The rotation of the motor in the last FixedUpdate.
			public Quaternion m_Torque = Quaternion.identity; // The torque that must be applied to the rotation of the transform.

		}

		[Serializable]
		public class NCollisionHelper
		{
			public JAvatarLayer _avatarLayer; // stores the avatar layer component - cached for better performance;
			public RaycastHit m_GroundRaycastHit; // Stores the RaycastHit information between the last update loop.
			public Vector3 m_GroundRaycastOrigin; // Stores the ground raycast origin position. It can differ from the closest point of the ground transform if a MonoBehaviourCharacterCollider is attached.
			public Transform m_GroundHitTransform;
			public RaycastHitComparer m_RaycastHitComparer = new RaycastHitComparer(); // Compares raycast hits.
			public RaycastHit m_HorizontalRaycastHit; // Stores the horizontal raycast hit.
			public RaycastHit m_BlankRaycastHit; // Stores a blank RaycastHit for resetting purposes.
			public Ray m_SlopeRay; // Performs a Raycast to see if the character is traveling on a slope.

		}

		[Serializable]
		public class NJumpState
		{
			public RaycastHit _raycastResult; // Raycast result for detecting an adjacent surface below the character.
			public bool _forceImmediateJump; // Should the character jump as soon as the ground is detected?
			public bool _jumpStarted; // Has the framework detected that the jump button has been pressed and started?
			public bool _jumpApplied; // Has the jump been applied?
			public bool _jumping; // Is the character jumping?
			public bool _applyHoldForce; // Should the "hold" force be applied? This offsets the "ForceHold" variable when BreakForceTime kicks in.
			public float _holdForce; // Additional force added to keep the character jumping higher when the jump button is held down.
			public bool _repeatedJumpRegistered; // Has the jump button been pressed while in the air?
			public int _repeatedJumpCount; // Tracks current count of repeated jumps.
			public bool _repeatedJumpApplied; // Is repeated jump currently being applied?
			public float _jumpTime = -1; // Last time the character jumped.
			public float _landTime = -1; // Last time the character landed.
			public float _inAirTime = -1; // When did CharacterLocomotion's Grounded become false?
			public float FallVelocity; // Tracks current FallVelocity.
			public float FallStartPositionY; // Used to ensure that physics (bumping, sliding, etc.) do not interfere with damage applied when falling.

		}

		[Serializable]
		public class NMovingPlatform
		{
			public Transform m_Platform; // Reference to the platform that the character is standing on.
			public Vector3 m_PlatformRelativePosition; // The local position of the character relative to the platform.
			public Quaternion m_PlatformRotationOffset; // A rotation offset used to keep the platform in the same rotation.
			public Vector3 m_PlatformMovement; // The movement of the platform between the last update piece.
			public Vector3 m_PlatformVelocity; // Used for smoothing the effect of moving platform detection.
			public Quaternion m_PlatformTorque = Quaternion.identity; // The torque that should be applied from the platform.
			public bool m_GroundedMovingPlatform; // Is the character grounded to a moving platform?
			public bool m_PlatformOverride; // When receiving external force the CharacterLocomotion won't check if it's still on a platform.

		}

		public NSettingBody SettingBody = new NSettingBody();

		public NSettingMotor SettingMotor = new NSettingMotor();

		public NSettingRootMotion SettingRootMotion = new NSettingRootMotion();

		public NSettingPhysics SettingPhysics = new NSettingPhysics();

		public NSettingMovement SettingMovement = new NSettingMovement();

		public NSettingJump SettingJump = new NSettingJump();

		public NSettingCollision SettingCollision = new NSettingCollision();

		public NSettingMovingPlatform SettingMovingPlatform = new NSettingMovingPlatform();

		public NMovementInput MovementInput = new NMovementInput();

		public NRootMotionInput RootMotionInput = new NRootMotionInput();

		public NBodyState BodyState = new NBodyState();

		public NPositionPhysics PositionPhysics = new NPositionPhysics();

		public NRotationalPhysics RotationalPhysics = new NRotationalPhysics();

		protected JLinearSlert _additionalLocalRotationSlerp = new JLinearSlert();

		public NCollisionHelper CollisionHelper = new NCollisionHelper();

		public NJumpState JumpState = new NJumpState();

		public NMovingPlatform MovingPlatform = new NMovingPlatform();

		public Vector3 UpDirection
		{
			get
			{
				return PositionPhysics.m_Up;
			}
			protected set
			{
				PositionPhysics.m_Up = value;
			}
		}

		public Vector3 MoveDirection { get { return PositionPhysics.m_MoveDirection; } set { PositionPhysics.m_MoveDirection = value; } } // In local space.

		public Quaternion Torque { get { return RotationalPhysics.m_Torque; } set { RotationalPhysics.m_Torque = value; } } // The torque that must be applied to the rotation of the transform.

		/// Returns the locomotion velocity (ignoring the velocity from any moving platforms).
        public Vector3 LocomotionVelocity
		{
			get
			{
				return PositionPhysics.m_Velocity - MovingPlatform.m_PlatformVelocity;
			}
			protected set
			{
				PositionPhysics.m_Velocity = value;
			}
		}

		/// <returns>The locomotion velocity in local space.</returns>
        public Vector3 LocalLocomotionVelocity { get { return m_Transform.InverseTransformDirection(PositionPhysics.m_Velocity - MovingPlatform.m_PlatformVelocity); } }

		/// <returns>The character's height.</returns>
        public float Height { get { return SettingBody.m_Height; } }

		/// <returns>The character's radius.</returns>
        public float Radius { get { return SettingBody.m_Radius; } }

		/// <returns>The position of the center of the CharacterLocomotion's collider.</returns>
        public Vector3 Center { get { return m_Transform.InverseTransformPoint(m_Transform.position + PositionPhysics.m_Up * SettingBody.m_Height / 2); } }

		/// <returns>Is the character on the ground?</returns>
        public bool IsGround
		{
			get { return BodyState.IsGround; }
			set { BodyState.IsGround = value; }
		}


		public bool IsPositionFix()
		{
			return SettingBody.PositionFix;
		}

		/// <returns>Reference to the ILookSource component attached to the character.</returns>
        public ILookSource LookSource
		{
			get
			{
				return _lookSource;
			}
		}

		/// <summary>
		/// The local space y direction that the character should be facing.
		/// </summary>
		public float TargetLocalRotationY
		{
			get { return RotationalPhysics.TargetLocalRotationY; }
			set { RotationalPhysics.TargetLocalRotationY = value; }
		}

		/// <summary>
		/// The local space direction that the character should be facing.
		/// </summary>
		public Quaternion TargetLocalRotation
		{
			get { return Quaternion.Euler(0, TargetLocalRotationY, 0); }
			set { TargetLocalRotationY = value.eulerAngles.y; }
		}

		/// <returns>The current external force in local space.</returns>
        public Vector3 LocalExternalForce { get { return m_Transform.InverseTransformDirection(MovementInput.m_ExternalForce); } }

		/// <returns>The throttle that the motor should be applying.</returns>
        public Vector3 MotorThrottle
		{
			get
			{
				return PositionPhysics.m_MotorThrottle;
			}
			set
			{
				PositionPhysics.m_MotorThrottle = value;
			}
		}

		/// <returns>The rotation of the motor.</returns>
        public Quaternion MotorRotation
		{
			get
			{
				return RotationalPhysics.m_MotorRotation;
			}
			set
			{
				RotationalPhysics.m_MotorRotation = value;
			}
		}

		/// <returns>The rotation of the motor in the last FixedUpdate.</returns>
        public Quaternion PrevMotorRotation
		{
			get
			{
				return RotationalPhysics.m_PrevMotorRotation;
			}
			set
			{
				RotationalPhysics.m_PrevMotorRotation = value;
			}
		}

		/// <returns>The external force that has been applied to the transform.</returns>
        public Vector3 ExternalForce
		{
			get
			{
				return MovementInput.m_ExternalForce;
			}
			protected set
			{
				MovementInput.m_ExternalForce = value;
			}
		}

		/// <returns>The amount of force applied due to gravity.</returns>
        protected float GravityForce
		{
			get
			{
				return BodyState.m_GravityAmount;
			}
			set
			{
				BodyState.m_GravityAmount = value;
			}
		}

		/// <returns>The position of the transform in the last FixedUpdate.</returns>
        protected Vector3 PrevPosition
		{
			get
			{
				return PositionPhysics.m_PrevPosition;
			}
			set
			{
				PositionPhysics.m_PrevPosition = value;
			}
		}

		/// <returns>Cached platform relative position of the character if it is standing on a moving platform.</returns>
        protected Vector3 PlatformRelativePosition
		{
			get
			{
				return MovingPlatform.m_PlatformRelativePosition;
			}
			set
			{
				MovingPlatform.m_PlatformRelativePosition = value;
			}
		}

		/// <summary>
		/// Is the character oriented to the gravity direction?
		/// </summary>
        [Zensator.Utility.NonSerialized]
        public bool AlignToGravity
		{
			get
			{
				return SettingPhysics.m_AlignToGravity;
			}
			set
			{
				SettingPhysics.m_AlignToGravity = value;
			}
		}
		/// <summary>
		/// Should the player smoothly move into the new rotation when on a non-standard gravity plane?
		/// </summary>
        [Zensator.Utility.NonSerialized]
        public bool SmoothGravityYawDelta
		{
			get
			{
				return BodyState.m_SmoothGravityYawDelta;
			}
			set
			{
				BodyState.m_SmoothGravityYawDelta = value;
			}
		}
		/// <returns>Current platform velocity.</returns>
        [Snapshot]
        public Vector3 PlatformVelocity
		{
			get
			{
				return MovingPlatform.m_PlatformVelocity;
			}
			set
			{
				MovingPlatform.m_PlatformVelocity = value;
			}
		}

		/// <returns>An extra amount of acceleration that is applied based on the current slope.</returns>
        [Snapshot]
        protected float SlopeFactor
		{
			get
			{
				return BodyState.m_SlopeFactor;
			}
			set
			{
				BodyState.m_SlopeFactor = value;
			}
		}

		/// <returns>The force that has been applied to the transform.</returns>
        [Zensator.Utility.NonSerialized]
        public Vector3 Velocity
		{
			get
			{
				return PositionPhysics.m_Velocity;
			}
			set
			{
				PositionPhysics.m_Velocity = value;
			}
		}

		/// <returns>The velocity in local space.</returns>
        public Vector3 LocalVelocity
		{
			get
			{
				return m_Transform.InverseTransformDirection(PositionPhysics.m_Velocity);
			}
		}
		public override void Awake()
		{
			m_Transform = transform;

			CollisionHelper._avatarLayer = gameObject.GetCachedComponent<JAvatarLayer>();
			base.Awake();

			JEventHandler.RegisterEvent<float, Vector3, Vector3, GameObject, Collider>(gameObject, "OnHealthDamage", OnHealthDamage);
			JEventHandler.RegisterEvent<JSkillData_AbnormalState>(GamePawn, "OnAbnormalStateApply", OnAbnormalStateApply);
			awakeJump();

			// Cache the up direction and previous position.
			PositionPhysics.m_Up = m_Transform.up;
			PositionPhysics.m_PrevPosition = m_Transform.position;
			RotationalPhysics.m_MotorRotation = RotationalPhysics.m_PrevMotorRotation = m_Transform.rotation; // Make sure that the motor rotation is set so the character will not face the wrong direction if the character is rotated before starting.

			SettingPhysics.GravityDirection = -PositionPhysics.m_Up;
			m_DeltaTime = Time.fixedDeltaTime;

			// A Rigidbody isn't required; if present it is made kinematic and fully frozen.
			m_Rigidbody = GetComponent<Rigidbody>();
			if (m_Rigidbody != null) {
				m_Rigidbody.mass = SettingBody.Mass;
				m_Rigidbody.isKinematic = true;
				m_Rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}

			// The queue is sized once from MaxSoftForceFrames.
			BodyState.m_SoftForceFrames = new Vector3[SettingCollision.MaxSoftForceFrames];
			SettingBody.m_MaxHeight = float.NegativeInfinity;
			SettingPhysics.m_MaxHeightPosition = m_Transform.position;

			var localDirection = m_Transform.rotation * m_Transform.forward;
			// The starting yaw is taken from the facing in degrees, with 0 along +z.
			BodyState.m_YawAngle = Mathf.Atan2( localDirection.x, localDirection.z) * Mathf.Rad2Deg;
		}

		//------------------------------------------------------------------------
		public virtual void Start()
		{
			CollisionDetector.EnableColliderCollisionLayer(false);

			// It is safe to set the delta time in Start because Start is only called on the first frame that the component
			// is active and the MonoBehaviour.Update function is run before FixedUpdate.
			m_DeltaTime = Time.fixedDeltaTime;
			// Both delta values must be valid before the first FixedUpdate, because damping reads
			// them.
			BodyState.m_FramerateDeltaTime = TimeUtility.FramerateFixedDeltaTime; // Start and enable are before FixedUpdate so set up the delta time values.
			// The move direction must be reset in Start as it otherwise may cause a position shift when the first MovingPlatform movement is applied.
			PositionPhysics.m_MoveDirection = Vector3.zero;
			CollisionDetector.EnableColliderCollisionLayer(true);

			_lastForward = transform.forward;
		}

		//------------------------------------------------------------------------
		public override void OnDestroy()
		{
			onDestroyJump();

			JEventHandler.UnregisterEvent<JSkillData_AbnormalState>(GamePawn, "OnAbnormalStateApply", OnAbnormalStateApply);
			JEventHandler.UnregisterEvent<float, Vector3, Vector3, GameObject, Collider>(gameObject, "OnHealthDamage", OnHealthDamage);

			base.OnDestroy();
		}

		/// <summary>
		/// The object has been enabled.
		/// </summary>
		protected virtual void OnEnable()
		{
			ResetRotationPosition();
		}

		/// <summary>
		/// The object is no longer enabled.
		/// </summary>
		public override void OnDisable()
		{
			base.OnDisable();
		}

		//------------------------------------------------------------------------
		public virtual void FixedUpdate()
		{
			JAvatarMovementResult movement_result = updateMovementSequence();
			applyMovementSequence(movement_result);
		}

		/// <summary>
		/// The character has taken damage.
		/// </summary>
		/// <param name="amount">The amount of damage done.</param>
		/// <param name="position">The position that the character was damaged.</param>
		/// <param name="force">The direction of the force.</param>
		/// <param name="attacker">The character that is attacking this character.</param>
		/// <param name="hitCollider">The collider of the character.</param>
		private void OnHealthDamage(float amount, Vector3 position, Vector3 force, GameObject attacker, Collider hitCollider)
		{
			AvatarAnimator.SetTrigger("Damage");
		}

		/// <summary>
		/// An abnormal state has been applied.
		/// </summary>
		/// <param name="abnormalState">The state that has been applied.</param>
		private void OnAbnormalStateApply(JSkillData_AbnormalState abnormalState)
		{
		}

		//------------------------------------------------------------------------
        public float RootMotionSpeedMultiplier
		{
			get
			{
				return SettingRootMotion.RootMotionSpeedMultiplier;
			}
		}

        public float RootMotionAirForceMultiplier
		{
			get
			{
				return SettingRootMotion.RootMotionAirForceMultiplier;
			}
		}

        public float RootMotionRotationMultiplier
		{
			get
			{
				return SettingRootMotion.RootMotionRotationMultiplier;
			}
		}

        public float MotorRotationSpeed
		{
			get
			{
				return SettingMotor.RotationSpeed;
			}
		}

        public Vector3 MotorAcceleration
		{
			get
			{
				return MovementInput.Acceleration;
			}
		}

        public float MotorDamping
		{
			get
			{
				return SettingMotor.MotorDamping;
			}
		}

        public Vector3 MotorAirborneAcceleration
		{
			get
			{
				return MovementInput.AirborneAcceleration;
			}
		}

        public float MotorAirborneDamping
		{
			get
			{
				return SettingMotor.MotorAirborneDamping;
			}
		}

        public float MotorBackwardsMultiplier
		{
			get
			{
				return SettingMotor.MotorBackwardsMultiplier;
			}
		}

        public float PreviousAccelerationInfluence
		{
			get
			{
				return SettingMotor.PreviousAccelerationInfluence;
			}
		}

        public bool AdjustMotorForceOnSlope
		{
			get
			{
				return SettingMotor.AdjustMotorForceOnSlope;
			}
		}

        public float MotorSlopeForceUp
		{
			get
			{
				return SettingMotor.MotorSlopeForceUp;
			}
		}

        public float MotorSlopeForceDown
		{
			get
			{
				return SettingMotor.MotorSlopeForceDown;
			}
		}

        public bool UsingRootMotionPosition
		{
			get
			{
				return SettingRootMotion.UseRootMotion && SettingRootMotion.UseRootMotionPosition;
			}
		}

        public bool UsingRootMotionRotation
		{
			get
			{
				return SettingRootMotion.UseRootMotion && SettingRootMotion.UseRootMotionRotation;
			}
		}

        public float TimeScaleSquared { get { return SettingMotor.TimeScale * SettingMotor.TimeScale; } }

        public bool StickToGround { get { return SettingMovement.StickToGround; } }
        public float Stickiness { get { return SettingMovement.Stickiness; } }
        public Transform[] SmoothedBones { get { return SettingPhysics.SmoothedBones; } }

		/// <returns>The current throttle.</returns>
        public Vector3 InputForce
		{
			get
			{
				return MovementInput.InputForce;
			}
			set
			{
				MovementInput.InputForce = value;
			}
		}

        public float YawMultiplier
		{
			get
			{
				return BodyState.m_YawMultiplier;
			}
			set
			{
				BodyState.m_YawMultiplier = value;
			}
		}
        public float YawAngle { get { return BodyState.m_YawAngle; } }

        public Vector2 RawInputVector
		{
			get
			{
				return MovementInput.m_RawInputVector;
			}
			set
			{
				MovementInput.m_RawInputVector = value;
			}
		}

        public Vector2 InputVector
		{
			get
			{
				return MovementInput.m_InputVector;
			}
			set
			{
				MovementInput.m_InputVector = value;
			}
		}

        public Vector3 DeltaRotation
		{
			get
			{
				return MovementInput.m_DeltaRotation;
			}
			set
			{
				MovementInput.m_DeltaRotation = value;
			}
		}

        public Vector3 PrevMovement { get { return PositionPhysics.PrevMovementDirection; } }

        public bool Moving
		{
			get
			{
				// Input counts as moving above a squared length of 0.001, which is a stick length
				// of about 0.032.
				return BodyState.m_Moving || MovementInput.m_InputVector.sqrMagnitude > 0.001f;
			}
			set
			{
				if (BodyState.m_Moving != value)
				{
					BodyState.m_Moving = value;
					JEventHandler.ExecuteEvent<bool>(gameObject, "OnCharacterMoving", BodyState.m_Moving);
				}

			}
		}

		public virtual float TimeScale
		{
			get
			{
				return SettingMotor.TimeScale;
			}
			set
			{
				if (SettingMotor.TimeScale != value) {
					// Gameplay input is turned off only on the change to a time scale of 0, and
					// back on only on the change away from 0.
					if (SettingMotor.TimeScale == 0 && value != 0) {
						JEventHandler.ExecuteEvent<bool>(gameObject, "OnEnableGameplayInput", true);
					} else if (SettingMotor.TimeScale != 0 && value == 0) {
						JEventHandler.ExecuteEvent<bool>(gameObject, "OnEnableGameplayInput", false);
					}

					JEventHandler.ExecuteEvent<float>(gameObject, "OnCharacterChangeTimeScale", value);
				}

				SettingMotor.TimeScale = value;
			}
		}



		/// <summary>
		/// Called every update loop to move the character.
		/// </summary>
		/// <param name="horizontalMovement">
		/// t is the value between -1 and 1 that corresponds to the raw X-axis input after any exponential filtering has occurred.
		/// </param>
		/// <param name="forwardMovement">
		/// The value between -1 and 1 that corresponds to the raw Y-axis input after any exponential filtering has occurred.
		/// </param>
		/// <param name="deltaYawRotation">
		/// The amount to rotate the character in the Y axis. This will be multiplied by the delta time value.
		/// </param>
		/// <param name="deltaTime">Optional parameter defining the timestep of the movement.</param>
		public virtual void Move(float horizontalMovement, float forwardMovement, float deltaYawRotation, float deltaTime)
		{
			// No movement is processed while time is stopped or when there is no current field.
			if (TimeScale == 0 || Time.deltaTime == 0 || null == CurrentField) {
				return;
			}

			MovementInput.m_InputVector.x = horizontalMovement;
			MovementInput.m_InputVector.y = forwardMovement;

			// Perform the rotation. The y value of deltaRotation specifies the horizontal rotation amount for the DirectionalMovement type.
			MovementInput.m_DeltaRotation.Set(0, deltaYawRotation, 0);
			m_DeltaTime = deltaTime;

			// Normalises the step to 60 Hz: 1/60 gives 1 and 1/30 gives 2. Damping that uses this
			// value then decays by the same amount per second at any step length.
			BodyState.m_FramerateDeltaTime = deltaTime * 60f;
			// It is faster to disable the layers than to perform the collision overlap checks.
			CollisionDetector.EnableColliderCollisionLayer(false);

			UpdatePositionAndRotation(false);
			// Update the external force. This should be done after the position has been updated to ensure external forces have a change to
			// influence the root motion movement. The update should also occur after post update to ensure that all scripts using the root
			// motion position have retrieved the value before it has been diminished by the external force.
			UpdateExternalForces();

			CollisionDetector.EnableColliderCollisionLayer(true);

		}

		//------------------------------------------------------------------------
		/// <summary>
		/// Updates the position and rotation of the transform.
		/// </summary>
		/// <param name="fromAnimatorMove">Was the method call from OnAnimatorMove?</param>
		private void UpdatePositionAndRotation(bool fromAnimatorMove)
		{
			// With an animator, this runs only from the caller that matches the root-motion mode.
			// OnAnimatorMove handles root motion, and Move handles the rest. Without an animator
			// it always runs.
			if (AvatarAnimator.UnityAnimator != null && fromAnimatorMove != SettingRootMotion.UseRootMotion) {
				return;
			}

			UpdatePositionAndRotation();
		}

		/// <summary>
		/// Updated the positiona and rotation of the GameObject.
		/// </summary>
		protected virtual void UpdatePositionAndRotation()
		{
			var preEnabled = true;
			CollisionDetector.EnableColliderCollisionLayer(false);

			// allow the rotation of the transform to be modified.
			UpdateRotation();
			ApplyRotation();

			// allow the position of the transform to be modified.
			UpdatePosition();
			ApplyPosition();

			// The collision detector layer must be disabled in case the rotation has moved the collider into an overlapping position (if rotating too quickly).
			CollisionDetector.EnableColliderCollisionLayer(preEnabled);
		}

		/// <summary>
		/// Updates the velocity of the characters.
		/// </summary>
		private void UpdateExternalForces()
		{

			// Slot 0 of the soft-force queue is applied each update, then every later slot moves
			// down by one. The last slot is refilled with zero.
			if (BodyState.m_SoftForceFrames[0] != Vector3.zero) {
                AddExternalForce(BodyState.m_SoftForceFrames[0], false);
                for (int i = 0; i < SettingCollision.MaxSoftForceFrames; i++) {
                    BodyState.m_SoftForceFrames[i] = i < SettingCollision.MaxSoftForceFrames - 1 ? BodyState.m_SoftForceFrames[i + 1] : Vector3.zero;
					// The copy stops at the first empty slot. This relies on the queued forces
					// filling slots from index 0 with no gaps, which is how AddSoftForce writes
					// them.
					if (BodyState.m_SoftForceFrames[i] == Vector3.zero) {
						break;
					}
                }
            }

			// BodyState.m_FramerateDeltaTime is 1 for a 1/60 step, so the damping is per sixtieth
			// of a second.
			var magnitude = TimeScale * BodyState.m_FramerateDeltaTime;
			// Example: 11 units of external force on the ground with damping 0.1 at one full 60 Hz
			// step becomes 11 / 1.1 = 10. In the air the default 0.05 gives 11 / 1.05.
			MovementInput.m_ExternalForce /= 1 + (BodyState.IsGround ? SettingPhysics.ExternalForceDamping : SettingPhysics.ExternalForceAirDamping) * magnitude; // Apply damping.
		}

		//------------------------------------------------------------------------
		/// <summary>
		/// Reset the locomotion so it will be in the expected state when enabled again.
		/// </summary>
		private void Reset()
		{
			AddDefaultSmoothedBones();
		}

		/// <summary>
		/// This is a utility function that is used to reset the body of the character.
		/// </summary>
		public void ResetRotationPosition()
		{
			Moving = false;
			RotationalPhysics.m_MotorRotation = RotationalPhysics.m_PrevMotorRotation = m_Transform.rotation;
			PositionPhysics.m_Up = m_Transform.up;

			BodyState.m_LocalRootMotionRotation = RotationalPhysics.m_Torque = Quaternion.identity;
			if (SettingPhysics.m_AlignToGravity) {
				SettingPhysics.GravityDirection = -PositionPhysics.m_Up;
			}
			PositionPhysics.m_PrevPosition = m_Transform.position;
			PositionPhysics.m_MotorThrottle = BodyState.m_LocalRootMotionForce = PositionPhysics.m_MoveDirection = PositionPhysics.m_Velocity = MovementInput.m_ExternalForce = Vector3.zero;
		}

		/// Sets the position and rotation of the character.
        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			SetPositionAndRotation(position, rotation, true);
		}

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation, bool snapAnimator)
		{
			// Resetting the tracked peak means a teleport is not reported as a fall.
			SettingBody.m_MaxHeight = float.NegativeInfinity; // Notify the character that the character has moved to avoid fall damage.
			SettingPhysics.m_MaxHeightPosition = position;

			SetRotation(rotation);
			SetPosition(position);

			if (SettingPhysics.m_KinematicObjectIndex != -1) {
				// kinematicObject is maintaining a synchronized transform - notify that the character's transform has changed.
				JEventHandler.ExecuteEvent<bool>(gameObject, "OnCharacterImmediateTransformChange", snapAnimator);
			}
		}

        public void SmoothMove(Vector3 target)
        {
            Vector3 distance = target - Avatar.Position;
            // The whole remaining distance is used as this step's input force, which
            // UpdatePosition then scales by the step magnitude.
            InputForce = distance;
        }

		public void SetCurrentFallStartPositionY()
		{
			// -1.5 separates a fast fall from resting or gentle motion. The start height freezes
			// once the fall speed drops below it.
			if (JumpState.FallVelocity > -1.5f) {
				JumpState.FallStartPositionY = Position.y;
			}
		}

        /// <summary>
		/// Sets the position of the character.
		/// </summary>
		/// <param name="position">Position in world space.</param>
        public void SetPosition(Vector3 position)
		{
			if (gameObject == null) {
				transform.position = position;
				return;
			}

			SettingBody.m_MaxHeight = float.NegativeInfinity; // Notify the character that the character position has changed.
			SettingPhysics.m_MaxHeightPosition = position;

			// Properly set up the previous values if on a platform so when the change is applied in the final movement the platform movement isn't applied.
			m_Transform.position = PositionPhysics.m_PrevPosition = position;
			PositionPhysics.m_MotorThrottle = BodyState.m_LocalRootMotionForce = PositionPhysics.m_MoveDirection = PositionPhysics.m_Velocity = MovementInput.m_ExternalForce = Vector3.zero;
			BodyState.m_GravityAmount = 0;
			CollisionHelper.m_GroundHitTransform = null;
			if (MovingPlatform.m_Platform != null) {
				// Teleporting drops any platform set by ground detection.
				UpdateMovingPlatformTransform(null, true);
			}
		}

		/// Updates the position of the character.
		protected virtual void UpdatePosition()
		{
			// Apply all motion values together not taking account any root motion
			var magnitude = TimeScaleSquared * Time.timeScale * m_DeltaTime * AvatarAnimator.CurrentAnimationDelayTimeScale;
			updateJumpPosition();
			updateMotorThrottle();
			// Every source is summed into one move for this step. Root-motion throttle is already
			// a per-step delta, so it is not multiplied by magnitude again. Gravity is applied
			// along GravityDirection, which points down.
			PositionPhysics.m_MoveDirection += MovementInput.m_ExternalForce * magnitude + MovementInput.InputForce * magnitude + PositionPhysics.m_MotorThrottle * (UsingRootMotionPosition ? 1 : magnitude) + SettingPhysics.GravityDirection * BodyState.m_GravityAmount * magnitude;
			// InputForce lasts for exactly one step. Callers such as processFalling and SmoothMove
			// must set it again every update.
			MovementInput.InputForce = Vector3.zero;

			// Horizontal deflection must run before vertical. The ground cast in
			// DeflectVerticalCollisions uses the horizontal move that is left after deflection.
			DeflectHorizontalCollisions();
			DeflectVerticalCollisions();
		}

		/// Applies the position to the transform.
		protected virtual void ApplyPosition()
		{
			// Move the object after all of the world space motion values have been applied.
			m_Transform.position = m_Transform.position + PositionPhysics.m_MoveDirection;
			// Calculate the velocity from the applied movement.
			PositionPhysics.m_Velocity = (m_Transform.position - PositionPhysics.m_PrevPosition) / (TimeScale * m_DeltaTime);
			// Internal movement used by this class only
			PositionPhysics.m_PrevPosition = m_Transform.position;
			// PrevPosition must be updated after the velocity is computed, or the next velocity
			// would be measured from the wrong point.
			PositionPhysics.PrevMovementDirection = PositionPhysics.m_MoveDirection;

			// The position changing scripts need to know that the object has moved before anything else.
			PositionPhysics.m_MoveDirection = Vector3.zero;

			if (MovingPlatform.m_Platform != null) {
				// Re-anchoring the character on the platform each step lets UpdatePlatformMovement
				// measure only how far the platform moved since then.
				MovingPlatform.m_PlatformRelativePosition = MovingPlatform.m_Platform.InverseTransformPoint(m_Transform.position);
			}
		}

		/// <summary>
		/// Updates the multiplier value to ensure that the character moves at a consistent rate regardless of the frame rate.
		/// </summary>
		protected virtual void updateMotorThrottle()
		{
			// Only apply root motion position if "Use Root Motion Position" is enabled.
			if (UsingRootMotionPosition) {
				// The root-motion delta is turned into world space using the motor rotation. In
				// the air it is scaled by RootMotionAirForceMultiplier, and the slope factor is
				// always applied.
				PositionPhysics.m_MotorThrottle = MathUtility.TransformDirection(BodyState.m_LocalRootMotionForce, RotationalPhysics.m_MotorRotation) * (BodyState.IsGround ? 1 : RootMotionAirForceMultiplier) * BodyState.m_SlopeFactor;
			} else if (Moving) { // If the player is moving then calculate the new throttle.
				// Apply a backwards multiplier if the character is moving backwards for the Directional Movement type to
				// make the movement more manageable.
				var backwardMultiplier = 1f;
				if (MovementInput.m_InputVector.y < 0) {
					// Backwards input blends toward the backwards multiplier by how far back the
					// stick is. With the default 0.7, y = -1 gives 0.7 and y = -0.5 gives 0.85.
					backwardMultiplier *= Mathf.Lerp(1, MotorBackwardsMultiplier, Mathf.Abs(MovementInput.m_InputVector.y));
				}

				// Calculate the velocity magnitude. Apply the velocity magnitude to the input vector to determine the final acceleration. The old
				// acceleration can be used to smooth out the changes.
				var previousMotorThrottle = PositionPhysics.m_MotorThrottle;
				// The previous throttle is taken back into the previous motor's local frame. It
				// then follows the character's new facing when it is transformed forward again at
				// the next step.
				var xMovement = MathUtility.InverseTransformDirection(PositionPhysics.m_MotorThrottle, RotationalPhysics.m_PrevMotorRotation) * PreviousAccelerationInfluence;
				// With the default acceleration of 0.18, the 0.1 factor adds 0.018 per step at
				// full input on flat ground.
				var acceleration = (BodyState.IsGround ? MotorAcceleration : MotorAirborneAcceleration) * BodyState.m_SlopeFactor * backwardMultiplier * 0.1f;
				// Keeps diagonal input from being faster than straight input. (1,1) gives length
				// 1, not 1.41, and (0.5,0) gives 0.5.
				var horizontalInput = MovementInput.m_InputVector.normalized * Mathf.Max(Mathf.Abs(MovementInput.m_InputVector.x), Mathf.Abs(MovementInput.m_InputVector.y));
				var localMotorThrottle = new Vector3(xMovement.x + horizontalInput.x * acceleration.x, xMovement.y, xMovement.z + horizontalInput.y * acceleration.z);

				// Transform the local acceleration into world space.
				PositionPhysics.m_MotorThrottle = MathUtility.TransformDirection(localMotorThrottle, RotationalPhysics.m_MotorRotation);
				// Any acceleration from the previous frames also need to be applied.
				PositionPhysics.m_MotorThrottle += previousMotorThrottle * (1 - PreviousAccelerationInfluence);

				// Apply damping.
				PositionPhysics.m_MotorThrottle /= 1 + (BodyState.IsGround ? MotorDamping : MotorAirborneDamping) * TimeScale * Time.timeScale;
			} else {
				PositionPhysics.m_MotorThrottle = Vector3.zero;
			}

			// The rotation of the motor should be cached after every Update tick.
			RotationalPhysics.m_PrevMotorRotation = RotationalPhysics.m_MotorRotation;
			// The root-motion delta is used once. It must be supplied again before the next step.
			BodyState.m_LocalRootMotionForce = Vector3.zero;
		}

		//------------------------------------------------------------------------
		/// Applies the additional torque and rotation.
		/// <param name="rotation">The rotation of the transform.</param>
        public virtual void SetRotation(Quaternion rotation)
		{
			Quaternion quater;
			m_Transform.rotation = quater = RotationalPhysics.m_MotorRotation = RotationalPhysics.m_PrevMotorRotation = rotation;
			TargetLocalRotation = quater;
            BodyState.m_LocalRootMotionRotation = RotationalPhysics.m_Torque = quater = Quaternion.identity;
            PositionPhysics.m_Up = m_Transform.up;
			if (SettingPhysics.m_AlignToGravity) {
				SettingPhysics.GravityDirection = -PositionPhysics.m_Up;
			}
		}

		//------------------------------------------------------------------------
        public Quaternion CheckRotation(Quaternion rotationDelta, bool forceCheck)
        {
            JFieldPhysics fieldPhysics = CurrentField.FieldPhysics;

            // Returns instantly if the character can't be rotated.
            if (!UsingHorizontalCollisionDetection) {
                return rotationDelta;
            }

            // The collider needs to rotate independently from the rotating object to check the collision detection. Returns instantly if there is no offset rotation.
            if (SettingCollision.m_CheckRotationCollision && rotationDelta != Quaternion.identity) {
				foreach (JCollisionVolume_React volume in CollisionDetector.BodyCollisionVolumes) {
                    var collider = volume.Collider;
                    // If the collider can't cause a change in the rotation then that collider can be skipped.
                    if (!forceCheck && !CanCauseRotationCollision(collider))
                        continue;

                    var originalRotation = rotationDelta;
                    int detectedCollisions = 0;
                    for (int i = 0; i < SettingCollision.RotationCollisionCheckCount; i++) {
                        // Start with an overlapping rotation and end with no rotation.
                        rotationDelta = Quaternion.Slerp(originalRotation, Quaternion.identity, i / (float)(SettingCollision.RotationCollisionCheckCount - 1));

                        // Work with a local copy of colliderPosition/Rotation to
                        // avoid having to read back individual components of the
                        // transformation matrix.
                        Matrix4x4 newChildMatrix = MathUtility.ApplyRotationToChildMatrices(collider.transform, m_Transform, rotationDelta);
                        Vector3 colliderPosition = MathUtility.PositionFromMatrix(newChildMatrix);
                        Quaternion colliderRotation = MathUtility.QuaternionFromMatrix(newChildMatrix);
                        // Use the same OverlapCapsuleNonAlloc method that is used in the collision layer
                        // to be consistent with the overlap calls (to ensure the high and low LOD behavior matches).
                        if (collider is CapsuleCollider) {
                            CapsuleCollider capsuleCollider = collider as CapsuleCollider;
                            // The radius is grown by ColliderSpacing only for the overlap test. It
                            // must be shrunk again at 1234 on every path, or the collider keeps
                            // growing.
                            capsuleCollider.radius += ColliderSpacing;
                            Vector3 capsulePoint1, capsulePoint2;
                            MathUtility.CapsuleColliderEndCaps(capsuleCollider, colliderPosition, colliderRotation, out capsulePoint1, out capsulePoint2);
                            detectedCollisions = Physics.OverlapCapsuleNonAlloc(capsulePoint1, capsulePoint2, capsuleCollider.radius * MathUtility.ColliderRadiusMultiplier(capsuleCollider), fieldPhysics.OverlapResults, CollisionHelper._avatarLayer.SolidObjectLayers, QueryTriggerInteraction.Ignore);
                        } else {
                            SphereCollider sphereCollider = collider as SphereCollider;
                            sphereCollider.radius += ColliderSpacing;
                            detectedCollisions = Physics.OverlapSphereNonAlloc(colliderPosition, sphereCollider.radius * MathUtility.ColliderRadiusMultiplier(sphereCollider), fieldPhysics.OverlapResults, CollisionHelper._avatarLayer.SolidObjectLayers, QueryTriggerInteraction.Ignore);
                        }

                        // The character can't be rotated if it would penetration anything.
                        var skipRotation = false;
                        if (detectedCollisions > 0) {
                            // If there the rotation has caused an overlap then the character can't be rotated.
                            Vector3 direction;
                            float distance;
                            for (int j = 0; j < detectedCollisions; ++j) {
                                // Do a raw overlap check using ComputePenetration to find the penetration - this works on both inside out and outside geometry.
                                if (!Physics.ComputePenetration(collider, colliderPosition, colliderRotation, fieldPhysics.OverlapResults[j], fieldPhysics.OverlapResults[j].transform.position, fieldPhysics.OverlapResults[j].transform.rotation, out direction, out distance)) {
                                    continue;
                                }

                                // If the direction is not perpendicular with the gravity then the character can continue to be checked.
                                if (Vector3.Angle(m_Transform.rotation * rotationDelta * Vector3.up, direction) > SettingPhysics.SlopeLimit + c_SlopeLimitSpacing) {
                                    skipRotation = true;
                                    break;
                                }
                            }
                        }

                        if (collider is CapsuleCollider) {
                            (collider as CapsuleCollider).radius -= ColliderSpacing;
                        } else {
                            (collider as SphereCollider).radius -= ColliderSpacing;
                        }

                        // No collision at this rotation so it can be used.
                        if (!skipRotation) {
                            // The first collision-free step is kept. Otherwise the loop ends on no
                            // rotation.
                            break;
                        }
                    }
                }
            }

            return rotationDelta;
        }

		/// Updates the rotation of the character.
		protected virtual void UpdateRotation()
		{
			Quaternion oldRotation = m_Transform.rotation * RotationalPhysics.m_Torque;
			// First calculate the new torque amount which will be calculated based on the previous value.
			Quaternion torque;

			// Apply the root motion rotation to rotate the transform.
			if (UsingRootMotionRotation) {
				// Under root motion, the animator's rotation is added as torque after the rotation
				// collision check and applied by ApplyRotation.
				torque = oldRotation * BodyState.m_LocalRootMotionRotation;
				if (SettingPhysics.m_AlignToGravity) {
					torque *= Quaternion.Euler(MovementInput.m_DeltaRotation);
				}
				{
					Quaternion rotationDelta = Quaternion.Inverse(oldRotation) * torque;
					BodyState.m_LocalRootMotionRotation = Quaternion.identity;
					rotationDelta = CheckRotation(rotationDelta, false);
					RotationalPhysics.m_Torque *= rotationDelta;
				}
				return;
			}


			float motorRotationSpeed = TimeUtility.FixedDeltaTimeScaled * AvatarAnimator.CurrentAnimationDelayTimeScale;

			// combine the y localRotation with the current target to handle both the player being input and any external rotations such as follow target.
			var newRotation = Quaternion.Euler(RotationalPhysics.TargetLocalRotationPitch, RotationalPhysics.TargetLocalRotationY, 0);
			// Extra rotations requested through SetAdditionalTargetLocalRotation ease in at eight
			// times the base rotation speed and are laid on top of the target yaw.
			var newLocalRotation = _additionalLocalRotationSlerp.Update(motorRotationSpeed * 8);
			newRotation *= newLocalRotation;

			// If the rotation is not instant.
			var speed = motorRotationSpeed * SettingMotor.RotationSpeed;
			if (RotationalPhysics.UsingRotationInterpolation) {
				LocalRotation = Quaternion.Slerp(LocalRotation, newRotation, speed);
				// Interpolation turns itself off within 5° of the target. After that, later
				// targets snap.
				if (Mathf.Abs(LocalRotationY - RotationalPhysics.TargetLocalRotationY) < 5.0f)
				{
					RotationalPhysics.UsingRotationInterpolation = false;
				}

			} else {
				LocalRotation = newRotation;
			}
		}

		protected virtual void UpdateRotation2()
		{
			// First calculate the new torque amount which will be calculated based on the previous value.
			Quaternion torque;
			Quaternion oldRotation = m_Transform.rotation * RotationalPhysics.m_Torque;
			// Apply the root motion rotation to rotate the transform.
			if (UsingRootMotionRotation) {
				torque = oldRotation * BodyState.m_LocalRootMotionRotation;
				if (SettingPhysics.m_AlignToGravity) {
					torque *= Quaternion.Euler(MovementInput.m_DeltaRotation);
				}
			} else {
				var motorRotationSpeed = MotorRotationSpeed * TimeScale * TimeUtility.FixedDeltaTimeScaled;
				// Make sure the speed is never greater than 1.
				if (motorRotationSpeed > 1) {
					motorRotationSpeed = 1;
				}

				// characterLocomotion.AlignToGravity is using so the delta ration needs to be applied instead of slerping between the character's current
				// rotation and the target rotation. The Euler representation of delta rotation is using as the y value is the amount to rotate the player about the gravity
				// axis. Euler angles are being used in the source instead of Quaternion because it can result in a more consistent move.
				if (SettingPhysics.m_AlignToGravity) {
					if (BodyState.m_SmoothGravityYawDelta) {
						MovementInput.m_DeltaRotation.y = Mathf.Lerp(0, MathUtility.ClampInnerAngle(MovementInput.m_DeltaRotation.y), motorRotationSpeed);
					}
					torque = oldRotation * Quaternion.Euler(MovementInput.m_DeltaRotation);
				} else {
					torque = Quaternion.Slerp(oldRotation, oldRotation * Quaternion.Euler(MovementInput.m_DeltaRotation), motorRotationSpeed);
				}
			}

			// Set the rotation delta which will later be confirmed with a rotation collision check.
			Quaternion rotationDelta = Quaternion.Inverse(oldRotation) * torque;
			BodyState.m_LocalRootMotionRotation = Quaternion.identity;
			rotationDelta = CheckRotation(rotationDelta, false);
			RotationalPhysics.m_Torque *= rotationDelta;
		}

		//------------------------------------------------------------------------
		/// Applies the torque to the transform.
		protected virtual void ApplyRotation()
		{
			// Round the root tranform rotation to a more significant digit to take account any small floating point errors.
			m_Transform.rotation = MathUtility.Round(m_Transform.rotation * RotationalPhysics.m_Torque, 10000);
			PositionPhysics.m_Up = m_Transform.up;
			RotationalPhysics.m_MotorRotation = m_Transform.rotation;
			// Torque is consumed here. Anything added after this point takes effect on the next
			// step.
			RotationalPhysics.m_Torque = Quaternion.identity;
			if (MovingPlatform.m_Platform != null) {
				// The platform offset is refreshed after the character's own turn, so the platform
				// torque next step measures only the platform's rotation.
				MovingPlatform.m_PlatformRotationOffset = m_Transform.rotation * Quaternion.Inverse(MovingPlatform.m_Platform.rotation);
			}

			if (UsingRootMotionRotation) {
				// Under root motion, the target follows the animated facing, so switching root
				// motion off does not snap back to an old target.
				TargetLocalRotation = m_Transform.localRotation;
			}
		}
        public void SetTargetLocalRotation(float rotY, bool interpolation = false)
        {
            RotationalPhysics.UsingRotationInterpolation = interpolation;
            RotationalPhysics.TargetLocalRotationY = rotY;
        }

        public void SetTargetLocalRotation(Vector3 dir, bool fixYUp = true, bool interpolation = false)
        {
            if (fixYUp)
            {
				dir.y = 0f;
				dir.Normalize();
            }
            RotationalPhysics.UsingRotationInterpolation = interpolation;
            RotationalPhysics.TargetLocalRotationY = JUtil.Angle(dir);
        }

		public void SetAdditionalTargetLocalRotation(float addRot)
		{
			_additionalLocalRotationSlerp.NewTarget(Quaternion.Euler(0.0f, addRot, 0.0f));
		}
		public void SetAdditionalTargetLocalRotationXZ(float rotX, float rotZ)
		{
			_additionalLocalRotationSlerp.NewTarget(Quaternion.Euler(rotX, 0.0f, rotZ));
		}

		//------------------------------------------------------------------------
		/// <param name="target">The position that the character should look towards.</param>
        public void LookAtSmooth(Vector3 target, bool fixYUp = true)
		{
			// Make sure the look direction is on the same plane as the pivot point.
			var lookDirection = (fixYUp ? JUtil.MakeDirectionXZ(Position, target, true) : JUtil.MakeDirection(Position, target, true));
			if (lookDirection.magnitude < 0.1f) {
				return;
			}

			// Update the rotation.
			RotationalPhysics.TargetLocalRotationY = Quaternion.LookRotation(lookDirection).eulerAngles.y;
			RotationalPhysics.UsingRotationInterpolation = true;
		}

		//------------------------------------------------------------------------

		/// <returns>Is the character jumping?</returns>
        public bool IsJumping { get { return JumpState._jumping; } }

		/// <returns>Has the jump been started?</returns>
        public bool IsJumpStarted { get { return JumpState._jumpStarted; } }

		/// <summary>
		/// Is a jump occurring? Setting to true requests a jump. If set to false the jump request is removed.
		/// </summary>
        public bool Jumped
		{
			get
			{
				return JumpState._jumpStarted;
			}
			set
			{
				JumpState._jumpStarted = value;
			}
		}

        //------------------------------------------------------------------------
        private bool smoothJump = true;
        private float airSpeed = 6f;
        private float jumpPower = 12f;

        private void awakeJump()
		{
			JEventHandler.RegisterEvent<bool>(gameObject, "OnCharacterGrounded", onGrounded);
		}

		private void onDestroyJump()
		{
			JEventHandler.UnregisterEvent<bool>(gameObject, "OnCharacterGrounded", onGrounded);
		}

        public void TryStartJump()
		{
			if (canStartJump()) {
				jumpStarted();
			}
		}

		/// <returns>Can the character start a jump?</returns>
        protected bool canStartJump()
		{
			// Allow a jump if the ceiling isn't close.   
            if (SettingJump.MinCeilingJumpHeight != -1 && CollisionDetector.BodySingleCast(UpDirection*(SettingJump.MinCeilingJumpHeight+SkinWidth + ColliderSpacing), Vector3.zero,
                    eCollisionGroupMask.CCGM_MOVE_NO_COLLISION, ref JumpState._raycastResult))
            {
				return false;
            }

            // The character must be grounded or within the grace period.
            if (IsGround) {
                // A ground jump must wait RecurrenceDelay after landing: 0.2 s by default.
                if (JumpState._landTime + SettingJump.RecurrenceDelay > Time.time)
                {
                    return false;
                }

                // The character can't jump on a steep slope
                if (Vector3.Angle(UpDirection, CollisionHelper.m_GroundRaycastHit.normal) > SlopeLimit)
                {
                    return false;
                }
            }
			else if (!JumpState._jumpApplied && JumpState._inAirTime + SettingJump.GroundedGracePeriod <= Time.time) 
			{
				// The character has left the ground outside of the grace period. In RPG style games the character will now spawn the falling animation
				// but the player can't jump. The character may still be able to be spawned after a delay due to direction changes.
                return false;
			}
            else if ((SettingJump.MaxRepeatedJumpCount != -1 && JumpState._repeatedJumpCount > SettingJump.MaxRepeatedJumpCount) ||
                (JumpState._jumpTime != -1 && JumpState._jumpTime + SettingJump.RecurrenceDelay > Time.time)) {
				// The character can't jump in the air if the repeated jump count is over the max or the jump has recently occurred.
                return false;
			}

			// The character can start a jump!
			return true;
		}

		/// <summary>
		/// The character has started a jump.
		/// </summary>
		protected void jumpStarted()
		{
			JumpState._jumpStarted = true;
			JumpState._applyHoldForce = true;
			JumpState._holdForce = 0;

			// Start the repeated flag if it hasn't already.
			if (JumpState._jumpApplied) {
				// A press after the jump has been applied counts as a repeated jump, not a new
				// one.
				OnRepeatedJump();
			} else {
				// Apply actual jump force.
				ApplyJumpForce();
			}
			if (!JumpState._repeatedJumpRegistered) {
				JumpState._repeatedJumpRegistered = true;
			}
			JumpState._forceImmediateJump = false;
		}

		/// <returns>Can the jump be stopped?</returns>
		protected bool canStopJump()
		{
			if (JumpState._jumping && LocalLocomotionVelocity.y <= SettingJump.VerticalVelocityStopThreshold && !JumpState._repeatedJumpApplied) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// The jump has stopped.
		/// </summary>
		/// <param name="force">Should the jump be force stooped?</param>
		protected void jumpStopped(bool force)
		{
			// Stopping a jump clears the whole external force, not just its vertical part.
			JumpState._jumpStarted = JumpState._jumpApplied = JumpState._jumping = false;
            MovementInput.m_ExternalForce = Vector3.zero;
		}
        
        /// <summary>
		/// A repeated jump has been requested.
		/// </summary>
		private void OnRepeatedJump()
		{
			// Can the character jump?
			if (SettingJump.MaxRepeatedJumpCount != -1 && JumpState._repeatedJumpCount >= SettingJump.MaxRepeatedJumpCount) {
				return;
			}
			// A repeated jump needs an earlier jump time and RecurrenceDelay since that jump. A
			// character that is airborne but has never jumped has a time of -1 and cannot repeat.
			if (JumpState._jumpTime == -1 || JumpState._jumpTime + SettingJump.RecurrenceDelay > Time.time) {
				return;
			}


			// The repeated force is spread over RepeatedJumpFrames (10 by default) through the
			// soft-force queue.
			AddForce(UpDirection * SettingJump.RepeatedJumpForce, SettingJump.RepeatedJumpFrames, false, true);


			// The character is able to repeat jump - increase the count and set the jump time value to the current time.
			JumpState._repeatedJumpCount++;
			JumpState._jumpTime = Time.time;

			// See if the repeated jump can start.
			JumpState._repeatedJumpApplied = true;
		}

		/// <summary>
		/// Modifies the jump based on the hold value.
		/// </summary>
		protected void updateJumpPosition()
		{
			if (!JumpState._jumping) {
				// The jump may not be active yet because the position update happens before o the UpdateGroundedState function.
				// The jumping flag needs to be set here to ensure that the jump will still be activated.
				if (JumpState._jumpApplied) {
					// The position update can run before the grounded state is updated, so an
					// applied jump is marked as jumping here. Otherwise the hold and damping logic
					// would miss its first frame.
					JumpState._jumping = true;
				}
				return;
			}

			// Release the repeated jump applied state.
			if (JumpState._repeatedJumpApplied) {
				JumpState._repeatedJumpApplied = false;
			}

			// Apply any damping.
			float magnitude = 0;
			// This is 1 at a 1/60 step with both time scales at 1.
			var frameRateMagnitude = TimeScaleSquared * Time.timeScale * m_DeltaTime * 60;

			if (SettingJump.ForceDamping > 0) {
				var localExternalForce = LocalExternalForce;
				// The result is the negative change that damps the upward external force. Example:
				// local y 10 with damping 0.08 at one 60 Hz frame gives 10 / 1.08 - 10 = -0.74.
				magnitude = localExternalForce.y / (1 + SettingJump.ForceDamping * frameRateMagnitude) - localExternalForce.y;
			}
			if (SettingJump.ForceHold > 0 && JumpState._applyHoldForce) {
					// The hold force grows toward a fixed level while it is applied. Starting from
					// 0 with the defaults 0.18 and 0.5, it goes 0.12, then 0.2, and settles at
					// 0.36, where (h + 0.18) / 1.5 = h.
					JumpState._holdForce += SettingJump.ForceHold;
					JumpState._holdForce /= 1 + SettingJump.ForceDampingHold * frameRateMagnitude;
					magnitude += JumpState._holdForce;


			}
			if (magnitude != 0) {
				// The change is sent as a one-frame force with no mass or time scaling. The jump's
				// vertical force therefore stays in MovementInput.m_ExternalForce and is shaped
				// there.
				AddForce(UpDirection * magnitude, 1, false, false);
			}
		}

		private void ApplyJumpForce()
		{
			if (IsJumpStarted && !JumpState._jumpApplied) {
				JumpState._jumpApplied = true;
				JumpState._jumpTime = Time.time;
				var magnitude = SettingJump.Force;
				if (MovementInput.m_InputVector.y < 0) {
					// Full backwards input with the defaults gives 13.2 × 0.7 = 9.24.
					magnitude *= Mathf.Lerp(1, SettingJump.BackwardsForceMultiplier, Mathf.Abs(MovementInput.m_InputVector.y));
				} else {
					// The sideways penalty uses |x| - |y|. Pure sideways input (1,0) gives 13.2 ×
					// 0.8 = 10.56. Straight forward input gives a negative t, which Lerp clamps to
					// 0, so it gets the full force.
					magnitude *= Mathf.Lerp(1, SettingJump.SidewaysForceMultiplier, Mathf.Abs(MovementInput.m_InputVector.x) - Mathf.Abs(MovementInput.m_InputVector.y));
				}

				// The jump force is not mass-scaled but is time-scaled. With the default single
				// frame it goes straight into the external force.
				AddForce(UpDirection * magnitude, SettingJump.Frames, false, true);

				// Ensure the character is set to be airborne if using smaller diameter.
				Scheduler.ScheduleFixed(Time.fixedDeltaTime + 0.001f, EnsureAirborne);
			}
		}

		/// <summary>
		/// Make sure the jump stopped.
		/// </summary>
		private void EnsureAirborne()
		{
			// If the character is still grounded a step after the jump force, the jump is
			// cancelled and its external force is cleared.
			if (IsGround) {
				jumpStopped(true);
				return;
			}
		}

		//------------------------------------------------------------------------
		/// <summary>
		/// Handles events related to any outside forces on the velocity.
		/// </summary>
		public void processFalling()
		{
			var deltaTime = Time.deltaTime;

			var velocity = Vector3.zero;

			var isGround = IsGround;

			// after landing from air, just stop for some time and get strength back.
			if (AvatarStatus.DamageStatus.m_fGroundBoundDelay > 0) {
                AvatarStatus.DamageStatus.m_fGroundBoundDelay -= deltaTime;
                return;
			}

			// simulate physics velocity
			BodyState.DamageVelocity += BodyState.DamageAcceleration * deltaTime;

            // if wallbounce and wall ahead, collidewall
            if (BodyState.DamageVelocity > c_WallBoundThreshold && CollisionDetector.IsImpactWall()) {
				AvatarStatus.FlyState.m_bFlyWallBounded = true;
				ActionScriptController.Act_WallStun();
			   return;
			}

			if (BodyState.DamageVelocity > 0) {
				velocity = BodyState.DamageDirection * (BodyState.DamageVelocity * deltaTime);
			} else {
	            // Once the damage velocity decays to zero or below, it and its acceleration are
	            // both cleared, so a deceleration cannot turn into reverse motion.
	            BodyState.DamageVelocity = BodyState.DamageAcceleration = 0;
			}

            // if slam, just apply slam velocity for ground hit
            if (AvatarStatus.DamageStatus.IsSlamming)
            {
                // A slam jumps straight past the float time and uses the slam speed as its fall
                // speed.
                AvatarStatus.FlyState.m_fFlyNowTime = AvatarStatus.FlyState.m_fFlyFloatTime + deltaTime;
                JumpState.FallVelocity = AvatarStatus.DamageStatus.m_fSlamSpeed;
            }

			// physics falling velocity
			if (!isGround || AvatarStatus.FlyState.m_fFlyNowTime < AvatarStatus.FlyState.m_fFlyFloatTime) { 
				// The airborne branch has three phases: normal falling after the float time, the
				// last step before the float time ends, and rising or floating before that.
				if (AvatarStatus.FlyState.m_fFlyNowTime > AvatarStatus.FlyState.m_fFlyFloatTime) {
                    // if normal falling(springup over)
                    velocity.y = JumpState.FallVelocity * deltaTime
                        + c_FallGravityAcceleration * deltaTime * deltaTime * 0.5f;
                    JumpState.FallVelocity = (JumpState.FallVelocity + c_FallGravityAcceleration * deltaTime) > c_MaxFallingSpeed ? (JumpState.FallVelocity + c_FallGravityAcceleration * deltaTime) : c_MaxFallingSpeed;
				} else if (AvatarStatus.FlyState.m_fFlyNowTime + deltaTime > AvatarStatus.FlyState.m_fFlyFloatTime) {
                    //if nearing the top
                    if (Avatar.Position.y > AvatarStatus.FlyState.m_fFlyFinalHeight) {
                        // Near the top, the character is pulled straight back to the final height
                        // if it has overshot it.
                        velocity.y = AvatarStatus.FlyState.m_fFlyFinalHeight - Avatar.Position.y;
                    } else {
                        velocity.y = (AvatarStatus.FlyState.m_fFlyFinalHeight - AvatarStatus.FlyState.m_fFlyFirstHeight) / AvatarStatus.FlyState.m_fFlyFloatTime * (AvatarStatus.FlyState.m_fFlyFloatTime - AvatarStatus.FlyState.m_fFlyNowTime);
                    }

					JumpState.FallVelocity = 0;

					// The first value is overwritten at once. The fall speed becomes the height
					// climbed over three times the float time.
					JumpState.FallVelocity = (AvatarStatus.FlyState.m_fFlyFinalHeight - AvatarStatus.FlyState.m_fFlyFirstHeight) / (AvatarStatus.FlyState.m_fFlyFloatTime*3f);
				} else {
					//At the top
                    velocity.y = 0;
					// While rising, each step climbs twice the average rate: the height gain over
					// the float time, times dt, times 2.
					velocity.y = (AvatarStatus.FlyState.m_fFlyFinalHeight - AvatarStatus.FlyState.m_fFlyFirstHeight) / AvatarStatus.FlyState.m_fFlyFloatTime * deltaTime * 2f;
					// A positive value marks the rising phase. The animation selection below keys
					// on its sign.
					JumpState.FallVelocity = 1;
				}
                AvatarStatus.FlyState.m_fFlyNowTime += deltaTime;
            } else if (isGround) {
                //if grounded (landed)
                if (JumpState.FallVelocity < 0) {
					AvatarStatus.FlyState.m_bFlyWallBounded = false;
                    AvatarStatus.DamageStatus.m_fSlamSpeed = 0;
                    AvatarStatus.DamageStatus.m_ucDownDamageCount = 0;
                    ActionScriptController.processFallDamage();
					// The value is 2 for AI objects and 3 otherwise.
					AvatarStatus.DamageStatus.m_nDownTime = IsAIObjectType ? 2 : 3;
                    if (AvatarStatus.DamageStatus.IsSlamming) {
                        if (AvatarStatus.DamageStatus.m_fSlamFloatHeight > 0) {
                            // A slam with float height bounces back up at half speed. Example: -20
                            // becomes 10.
                            JumpState.FallVelocity = JumpState.FallVelocity * -0.5f;
                            AvatarStatus.SetFlyValues(Position.y, AvatarStatus.DamageStatus.m_fSlamFloatHeight, AvatarStatus.DamageStatus.m_fSlamFloatTime);
                        } else {
                            // A fall speed of -1 leaves the character in the landed state, so this
                            // branch does not fire again on the next step.
                            JumpState.FallVelocity = -1;
                            ActionScriptController.ActionLocomotionState.MoveSpeed = 0;
                            AvatarStatus.DamageState = eAvatarDamageState.DOWN;
                        }
                        AvatarStatus.DamageStatus.IsSlamming = false;
                        AvatarStatus.DamageStatus.m_fGroundBoundDelay = 0.02f;

                        CollisionDetector.GetGroundContactNormal();

                        JActionChart boundDownChart = ActionScriptController.FindActionChart("BOUND_DOWN");
                        ActionScriptController.ChangeActionChart(boundDownChart != null ? boundDownChart.ActionName : "DOWN2_A", true, 0);
                    } else {
                        ActionScriptController.ActionLocomotionState.MoveSpeed = 0;
                        AvatarStatus.FlyState.m_ucFlyInDamageCount = 0;
                        JumpState.FallVelocity = -1;
                        AvatarStatus.DamageState = eAvatarDamageState.DOWN;
                        ActionScriptController.ChangeActionChart("DAMAGE_THROW2_C", true, 5);
                    }
                    return;
                }
                velocity.y = JumpState.FallVelocity * deltaTime + c_FallGravityAcceleration * deltaTime * deltaTime * 0.5f;
                // The fall speed is capped at -100. Example: -99 plus -56 × 0.02 is -100.12, which
                // clamps to -100.
                JumpState.FallVelocity = (JumpState.FallVelocity + c_FallGravityAcceleration * deltaTime) > c_MaxFallingSpeed ? (JumpState.FallVelocity + c_FallGravityAcceleration * deltaTime) : c_MaxFallingSpeed;
                AvatarStatus.FlyState.m_fFlyNowTime += deltaTime;
            }

			// The computed displacement goes through InputForce. UpdatePosition scales it by that
			// step's magnitude and then clears it.
			InputForce = velocity;

            // Just Animation play
            if (AvatarStatus.DamageStatus.m_bSpining) {
                // if need to spin
                if (JumpState.FallVelocity > 0) {
                    if (ActionScriptController.ActiveActionChart.ActionName != "DAMAGE_THROW3_A") {
                        ActionScriptController.ChangeActionChart("DAMAGE_THROW3_A", true, 0);
                    }
                } else if (JumpState.FallVelocity < 0) {
                    if (ActionScriptController.ActiveActionChart.ActionName != "DAMAGE_THROW3_B") {
                        ActionScriptController.ChangeActionChart("DAMAGE_THROW3_B", true, 3);
                    }
                }
				if (AvatarAnimator.AnimationEnd && ActionScriptController.ActiveActionChart.ActionName == "DAMAGE_THROW3_B") { // Nearly landed while coming down
                    ActionScriptController.ChangeActionChart(ActionScriptController.ActiveActionChart, true, 0);
                }
            } else {
                if (JumpState.FallVelocity > 0) {
                    if (ActionScriptController.ActiveActionChart.ActionName != "DAMAGE_THROW2_A") {
                        ActionScriptController.ChangeActionChart("DAMAGE_THROW2_A", true, 0);
                    }
                } else if (JumpState.FallVelocity < 0) {
                    if (ActionScriptController.ActiveActionChart.ActionName != "DAMAGE_THROW2_B") {
                        ActionScriptController.ChangeActionChart("DAMAGE_THROW2_B", true, 7);
                    }
                }

				if (AvatarAnimator.AnimationEnd && ActionScriptController.ActiveActionChart.ActionName == "DAMAGE_THROW2_B") { // Nearly landed while coming down
					ActionScriptController.ChangeActionChart(ActionScriptController.ActiveActionChart, true, 7);
                }
            }
			// The fall start height is only refreshed while the fall speed is above -1.5, so it
			// keeps the height from which a real fall began.
			SetCurrentFallStartPositionY();
		}

		private void onGrounded(bool grounded)
		{
			if (grounded) {
				if (IsJumpStarted) {
					// The jump has landed.
					jumpStopped(true);
				}
				// Landing resets the repeat count and the applied flag, and records the land time
				// used by the recurrence delay.
				JumpState._repeatedJumpCount = 0;
				JumpState._jumpApplied = false;
				JumpState._landTime = Time.time;
                JumpState._inAirTime = -1;
                JumpState._repeatedJumpRegistered = false;
            } else {
				// Only a fall that is not a jump starts the grace period. During a jump
				// JumpState._inAirTime stays -1.
				if (!IsJumpStarted) {
					// The character has left the ground without jumping.
					JumpState._inAirTime = Time.time;
				}
			}
		}

		//------------------------------------------------------------------------
		public bool StickToMovingPlatform { get { return SettingMovingPlatform.StickToMovingPlatform; } }
		public float MovingPlatformSeperationVelocity { get { return SettingMovingPlatform.MovingPlatformSeperationVelocity; } }
		public float MinHorizontalMovingPlatformStickSpeed { get { return SettingMovingPlatform.MinHorizontalMovingPlatformStickSpeed; } }
		public float MovingPlatformForceDamping { get { return SettingMovingPlatform.MovingPlatformForceDamping; } }

		/// <summary>
		/// Updates the character's position and rotation values based on the moving platform.
		/// </summary>
		private void UpdatePlatformMovement()
		{
			if (MovingPlatform.m_Platform == null) {
				// A grounded character with no platform gets no carried motion. Landing ends the
				// leftover platform drift.
				if (BodyState.IsGround) {
					return;
				}

				// Dampen the movement.
				var damping = SettingMovingPlatform.MovingPlatformForceDamping * (TimeScale * BodyState.m_FramerateDeltaTime);
				// After leaving a platform in the air, the carried motion keeps pushing but decays
				// by 1 + damping per step. The default damping of 0 means it does not decay.
				MovingPlatform.m_PlatformMovement /= 1 + damping;
				PositionPhysics.m_MoveDirection += MovingPlatform.m_PlatformMovement;

				// Dampen the torque.
				MovingPlatform.m_PlatformTorque = Quaternion.RotateTowards(MovingPlatform.m_PlatformTorque, Quaternion.identity, damping);
				RotationalPhysics.m_Torque *= MovingPlatform.m_PlatformTorque;
				return;
			}

			// Determine if the character has stepped off of a platform.
			if (!MovingPlatform.m_GroundedMovingPlatform && !MovingPlatform.m_PlatformOverride) {
				// If the character isn't touching the platform then it is off the platform.
				Vector3 testPosition = m_Transform.position - MovingPlatform.m_Platform.TransformPoint(MovingPlatform.m_PlatformRelativePosition);

				IOrderedEnumerable<RaycastHit> raycastResult = CollisionDetector.BodyColliderCast(testPosition, Vector3.zero, eCollisionGroupMask.CCGM_MOVE_NO_COLLISION).OrderBy(h => h.distance);

				bool foundPlatform = false;
				foreach (RaycastHit hit in raycastResult) {
					if (hit.transform == MovingPlatform.m_Platform) {
						foundPlatform = true;
						break;
					}
				}
				if (!foundPlatform) {
					UpdateMovingPlatformTransform(null, false);
					return;
				}
			}

			// still on the platform.
			// The movement of the character is equal to the difference of the platform's current point and prevoiusly saved point.
			MovingPlatform.m_PlatformMovement = MovingPlatform.m_Platform.TransformPoint(MovingPlatform.m_PlatformRelativePosition) - m_Transform.position;
			PositionPhysics.m_MoveDirection += MovingPlatform.m_PlatformMovement;

			// Cache the velocity for the next update.
			var velocity = MovingPlatform.m_PlatformMovement / (TimeScale * m_DeltaTime);

			// If the multiplied velocity of the platform is greater than the current platform velocity (ie, gravity shouldn't be pulling the character off the moving platform movement)
			// the character may be able to become separated from the platform without the platform leaving the character.
			if (!SettingMovingPlatform.StickToMovingPlatform && velocity.sqrMagnitude < MovingPlatform.m_PlatformVelocity.sqrMagnitude) {
				// A platform that slows down sharply can throw an unstuck character. Above
				// MovingPlatformSeperationVelocity (5 by default), its last movement is added as
				// force.
				if ((velocity - MovingPlatform.m_PlatformVelocity).magnitude > SettingMovingPlatform.MovingPlatformSeperationVelocity) {
					AddForce(MovingPlatform.m_PlatformMovement, 1, false, true);
				}
			}
			MovingPlatform.m_PlatformVelocity = velocity;

			// Look to see if the transform has changed but the controller hasn't moved.
			MovingPlatform.m_PlatformTorque = MathUtility.InverseTransformQuaternion(MovingPlatform.m_Platform.rotation, MovingPlatform.m_PlatformRotationOffset) *
												Quaternion.Inverse(MathUtility.InverseTransformQuaternion(MovingPlatform.m_Platform.rotation, m_Transform.rotation * Quaternion.Inverse(MovingPlatform.m_Platform.rotation)));

			// If the character isn't oriented to the gravity direction then the x and z values of the torque should be cleared.
			if (!SettingPhysics.m_AlignToGravity) {
				var mpTorqueEulers = MathUtility.InverseTransformQuaternion(m_Transform.rotation, MovingPlatform.m_PlatformTorque).eulerAngles;
				// Without gravity alignment only the yaw of the platform's turn is kept, so a
				// tilting platform cannot tip the character over.
				mpTorqueEulers.x = mpTorqueEulers.z = 0;
				MovingPlatform.m_PlatformTorque = MathUtility.TransformQuaternion(m_Transform.rotation, Quaternion.Euler(mpTorqueEulers));
			}

			RotationalPhysics.m_Torque *= MovingPlatform.m_PlatformTorque;
		}

		/// <summary>
		/// Updates the MovingPlatform variables.
		/// </summary>
		/// <param name="hitTransform">The transform that the character is standing on.</param>
		/// <param name="groundUpdate">Was UpdateMovingPlatformTransform called from the ground check or movement script?</param>
		/// <returns>True if the platform transform has been set or cleared.</returns>
		protected virtual bool UpdateMovingPlatformTransform(Transform hitTransform, bool groundUpdate)
		{
			// If the character is already on a platform and that platform is not caused from the movement check the ground state should exit
			// because the ground state can't change the platform variables - the movement can.
			if (MovingPlatform.m_Platform != null && MovingPlatform.m_GroundedMovingPlatform != groundUpdate) {
				return false;
			}

			// The character has stepped on a new platform.
			if (hitTransform != null) {
				// The raycast hit layer may not be on the same layer as the MovingPlatform but it should still be a valid platform.
				if (JUtil.InLayerMask(c_KinematicObjectLayerMask, hitTransform.gameObject.layer)) {
					// The character isn't allowed to stand on two different platforms.
					if (hitTransform != MovingPlatform.m_Platform) {
						// The character is never on two platforms at once. Only the new one is
						// kept.
						SetPlatform(hitTransform,false);
					}
					MovingPlatform.m_GroundedMovingPlatform = groundUpdate;
					return true;
				}
				// If the character has come in contact with a new collider it should be removed from the moving platform.
				else if (MovingPlatform.m_Platform != null) {
					// The platform's motion is handed to the character before detaching, so
					// stepping off keeps momentum.
					TransferPlatformMovement();
					SetPlatform(null, false);
					return true;
				}
			} else if (MovingPlatform.m_Platform != null && hitTransform == null) {
				// Clear the movement if the platform is null and there is an external force.
				if (MovementInput.m_ExternalForce.sqrMagnitude > 0.01f) {
					// When a strong external force is present, platform momentum is dropped on
					// detaching instead of being added.
					MovingPlatform.m_PlatformMovement = Vector3.zero;
					MovingPlatform.m_PlatformTorque = Quaternion.identity;
				}

				TransferPlatformMovement();
				MovingPlatform.m_Platform = null;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets the platform that the character is touching.
		/// </summary>
		/// <param name="platform">The platform to attach to.</param>
        public void SetPlatform(Transform platform)
		{
			SetPlatform(platform, true);
		}

		/// <summary>
		/// Sets the platform that the character is touching.
		/// </summary>
		/// <param name="platform">The platform to attach to.</param>
		/// <param name="platformOverride">Can the character detach from the platform without manual set?</param>
		private void SetPlatform(Transform platform, bool platformOverride)
		{
			MovingPlatform.m_Platform = platform;
			// Override is only kept while a platform is set.
			MovingPlatform.m_PlatformOverride = MovingPlatform.m_Platform != null & platformOverride;

			// Cache the current local point if the character is standing on the platform.
			if (MovingPlatform.m_Platform != null) {

				// When grounded, the anchor is moved down to the ground contact, so the platform
				// is followed at the point of support rather than the character origin.
				var localUp = BodyState.IsGround ? m_Transform.InverseTransformDirection(CollisionHelper.m_GroundRaycastHit.point - CollisionHelper.m_GroundRaycastOrigin + PositionPhysics.m_Up * ColliderSpacing) : Vector3.zero;
				MovingPlatform.m_PlatformRelativePosition = MovingPlatform.m_Platform.InverseTransformPoint(m_Transform.position) + localUp;
				MovingPlatform.m_PlatformRotationOffset = m_Transform.rotation * Quaternion.Inverse(MovingPlatform.m_Platform.rotation);
			} else if (platformOverride) {
				// A platform can be cleared without removing the velocity.
				TransferPlatformMovement();
			}
		}

		/// <summary>
		/// Transfers the platform movement to the character before seperating from the platform.
		/// </summary>
		private void TransferPlatformMovement()
		{
			// Platform movement is added to the throttle, and platform turn is added to the
			// torque, before both are cleared.
			PositionPhysics.m_MotorThrottle += MovingPlatform.m_PlatformMovement;
			RotationalPhysics.m_Torque *= MovingPlatform.m_PlatformTorque;
			MovingPlatform.m_PlatformVelocity = MovingPlatform.m_PlatformMovement = Vector3.zero;
			MovingPlatform.m_PlatformTorque = Quaternion.identity;
		}

		//------------------------------------------------------------------------
		public void UpdateAnimatorParameter()
		{
			// An animation-driven turn is subtracted once, so it is not played again as a turn,
			// then cleared.
			float angle = -GetAngleFromForward(_lastForward) - RootMotionInput.DeltaAngle;
			RootMotionInput.DeltaAngle = 0;
			_lastForward = transform.forward;
			angle *= turnSensitivity * 0.01f;
			// The turn is scaled by sensitivity and divided by the step to get a rate, then
			// clamped to ±1 for the Turn parameter.
			angle = Mathf.Clamp(angle / m_DeltaTime, -1.0f, 1.0f);
			AvatarAnimator.SetFloat("Turn", Mathf.Lerp(AvatarAnimator.GetFloat("Turn"), angle, m_DeltaTime * turnSpeed));


			var a_param = ActionScriptController.ActiveActionChart.AnimatorParameter;
			foreach (var pair in a_param.SingleValues) {
				// Float parameters ease toward the chart values at five times the step. Integer
				// and bool parameters are set at once.
				AvatarAnimator.SetFloat(pair.Key, Mathf.Lerp(AvatarAnimator.GetFloat(pair.Key), pair.Value, m_DeltaTime * 5));
			}
			foreach (var pair in a_param.IntValues) {
				AvatarAnimator.SetInteger(pair.Key, pair.Value);
			}
			foreach (var pair in a_param.BoolValues) {
				AvatarAnimator.SetBool(pair.Key, pair.Value);
			}
		}

		public void UpdateQuarterViewMode(Transform cam, Vector3 inputDirection)
		{

			Vector3 dirVector = cam.rotation * new Vector3(inputDirection.x, 0, inputDirection.y).normalized;

			float angle = GetAngleFromForward(dirVector);
			m_Rigidbody.MoveRotation(Quaternion.AngleAxis(angle * m_DeltaTime * turnSpeed, transform.up) * m_Rigidbody.rotation);

			Vector3 vecBetweenSmooth = Vector3.zero;
			var animationSmoothTime = 0.2f;
			var moveDirectionLerpValue = 3f;

			_moveDirection = Vector3.SmoothDamp(_moveDirection, new Vector3(0, 0, dirVector.magnitude), ref vecBetweenSmooth, animationSmoothTime);
			_moveDirection = Vector3.MoveTowards(_moveDirection, new Vector3(0, 0, dirVector.magnitude), Time.deltaTime * moveDirectionLerpValue);

		}

		protected virtual bool Jump(Vector3 move)
		{
			Vector3 velocity = move * airSpeed;
			velocity += transform.up * jumpPower;

			if (smoothJump) {
				StopAllCoroutines();
				// Only the difference from the current velocity is applied, so the jump reaches
				// the target velocity and does not add to it.
				StartCoroutine(JumpSmooth(velocity - m_Rigidbody.velocity));
			} else {
				m_Rigidbody.velocity = velocity;
			}

			return true;
		}

		private IEnumerator JumpSmooth(Vector3 jumpVelocity)
		{
			int steps = 0;
			int stepsToTake = 3;

			while (steps < stepsToTake) {
				// The change in velocity is spread evenly over three fixed steps.
				m_Rigidbody.AddForce(jumpVelocity / (float)stepsToTake, ForceMode.VelocityChange);
				steps++;
				yield return new WaitForFixedUpdate();
			}
			yield break;
		}
		

		[SerializeField] float turnSensitivity = 0.2f;
		[SerializeField] float turnSpeed = 5;

		private Vector3 _lastForward;
		private Vector3 _moveDirection;

		public void AddDefaultSmoothedBones()
		{
			// Smooth the default bones in the ragdoll.
			Animator animator = gameObject.GetComponent<Animator>();
			// Only humanoid animators are used.
			if (animator == null || !animator.isHuman) {
				return;
			}
			var bones = new List<Transform>();
			AddBone(bones, animator, HumanBodyBones.Spine);
			AddBone(bones, animator, HumanBodyBones.Chest);
			AddBone(bones, animator, HumanBodyBones.Neck);
			AddBone(bones, animator, HumanBodyBones.Head);
			AddBone(bones, animator, HumanBodyBones.LeftShoulder);
			AddBone(bones, animator, HumanBodyBones.LeftUpperArm);
			AddBone(bones, animator, HumanBodyBones.LeftLowerArm);
			AddBone(bones, animator, HumanBodyBones.LeftHand);
			AddBone(bones, animator, HumanBodyBones.RightShoulder);
			AddBone(bones, animator, HumanBodyBones.RightUpperArm);
			AddBone(bones, animator, HumanBodyBones.RightLowerArm);
			AddBone(bones, animator, HumanBodyBones.RightHand);
			// The list is only replaced if the humanoid has at least one of the bones. Otherwise
			// the existing list is kept.
			if (bones.Count > 0) {
				SettingPhysics.SmoothedBones = bones.ToArray();
			}
		}

		private void AddBone(List<Transform> bones, Animator animator, HumanBodyBones bone)
		{
			Transform boneTransform = animator.GetBoneTransform(bone);
			if (boneTransform != null) {
				bones.Add(boneTransform);
			}
		}


		public float ColliderSpacing { get { return 0.01f; } } // The spacing between the character and another collider.
		public float ColliderSpacingSquared { get { return 0.0001f; } } // ColliderSpacing squared.
		public float SlopeLimitSpacing { get { return c_SlopeLimitSpacing; } } // The spacing to add to the SlopeLimit when the character is trying to climb a surface.
		public bool DetectHorizontalCollisions { get { return SettingCollision.DetectHorizontalCollisions; } }
		public bool DetectVerticalCollisions { get { return SettingCollision.DetectVerticalCollisions; } }
		public LayerMask ColliderLayerMask { get { return SettingCollision.ColliderLayerMask; } }
		public int MaxCollisionCount { get { return SettingCollision.MaxCollisionCount; } }
		public int MaxSoftForceFrames { get { return SettingCollision.MaxSoftForceFrames; } }
		public int RotationCollisionCheckCount { get { return SettingCollision.RotationCollisionCheckCount; } }
		public int MaxOverlapIterations { get { return SettingCollision.MaxOverlapIterations; } }
		public bool UsingHorizontalCollisionDetection { get { return (SettingCollision.DetectHorizontalCollisions || SettingCollision.m_ForceHorizontalCollisionDetection) && SettingCollision.m_AllowHorizontalCollisionDetection; } }
		public bool UsingVerticalCollisionDetection { get { return (SettingCollision.DetectVerticalCollisions || SettingCollision.m_ForceVerticalCollisionDetection) && SettingCollision.m_AllowVerticalCollisionDetection; } }

		/// <summary>
		/// Adjusts the horizontal direction to avoid geometry.
		/// </summary>
		private void DeflectHorizontalCollisions()
		{
			JFieldPhysics fieldPhysics = (CurrentField ? CurrentField.FieldPhysics : null);
			if (fieldPhysics == null) {
				return;
			}

			CollisionHelper.m_HorizontalRaycastHit = CollisionHelper.m_BlankRaycastHit;

			// Returns instantly if the character can't walk through collidable objects.
			if (!UsingHorizontalCollisionDetection) {
				return;
			}

			// The platform's own movement is left out of the collision cast and added back at
			// 2259, so walls are only tested against the character's own motion.
			var horizontalMove = PositionPhysics.m_MoveDirection - MovingPlatform.m_PlatformMovement;
			var verticalMove = Vector3.ProjectOnPlane(horizontalMove, PositionPhysics.m_Up);
			// If the character is barely moving horizontally then it is not attempting to move into a wall.
			if (verticalMove.sqrMagnitude < ColliderSpacingSquared) {
				var platformVerticalMove = Vector3.ProjectOnPlane(MovingPlatform.m_PlatformMovement, PositionPhysics.m_Up);
				if (platformVerticalMove.sqrMagnitude < ColliderSpacingSquared) {
					var localHorizontalMove = m_Transform.InverseTransformDirection(horizontalMove);
					// Only vertical collisions need to be resolved.
					localHorizontalMove.x = localHorizontalMove.z = 0;
					PositionPhysics.m_MoveDirection = m_Transform.TransformDirection(localHorizontalMove) + MovingPlatform.m_PlatformMovement;
					return;
				}
			}

			var localPosition = m_Transform.InverseTransformDirection(horizontalMove);

			float vectorMagnitude;

			float penetrationDistance = 0;
			float closestDistanceCoefficient = 0;
			var adjustedMove = Vector3.zero;
			foreach (RaycastHit hitInfo in CollisionDetector.BodyColliderCast(verticalMove, MovingPlatform.m_PlatformMovement, true, eCollisionGroupMask.CCGM_MOVE_NO_COLLISION) ){
				var hit = hitInfo;
				var hitCollider = CollisionDetector.HitResultMap.GetValue(hitInfo);
				// IN PENETRATION
				if (hit.distance == 0) {
					var direction = Vector3.zero;
					fieldPhysics.ComputePenetration(hitCollider, hit.collider, verticalMove, false, SettingCollision.MaxOverlapIterations, out direction);
					if (direction.sqrMagnitude < ColliderSpacingSquared) { // there is no movement
						horizontalMove = Vector3.zero;
						break;
					} 
					// pull the character out since colliders don't match
						penetrationDistance = Mathf.Max(0, verticalMove.magnitude - direction.magnitude - ColliderSpacing);
						horizontalMove = Vector3.ProjectOnPlane(verticalMove.normalized * penetrationDistance, PositionPhysics.m_Up) + PositionPhysics.m_Up * localPosition.y;
					break;
				}
				var hitGameObject = hit.transform.gameObject;
				var hitRigidbody = hitGameObject.GetCachedParentComponent<Rigidbody>();

				// Apply a force to any Rigidbody that the character collides with.
				var pushRigidbody = true;
				if (hitRigidbody != null) {

					float hitRadius = (hitCollider is CapsuleCollider ?
									  (hitCollider as CapsuleCollider).radius * MathUtility.ColliderRadiusMultiplier(hitCollider as CapsuleCollider) :
									  (hitCollider as SphereCollider).radius * MathUtility.ColliderRadiusMultiplier(hitCollider));
					// A Rigidbody that was pushed does not block, so the character does not try to
					// step over it.
					pushRigidbody = !PushRigidbody(hitRigidbody, verticalMove, hit.point, hitRadius);
				}

				// If the character is grounded the character should be able to walk on a slope or step while walking forward, but not be able to climb a vertical wall by walking forward.
				if (IsGround && pushRigidbody)
				{
					var distance = m_Transform.InverseTransformPoint(hit.point);
					// Contacts no higher than MaxStepHeight plus spacing (0.36 with the defaults)
					// may be stepped over.
					if (distance.y <= SettingPhysics.MaxStepHeight + ColliderSpacing)
					{
						CollisionHelper.m_SlopeRay.direction = verticalMove.normalized;
						// The short ray starts 0.11 before the hit and reaches 0.01 past it, on
						// the hit object's layer only. It gets the true surface normal instead of
						// the normal from the capsule's rounded edge.
						CollisionHelper.m_SlopeRay.origin = hit.point - CollisionHelper.m_SlopeRay.direction * (ColliderSpacing + 0.1f);
						RaycastHit temp;
						if (!Physics.Raycast(CollisionHelper.m_SlopeRay, out temp, ColliderSpacing + 0.11f, 1 << hitGameObject.layer,
								QueryTriggerInteraction.Ignore))
						{
							temp = hit;
						}
						fieldPhysics.HitResult = temp;
						// A surface within SlopeLimit plus SlopeLimitSpacing (40.3° by default) is
						// walkable, so it is not treated as a wall.
						if (Vector3.Angle(PositionPhysics.m_Up, fieldPhysics.HitResult.normal) <= SettingPhysics.SlopeLimit + SlopeLimitSpacing)
						{
							continue;
						}

						// Only move the character up if there isn't an obstruction above its head.
						if (!fieldPhysics.SingleCast(hitCollider, verticalMove,
							MovingPlatform.m_PlatformMovement + PositionPhysics.m_Up * (SettingPhysics.MaxStepHeight - ColliderSpacing)))
						{
							// Do a bounds check to make sure the character can be moved over the step.
							distance.y = 0;
							distance = m_Transform.TransformPoint(distance);
							var velocity = distance - m_Transform.position;
							// The step counts as clear only if the body, raised by the step height
							// and pushed half a radius past the contact, overlaps nothing.
							if (fieldPhysics.OverlapCount(hitCollider,
								velocity.normalized * (velocity.magnitude + Radius * 0.5f) + MovingPlatform.m_PlatformMovement + PositionPhysics.m_Up * (SettingPhysics.MaxStepHeight - ColliderSpacing), eCollisionGroupMask.CCGM_MOVE_NO_COLLISION) == 0)
							{
								continue;
							}
						}
					}
				}

				// Horizontal collisions must be resolved.
				var planeNormal = Vector3.ProjectOnPlane(hit.normal, PositionPhysics.m_Up).normalized;
				var thetaPlaneNormal = Vector3.Cross(planeNormal, PositionPhysics.m_Up).normalized;
				var closestPoint = MathUtility.ClosestPointOnCollider(m_Transform, hitCollider, hit.point, horizontalMove, true, false);
				var targetNormal = Vector3.ProjectOnPlane(m_Transform.position - closestPoint, PositionPhysics.m_Up).normalized;
				targetNormal = Vector3.Cross(targetNormal, verticalMove).normalized;

				// If the angle between normal is positive then swap the tanget direction to point right. This will allow the object to slide along a wall rather
				// going in the opposite direction of the wall.
				if (Vector3.Dot(targetNormal, PositionPhysics.m_Up) > 0) {
					thetaPlaneNormal = -thetaPlaneNormal;
				}
				penetrationDistance = Mathf.Min(hit.distance - ColliderSpacing, verticalMove.magnitude);
				// The character can't move if they are directly against a wall.
				if (penetrationDistance < 0.001f || Vector3.Angle(PositionPhysics.m_Up, CollisionHelper.m_GroundRaycastHit.normal) > SettingPhysics.SlopeLimit + SlopeLimitSpacing) {
					penetrationDistance = 0;
				}

				// If the dot product value between the direction of the move and the collider normal is close to 1 then the character is pushing directly into the wall.
				// In this case clear out the vector that is currently being calculated to avoid the CharacterLocomotion become stuck on the wall.
				var friction = Mathf.Clamp01(1 - MathUtility.FrictionValue(hitCollider.material, hitInfo.collider.material, true));
				// The value is 0 when moving straight into the wall and rises toward 1 for
				// glancing moves. With the default curve, 0 gives no slide and 0.1 to 1 gives 1.5
				// times the blocked distance.
				closestDistanceCoefficient = 1 - Vector3.Dot(verticalMove.normalized, -planeNormal);
				adjustedMove = thetaPlaneNormal * (verticalMove.magnitude - penetrationDistance) * SettingPhysics.WallGlideCurve.Evaluate(closestDistanceCoefficient) * friction;
				// A slide no longer than ColliderSpacing is dropped, and the wall is recorded as
				// the horizontal hit.
				if (adjustedMove.magnitude <= ColliderSpacing) {
					adjustedMove = Vector3.zero;
					closestDistanceCoefficient = 0;
					CollisionHelper.m_HorizontalRaycastHit = hitInfo;
				}

				horizontalMove = verticalMove.normalized * penetrationDistance + adjustedMove + PositionPhysics.m_Up * localPosition.y;

				// If the character has bouncy material handles then the character should be propelled off the wall.
				vectorMagnitude = MathUtility.BouncinessValue(hitCollider.material, hitInfo.collider.material);
				if (vectorMagnitude > 0) {
					// A bounce is at least as strong as the current external force, so a bouncy
					// wall never slows a fast impact.
					vectorMagnitude = Mathf.Max(MovementInput.m_ExternalForce.magnitude, vectorMagnitude * SettingPhysics.WallBounceModifier);

					var bounceDirection = Vector3.Reflect(verticalMove, planeNormal);

					AddForce(bounceDirection.normalized * vectorMagnitude, 1, false, true);
				}
				// Only the nearest blocking hit is resolved in this pass.
				break;
			}

			// The character may still need to slide along a wall if there is an obstruction.
			if (closestDistanceCoefficient > 0.0001f) {
				// The sides of the collider need to be checked just like the forward edge was checked.
				foreach (RaycastHit hitInfo in CollisionDetector.BodyColliderCast(adjustedMove, MovingPlatform.m_PlatformMovement, eCollisionGroupMask.CCGM_MOVE_NO_COLLISION).OrderBy(h => h.distance)) {
					var hit = hitInfo;
					var hitCollider = CollisionDetector.HitResultMap.GetValue(hitInfo);

					if (IsGround) {
						var distance = m_Transform.InverseTransformPoint(hit.point);
						if (distance.y > ColliderSpacing && distance.y <= SettingPhysics.MaxStepHeight + ColliderSpacing) {
							var hitGameObject = hit.transform.gameObject;
							CollisionHelper.m_SlopeRay.direction = adjustedMove.normalized;
							CollisionHelper.m_SlopeRay.origin = hit.point - CollisionHelper.m_SlopeRay.direction * (ColliderSpacing + 0.1f);
							RaycastHit temp;
							if (!Physics.Raycast(CollisionHelper.m_SlopeRay, out temp, ColliderSpacing + 0.11f, 1 << hitGameObject.layer,
								QueryTriggerInteraction.Ignore))
							{
								temp = hit;
							}
							fieldPhysics.HitResult = temp;
							if (Vector3.Angle(PositionPhysics.m_Up, fieldPhysics.HitResult.normal) <= SettingPhysics.SlopeLimit + SlopeLimitSpacing)
							{
								continue;
							}

							// Only move the character up if there isn't an obstruction above its head.
							if (!fieldPhysics.SingleCast(hitCollider, adjustedMove,
								MovingPlatform.m_PlatformMovement + PositionPhysics.m_Up * (SettingPhysics.MaxStepHeight - ColliderSpacing)))
							{
								// Do a bounds check to make sure the character can be moved over the step.
								distance.y = 0;
								distance = m_Transform.TransformPoint(distance);
								var velocity = distance - m_Transform.position;
								if (fieldPhysics.OverlapCount(hitCollider,
									velocity.normalized * (velocity.magnitude + Radius * 0.5f) + MovingPlatform.m_PlatformMovement + PositionPhysics.m_Up * (SettingPhysics.MaxStepHeight - ColliderSpacing), eCollisionGroupMask.CCGM_MOVE_NO_COLLISION) == 0)
								{

									continue;
								}
							}
						}
					}

					// The hit direction should be checked against the current direction of movement. Only movement where the vertical collider y position is
					// greater than the horizontal y position should be considered.
					var vectorMagnitudeBetween = (penetrationDistance * Mathf.Cos(Vector3.Angle(verticalMove.normalized, adjustedMove.normalized) * Mathf.Deg2Rad));
					// The slide may go only as far as its own hit allows, after the forward part
					// already travelled, the slide length and spacing. Under 0.001 it is stopped.
					var newDistance = Mathf.Min(hit.distance - vectorMagnitudeBetween - adjustedMove.magnitude - ColliderSpacing, adjustedMove.magnitude);
					if (newDistance < 0.001f || Vector3.Angle(PositionPhysics.m_Up, CollisionHelper.m_GroundRaycastHit.normal) > SettingPhysics.SlopeLimit + SlopeLimitSpacing) {
						newDistance = 0;
						CollisionHelper.m_HorizontalRaycastHit = hit;
					}
					horizontalMove = verticalMove.normalized * penetrationDistance + adjustedMove.normalized * newDistance + PositionPhysics.m_Up * localPosition.y;

					break;
				}
			}
			MoveDirection = horizontalMove + MovingPlatform.m_PlatformMovement;
		}


		/// <summary>
		/// Adjusts the vertical direction to avoid geometry.
		/// </summary>
		private void DeflectVerticalCollisions()
		{
			if (CurrentField == null) {
				return;
			}
			JFieldPhysics fieldPhysics = CurrentField.FieldPhysics;

			// Collision Detection
			var localMove = m_Transform.InverseTransformDirection(PositionPhysics.m_MoveDirection);
			// The object will only move down in the horizontal plane so the collision check can be skipped.
			if (UsingVerticalCollisionDetection && localMove.y > 0) {
				// Only upward moves are checked for ceilings. Downward moves are handled by the
				// ground check.
				var horizontalMove = Vector3.ProjectOnPlane(PositionPhysics.m_MoveDirection - MovingPlatform.m_PlatformMovement, PositionPhysics.m_Up);
				foreach (JCollisionVolume_React volume in CollisionDetector.BodyCollisionVolumes) {
					if (fieldPhysics.SingleCast(volume.Collider, PositionPhysics.m_Up * (localMove.y + ColliderSpacing), horizontalMove)) {
						// The rise is cut to the ceiling distance minus spacing, and never goes
						// below zero.
						localMove.y = Mathf.Max(0, fieldPhysics.HitResult.distance - ColliderSpacing);

						// The external force should be zero'd along the axis. Preserve any force horizontal to the movement axis.
						var localExternalForce = LocalExternalForce;
						// A ceiling hit clears only the vertical external force. Horizontal push
						// is kept.
						localExternalForce.y = 0;
						MovementInput.m_ExternalForce = m_Transform.TransformDirection(localExternalForce);
						PositionPhysics.m_MoveDirection = m_Transform.TransformDirection(localMove);
						localMove = m_Transform.InverseTransformDirection(PositionPhysics.m_MoveDirection);
						break;
					}
				}
			}

			var grounded = CheckGround();

			// Sticking
			localMove = m_Transform.InverseTransformDirection(PositionPhysics.m_MoveDirection);
			var applyGravity = UsingGravity;
			float groundedMonve = 0;
			if (UsingVerticalCollisionDetection && CollisionHelper.m_GroundRaycastHit.distance != 0) {
				// This is the local vertical gap from the collider's bottom to the ground, plus
				// spacing. It is negative when the ground is below.
				groundedMonve = m_Transform.InverseTransformDirection(CollisionHelper.m_GroundRaycastHit.point - CollisionHelper.m_GroundRaycastOrigin).y + ColliderSpacing;
				if (Mathf.Abs(groundedMonve) < 0.0001f) {
					groundedMonve = 0;
				}
				// localMove still want to respect vertical movement if want to pass below stair and step later.
				var platformMovement = MovingPlatform.m_Platform != null ? m_Transform.InverseTransformDirection(MovingPlatform.m_PlatformMovement).y : 0; //local ground (Y)
				// Sticking is skipped while rising faster than SkinWidth (0.08) relative to the
				// platform, so jumps are not pulled back down.
				if ((IsGround || grounded) && localMove.y - platformMovement < SettingBody.SkinWidth) {
					// Stick the character to the ground if the ground move was within the stick amount.
					if (groundedMonve > -ColliderSpacing - (IsGround && SettingMovement.StickToGround ? SettingMovement.Stickiness : 0f))
					{
						localMove.y += groundedMonve;
						// The ground can't be farther away than the ground raycast distance.
						if (localMove.y < -CollisionHelper.m_GroundRaycastHit.distance + platformMovement) {
							// The downward snap never goes past the ground hit distance.
							localMove.y = -CollisionHelper.m_GroundRaycastHit.distance + platformMovement + ColliderSpacing;
						}
						// The character is considered on the ground so there should be no gravity.
						applyGravity = false;
						grounded = true;
					}
				}
			}

			PositionPhysics.m_MoveDirection = m_Transform.TransformDirection(localMove);

			// gravity
			if (applyGravity) {
				// Gravity builds up each step while airborne: 9.81 × 0.02 ≈ 0.196 at 50 Hz with
				// modifier 1. UpdatePosition then scales it by the step magnitude.
				BodyState.m_GravityAmount += -Physics.gravity.y * SettingPhysics.GravityModifier * m_DeltaTime / Time.timeScale;
			} else {
				if (CollisionHelper.m_GroundRaycastHit.rigidbody != null) {
					// Apply a force to the ground object.
					CollisionHelper.m_GroundRaycastHit.rigidbody.AddForceAtPosition(-PositionPhysics.m_Up * (SettingBody.Mass / CollisionHelper.m_GroundRaycastHit.rigidbody.mass + BodyState.m_GravityAmount) / m_DeltaTime,
						m_Transform.position + PositionPhysics.m_MoveDirection, ForceMode.Force);
				}
				// Landing clears the built-up gravity, so the next fall starts from rest.
				BodyState.m_GravityAmount = 0;
			}

			UpdateGroundState(grounded, true);
		}

		/// <summary>
		/// Casts the body colliders along the gravity direction to find the ground below the character.
		/// </summary>
		/// <returns>True if the character is grounded.</returns>
		private bool CheckGround()
		{
			JFieldPhysics fieldPhysics = FieldPhysics;
			CollisionHelper.m_GroundRaycastHit = CollisionHelper.m_BlankRaycastHit;
			var localVerticalMove = m_Transform.InverseTransformDirection(MoveDirection).y;
			var horizontalMove = Vector3.ProjectOnPlane(MoveDirection, -SettingPhysics.GravityDirection);
			var platformVerticalMove = MovingPlatform.m_Platform != null ? m_Transform.InverseTransformDirection(MovingPlatform.m_PlatformMovement).y : 0f;
			var castOffset = horizontalMove + -SettingPhysics.GravityDirection * platformVerticalMove;
			var grounded = false;
			// The cast reaches this step's vertical move plus the step height plus spacing, and
			// adds Stickiness when grounded. That is 0.56 more with the defaults.
			var castDirection = SettingPhysics.GravityDirection * (Mathf.Abs(localVerticalMove) + SettingPhysics.MaxStepHeight + (IsGround && SettingMovement.StickToGround ? SettingMovement.Stickiness : 0f) + ColliderSpacing);
			foreach (RaycastHit hitInfo in CollisionDetector.BodyColliderCast(castDirection, castOffset, true, eCollisionGroupMask.CCGM_MOVE_NO_COLLISION)) {
				var hit = hitInfo;
				var hitCollider = CollisionDetector.HitResultMap.GetValue(hitInfo);
				// IN PENETRATION
				if (hit.distance == 0) {
					if (!UsingVerticalCollisionDetection) {
						continue;
					}

					// The character may be able to step over the overlapping collider.
					var canStep = false;
					if (UsingHorizontalCollisionDetection && horizontalMove.sqrMagnitude >= 0.000001f) {
						var platformHorizontalMove = Vector3.ProjectOnPlane(MovingPlatform.m_PlatformMovement, PositionPhysics.m_Up);
						if (fieldPhysics.SingleCast(hitCollider, horizontalMove, platformHorizontalMove)) {
							if (m_Transform.InverseTransformPoint(fieldPhysics.HitResult.point).y <= SettingPhysics.MaxStepHeight + ColliderSpacing &&
								fieldPhysics.OverlapCount(hitCollider, horizontalMove + platformHorizontalMove + PositionPhysics.m_Up * (SettingPhysics.MaxStepHeight - ColliderSpacing), eCollisionGroupMask.CCGM_MOVE_NO_COLLISION) == 0) {
								canStep = true;
							}
						}
					}

					var direction = Vector3.zero;
					// Blocking needs penetration in both cast modes. A single failed test is not
					// enough to cancel the move.
					var blocked = !canStep && UsingHorizontalCollisionDetection && fieldPhysics.ComputePenetration(hitCollider, hit.collider, castOffset, true, SettingCollision.MaxOverlapIterations, out direction);
					if (blocked) {
						blocked = fieldPhysics.ComputePenetration(hitCollider, hit.collider, castOffset, false, SettingCollision.MaxOverlapIterations, out direction);
					}
					if (blocked) {
						// A blocked overlap cancels the whole move for this step.
						MoveDirection = Vector3.zero;
						break;
					}

					var localDirection = m_Transform.InverseTransformDirection(direction);
					var groundCastDirection = SettingPhysics.GravityDirection * (SettingPhysics.MaxStepHeight + ColliderSpacing);
					if (!UsingHorizontalCollisionDetection && Mathf.Abs(localDirection.y) <= 0.001f &&
						!fieldPhysics.SingleCast(hitCollider, groundCastDirection, Vector3.ProjectOnPlane(MoveDirection, -SettingPhysics.GravityDirection) + m_Transform.up * (SettingPhysics.MaxStepHeight + ColliderSpacing))) {
						continue;
					}

					// Pushing the character out of the ground cancels the vertical external force.
					if (localDirection.y > 0) {
						// Being pushed out upward cancels the vertical external force, so it
						// cannot drive the body back into the ground.
						var localExternalForce = m_Transform.InverseTransformDirection(MovementInput.m_ExternalForce);
						localExternalForce.y = 0;
						MovementInput.m_ExternalForce = m_Transform.TransformDirection(localExternalForce);
					}
					if (localDirection.y < 0) {
						// Push-outs that would move the character down are ignored. Only upward
						// correction is applied.
						localDirection.y = 0;
					}
					MoveDirection += m_Transform.TransformDirection(localDirection);

					// Find the actual ground surface below the adjusted position.
					if (!fieldPhysics.SingleCast(hitCollider, groundCastDirection, Vector3.ProjectOnPlane(MoveDirection, -SettingPhysics.GravityDirection) + m_Transform.up * (SettingPhysics.MaxStepHeight + ColliderSpacing))) {
						break;
					}
					hit = fieldPhysics.HitResult;
				}

				CollisionHelper.m_GroundRaycastHit = hit;
				CollisionHelper.m_GroundRaycastOrigin = MathUtility.ClosestPointOnCollider(m_Transform, hitCollider, CollisionHelper.m_GroundRaycastHit.point, PositionPhysics.m_MoveDirection, false, true);
				var groundOffset = m_Transform.InverseTransformDirection(CollisionHelper.m_GroundRaycastHit.point - CollisionHelper.m_GroundRaycastOrigin);
				var magnitude = TimeScale * Time.timeScale * m_DeltaTime;
				// Grounded means the gap, less this step's upward external displacement, is within
				// SkinWidth (0.08). An upward external force can lift the character off the ground
				// even while touching it.
				grounded = groundOffset.y - LocalExternalForce.y * magnitude >= -SettingBody.SkinWidth;
				break;
			}

			// Update the moving platform if the ground transform has changed.
			if (grounded != IsGround || CollisionHelper.m_GroundRaycastHit.transform != CollisionHelper.m_GroundHitTransform) {
				var groundTransform = grounded ? CollisionHelper.m_GroundRaycastHit.transform : null;
				if (groundTransform != CollisionHelper.m_GroundHitTransform) {
					CollisionHelper.m_GroundHitTransform = groundTransform;
					if (!MovingPlatform.m_PlatformOverride) {
						UpdateMovingPlatformTransform(CollisionHelper.m_GroundHitTransform, true);
					}
				}
			}

			UpdateSlopeFactor();
			return grounded;
		}

		/// <summary>
		/// Updates the extra acceleration that is applied based on the current slope.
		/// </summary>
		protected virtual void UpdateSlopeFactor()
		{
			if (!IsGround || !UsingVerticalCollisionDetection) {
				BodyState.m_SlopeFactor = 1;
				return;
			}

			// The factor is 1 + (1 - angle/90), where the angle is between the ground normal and
			// the throttle. On flat ground the angle is 90, which gives 1. Downhill gives less
			// than 90 (60° gives 1.333), and uphill gives more (120° gives 0.667).
			BodyState.m_SlopeFactor = 1 + (1 - Vector3.Angle(CollisionHelper.m_GroundRaycastHit.normal, PositionPhysics.m_MotorThrottle) / 90);
			// Values within 0.01 of 1 are snapped to 1, so near-flat ground does not change
			// acceleration.
			if (Mathf.Abs(1 - BodyState.m_SlopeFactor) < 0.01f) {
				BodyState.m_SlopeFactor = 1;
				return;
			}

			if (BodyState.m_SlopeFactor > 1) {
				// Moving down the slope.
				BodyState.m_SlopeFactor = MotorSlopeForceDown / BodyState.m_SlopeFactor;
				return;
			}
			// Moving up the slope.
			BodyState.m_SlopeFactor *= MotorSlopeForceUp;
		}

		/// <summary>
		/// Updates the grounded state and the maximum height reached while in the air.
		/// </summary>
		/// <param name="grounded">Is the character grounded?</param>
		/// <param name="sendEvents">Should the grounded and land events be sent?</param>
		/// <returns>True if the grounded state changed.</returns>
		protected virtual bool UpdateGroundState(bool grounded, bool sendEvents)
		{
			var changed = false;
			if (IsGround != grounded) {
				IsGround = grounded;
				changed = true;
			}

			if (changed) {
				if (sendEvents) {
					JEventHandler.ExecuteEvent<bool>(gameObject, "OnCharacterGrounded", IsGround);
				}
				if (IsGround) {
					// Notify the landing with the height that the character has fallen.
					if (sendEvents && SettingBody.m_MaxHeight != float.NegativeInfinity) {
						// Fall height is the peak height minus the height of the landing point,
						// both measured from the peak position along local up.
						var fallHeight = SettingBody.m_MaxHeight - m_Transform.InverseTransformDirection(m_Transform.position - SettingPhysics.m_MaxHeightPosition).y;
						JEventHandler.ExecuteEvent<float>(gameObject, "OnCharacterLand", fallHeight);
					}
				} else {
					// Leaving the ground starts height tracking from the take-off point.
					SettingPhysics.m_MaxHeightPosition = m_Transform.position;
					SettingBody.m_MaxHeight = float.NegativeInfinity;
				}
			} else if (!IsGround && UsingGravity) {
				// Track the maximum height reached while in the air.
				var height = m_Transform.InverseTransformDirection(m_Transform.position - SettingPhysics.m_MaxHeightPosition).y;
				if (height > SettingBody.m_MaxHeight) {
					SettingPhysics.m_MaxHeightPosition = m_Transform.position;
					SettingBody.m_MaxHeight = height;
				}
			}
			return changed;
		}

		/// <summary>
		/// Can the collider collide with another object when the character rotates?
		/// </summary>
		/// <param name="collider">The collider to check.</param>
		/// <returns>True if the collider is offset from the rotation axis.</returns>
		private bool CanCauseRotationCollision(Collider collider)
		{
			Vector3 localOffset;
			if (collider is CapsuleCollider) {
				var capsuleCollider = collider as CapsuleCollider;
				localOffset = m_Transform.InverseTransformDirection(collider.transform.TransformPoint(capsuleCollider.center) - m_Transform.position);
				// Any offset from the up axis larger than 0.0001 in local x or z means turning
				// moves the collider.
				if (Mathf.Abs(localOffset.x) > 0.0001f || Mathf.Abs(localOffset.z) > 0.0001f) {
					return true;
				}

				// The capsule may not be aligned with the rotation axis.
				Vector3 endCap1, endCap2;
				MathUtility.CapsuleColliderEndCaps(capsuleCollider, capsuleCollider.transform.position, capsuleCollider.transform.rotation, out endCap1, out endCap2);
				// An off-axis tilt is found from the end caps. A tilted capsule sweeps space even
				// when its centre lies on the axis.
				localOffset = m_Transform.InverseTransformDirection(endCap1 - endCap2);
			} else {
				localOffset = m_Transform.InverseTransformDirection(collider.transform.TransformPoint((collider as SphereCollider).center) - m_Transform.position);
			}

			if (Mathf.Abs(localOffset.x) > 0.0001f || Mathf.Abs(localOffset.z) > 0.0001f) {
				return true;
			}
			return false;
		}

		//------------------------------------------------------------------------

		/// <returns>The character mass.</returns>
		public float Mass { get { return SettingBody.Mass; } }

		/// <returns>The skin width.</returns>
		public float SkinWidth { get { return SettingBody.SkinWidth; } }

		/// <returns>The slope limit of the character.</returns>
		public float SlopeLimit { get { return SettingPhysics.SlopeLimit; } }

		/// <returns>The max step height of the character.</returns>
		public float MaxStepHeight { get { return SettingPhysics.MaxStepHeight; } }

		/// <returns>How fast should external movement die off?</returns>
		public float ExternalForceDamping { get { return SettingPhysics.ExternalForceDamping; } }

		/// <returns>How fast should external movement die off if the character is in the air?</returns>
		public float ExternalForceAirDamping { get { return SettingPhysics.ExternalForceAirDamping; } }

		/// <returns>Is gravity applied to the character?</returns>
		public bool UseGravity { get { return SettingPhysics.UseGravity; } }

		/// <returns>The current gravity direction.</returns>
		public Vector3 GravityDirection { get { return SettingPhysics.GravityDirection; } }

		/// <returns>The amount to modify the gravity by.</returns>
		public float GravityModifier { get { return SettingPhysics.GravityModifier; } }

		/// <returns>The curve that describes how forceful the character should be pushed off a wall depending on the move/normal dot product.</returns>
		public AnimationCurve WallGlideCurve { get { return SettingPhysics.WallGlideCurve; } }

		/// <returns>The amount to modifier for pushing of the wall dependent on the bounciness of the material.</returns>
		public float WallBounceModifier { get { return SettingPhysics.WallBounceModifier; } }

		/// <returns>Is gravity applied to the character?</returns>
		public bool UsingGravity { get { return (SettingPhysics.UseGravity || SettingMovement.m_ForceUseGravity) && SettingMovement.m_AllowUseGravity; } }

		/// <returns>When a character is moved with a KinematicObject, the index of the KinematicObject.</returns>
		public int KinematicObjectIndex { get { return SettingPhysics.m_KinematicObjectIndex; } set { SettingPhysics.m_KinematicObjectIndex = value; } }

		// Places the character on the ground when it is first spawned.
		public bool SetGroundHeight()
		{
			var pos = LocalPosition;
			// The search uses a range of 0.5 from the current local position. If no ground is
			// found, the position is unchanged.
			if (CurrentField.GetGroundPosition(ref pos, 0.5f))
			{
				LocalPosition = pos;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Applies the specified force to the legacey version of this class - delegate to the new AddForce method.
		/// </summary>
		/// <param name="force">The amount of force to apply (in the world direction).</param>
		public void AddForce(Vector3 force)
		{
			AddForce(force, 1, true, true);
		}

		/// <summary>
		/// Applies the specified force to the legacey version of this class - delegate to the new AddForce method.
		/// </summary>
		/// <param name="force">The amount of force to apply (in the world direction).</param>
		/// <param name="frames">Over how many frames should the force be applied (used for pushes).</param>
		public void AddForce(Vector3 force, int frames)
		{
			AddForce(force, frames, true, true);
		}

		/// <summary>
		/// Apply the external force to the transform CharacterForce.OnMove.
		/// </summary>
		/// <param name="force">The amount of force to apply (in the world direction).</param>
		/// <param name="frames">Over how many frames should the force be applied (used for pushes).</param>
		/// <param name="scaleByMass">Should the force be scaled by the Character Mass?</param>
		/// <param name="scaleByTime">Should the force be scaled by the Time.deltaTime and TimeScale?</param>
		public void AddForce(Vector3 force, int frames, bool scaleByMass, bool scaleByTime)
		{
			// A force scaled by mass gets smaller as Mass grows. With the default 100, a force of
			// 50 becomes 0.5.
			if (scaleByMass) {
				force /= SettingBody.Mass;
			}

			// Soft forces are applied over a number of frames
			if (frames > 1) {
				AddSoftForce(force, frames, scaleByTime);
			} else {
				AddExternalForce(force, scaleByTime);
			}
		}

		/// <summary>
		/// Applies the specified force to the character CharacterForce.OnMove.
		/// </summary>
		/// <param name="force">The amount of force to apply (in the world direction).</param>
		private void AddExternalForce(Vector3 force)
		{
			AddExternalForce(force, true);
		}

		/// <summary>
		/// Applies the specified force to the character.
		/// </summary>
		/// <param name="force">The amount of force to apply (in the world direction).</param>
		/// <param name="scaleByTime">Should the force be scaled by the Time.deltaTime and TimeScale?</param>
		private void AddExternalForce(Vector3 force, bool scaleByTime)
		{
			if (scaleByTime) {
				var magnitude = TimeScale * Time.timeScale;
				// Only slowed time boosts the force, so that it still amounts to the same push.
				// Example: TimeScale 0.5 with Time.timeScale 1 doubles the force. A magnitude of 1
				// or more leaves it unchanged.
				if (magnitude < 1) { // Prevent characters from accelerating when TimeScale < 1
					force /= magnitude;
				}
			}
			MovementInput.m_ExternalForce += force;
		}

		/// <summary>
		/// Applies the specified force to the character CharacterForce.OnMove.
		/// </summary>
		/// <param name="force">The amount of force to apply (in the world direction).</param>
		/// <param name="frames">Over how many frames should the force be applied (used for pushes).</param>
		private void AddSoftForce(Vector3 force, float frames)
		{
			AddSoftForce(force, frames, true);
		}

		/// <summary>
		/// Applies the specified force to the character.
		/// </summary>
		/// <param name="force">The amount of force to apply (in the world direction).</param>
		/// <param name="frames">Over how many frames should the force be applied (used for pushes).</param>
		/// <param name="scaleByTime">Should the force be scaled by the Time.deltaTime and TimeScale?</param>
		private void AddSoftForce(Vector3 force, float frames, bool scaleByTime)
		{
			// Clamp to 1..MaxSoftForceFrames so the queue below never writes past the array made
			// in Awake. One share is applied now and frames-1 shares are queued. Example: force 10
			// over 5 frames with a magnitude of 1 gives 2 now and 2 in each of slots 0..3.
			frames = Mathf.Clamp(frames, 1, SettingCollision.MaxSoftForceFrames);
			AddExternalForce(force / frames, scaleByTime);

			float magnitude = scaleByTime ? TimeScale * Time.timeScale : 1;

			// Queued shares are divided by the time magnitude every time scaleByTime is set,
			// whether or not it is below 1. They are later added through AddExternalForce with
			// scaleByTime false, so they are scaled only here.
			for (int i = 0; i < (int)Mathf.RoundToInt(frames) - 1; i++) {
				BodyState.m_SoftForceFrames[i] += force / (frames * magnitude);
			}
		}

		/// <summary>
		/// Applies a relative world force or impulse to the rigidbody based on the specified force.
		/// </summary>
		/// <param name="force">The amount of force to apply, in the character's own axes.</param>
		public void AddRelativeForce(Vector3 force)
		{
			AddRelativeForce(force, 1);
		}

		/// <summary>
		/// Applies a relative world force or impulse to the rigidbody based on the specified force.
		/// </summary>
		/// <param name="force">The amount of force to apply, in the character's own axes.</param>
		/// <param name="frames">Over how many frames should the force be applied (used for pushes).</param>
		public void AddRelativeForce(Vector3 force, int frames)
		{
			AddRelativeForce(force, frames, true, true);
		}

		/// <summary>
		/// Applies a relative world force or impulse to the rigidbody based on the specified force.
		/// </summary>
		/// <param name="force">The amount of force to apply, in the character's own axes.</param>
		/// <param name="frames">Over how many frames should the force be applied (used for pushes).</param>
		/// <param name="scaleByMass">Should the force be scaled by the Character Mass?</param>
		/// <param name="scaleByTime">Should the force be scaled by the Time.deltaTime and TimeScale?</param>
		public void AddRelativeForce(Vector3 force, int frames, bool scaleByMass, bool scaleByTime)
		{
			force = m_Transform.TransformDirection(force);
			AddForce(force, frames, scaleByMass, scaleByTime);
		}

		/// <summary>
		/// Pushes the specified Rigidbody.
		/// </summary>
		/// <param name="targetRigidbody">The Rigidbody that needs to be pushed.</param>
		/// <param name="moveDirection">The direction that the rigidbody should be pushed.</param>
		/// <param name="point">The point that the character collides with the Rigidbody.</param>
		/// <param name="radius">The radius of the character.</param>
		/// <returns>True if the Rigidbody was pushed.</returns>
		protected virtual bool PushRigidbody(Rigidbody targetRigidbody, Vector3 moveDirection, Vector3 point, float radius)
		{
			// don't do anything if the rigidbody is kinematic
			if (targetRigidbody.isKinematic) {
				return false;
			}
			// scale the force with the mass of the character and the rigidbody.
			targetRigidbody.AddForceAtPosition(moveDirection / m_DeltaTime * (SettingBody.Mass / targetRigidbody.mass) * 0.01f, point, ForceMode.VelocityChange);
			// the push was applied if the velocity is greater than a very small amount.
			return targetRigidbody.velocity.sqrMagnitude > 0.1f;
		}



		public JAvatarMovementSequence MovementSequence
		{
			get { return _movementSequence; }
			set { _movementSequence = value; }
		}

		public void PlayDamageMovementSequence(Vector3 attackPosition, float physicalPower, float duration, bool lookAtAttacker, Ease easeType = Ease.OutExpo)
		{
		}

		protected JAvatarMovementResult updateMovementSequence()
		{
			JAvatarMovementResult movement_result = null;
			if (MovementSequence != null) {
				JAvatarMovementResult temp = MovementSequence.Update(Time.fixedDeltaTime);
				// A finished sequence is cleared, but the result of its last update is still
				// applied this step.
				if (MovementSequence.IsFinish) {
					MovementSequence = null;
				}

				if (temp != null) {
					if (movement_result == null) {
						movement_result = temp;
					} else {
						movement_result._velocity += temp._velocity;
						if (movement_result._pass_type > temp._pass_type) {
							movement_result._pass_type = temp._pass_type;
						}

						if (movement_result._col_type > temp._col_type) {
							movement_result._col_type = temp._col_type;
						}
					}
				}
			}

			return movement_result;
		}
		


		protected void applyMovementSequence(JAvatarMovementResult movement_result)
		{
			if (movement_result == null) {
				return;
			}

			// The sequence velocity is added as a one-frame force scaled by both mass and time.
			AddForce(movement_result._velocity);
		}
		public void SetMovementSequence(Vector3 movement)
		{ 
		}

		//------------------------------------------------------------------------
		public void SetRotationCalcEnable(bool bRotationCalc)
		{
		}

		public void RPCMulticast_AvatarPosition(Vector3 position, Quaternion rotation)
		{
		}

		public virtual void RPCMulticast_Force_Movement(long guid, Vector3 control_position, Vector3 control_direction, float range)
		{
		}

		public virtual void RPCMulticast_Force_Rotation(Quaternion control_direction)
		{
		}

		//------------------------------------------------------------------------

		public void RPCMulticast_SetPlayerPos(JMESSAGE_SET_PLAYER_POS netdata)
		{
		}
	}
}
