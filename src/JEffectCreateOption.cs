using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// How JEffectManager spawns an effect. With a parent (ParentTM, or the OwnerPawn's child
    /// named BoneName) Position and Rotation are local to it; without one they are world values.
    /// The projectile fields are read only by LaunchProjectileAsync.
    /// </summary>
    public class JEffectCreateOption
    {
        public string EffectName;
        public Vector3 Position = Vector3.zero;
        public Quaternion Rotation = Quaternion.identity;
        /// <summary>
        /// A zero scale (never set) keeps the prefab's own scale.
        /// </summary>
        public Vector3 Scale = Vector3.one;
        public JPawn OwnerPawn;
        public string BoneName;
        public bool bAttachCharacter;
        public Transform ParentTM;
        public eEffectPoolLevel PoolLevel = eEffectPoolLevel.Stage;
        /// <summary>
        /// Seconds until the effect is destroyed; 0 or less keeps it until destroyed by hand.
        /// </summary>
        public float Duration;
        public float AnimationSpeed = 1.0f;
        public object CustomData;
        public EFF_COMMAND eCommand = EFF_COMMAND.EFF_CMD_START;
        public EFF_ADD_TYPE eAddType = EFF_ADD_TYPE.EFF_ADD_STAY;

        // projectile
        public eProjectileMovementType ProjectileMovementType = eProjectileMovementType.None;
        public Vector3 TargetPosition;
        public Transform TargetTransform;
        public float MoveSpeed;
        /// <summary>
        /// Degrees per second around each axis, for the Rotating movement type.
        /// </summary>
        public Vector3 RotatingMovementSpeed;
        public bool RotatingMovementWorld;
    }
}
