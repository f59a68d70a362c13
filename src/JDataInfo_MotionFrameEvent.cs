using System;
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// One row of the motion frame-event table: at frame _event_frame of animation _anim_name, an
    /// event of _event_type fires. Only the fields of that type's group are read; see
    /// JAnimatorEventStamp.AddAllEvents.
    /// </summary>
    [Serializable]
    public class JDataInfo_MotionFrameEvent
    {
        public string _anim_name;
        /// <summary>
        /// Frame number in the clip; the stamp turns it into seconds at the clip's frame rate.
        /// </summary>
        public int _event_frame;
        public eFrameEventType _event_type;

        // Effect
        public string _effect_name;
        /// <summary>
        /// Socket name; when set, the effect is attached to that socket.
        /// </summary>
        public string _paramOption;
        /// <summary>
        /// Offset along the pawn's right, up and forward axes, and Euler angles in degrees.
        /// </summary>
        public Vector3 _relative_position;
        public Vector3 _relative_rotation;

        // Projectile (an effect launched by JEffectManager.LaunchProjectileAsync)
        public eProjectileMovementType _projectileMovementType;
        /// <summary>
        /// Units per second.
        /// </summary>
        public float _projectileSpeed;

        // Sound
        public string _sound_name;
        public float _sound_volume;
        public float _min_distance;
        public float _max_distance;

        // Camera
        public int _camera_shake_type;

        // Collision
        public bool _collision_volume_use;
        public int _collision_id;
        public float _collision_power;
        /// <summary>
        /// In frames, like _event_frame.
        /// </summary>
        public int _collisionDuration;
        public float _collisionHitDelay;
        public float _collisionReactDelay;

        // Movement
        public string _movement_sequence;

        // LookAtTarget
        public float MaxLookAtAngle;
        public bool LookAtSmooth;

        // MotionTrail: "key:value#key:value..."
        public string _motion_trail_data;

        // ExecuteEvent
        public string _event_name;
    }
}
