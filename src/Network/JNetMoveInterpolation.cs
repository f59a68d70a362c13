using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Smooths a remote pawn's movement between network updates (JPawnRemoteController._movement).
    /// Each SetSyncTransform starts a move from the current smoothed pose to the received one,
    /// spread over the time that passed since the update before. Position and Rotation give the
    /// smoothed pose; with UsingDirectTransform the GameObject's transform follows it directly.
    /// </summary>
    public class JNetMoveInterpolation : MonoBehaviour
    {
        public enum eInterpolationType
        {
            /// <summary>
            /// Over the time between two updates.
            /// </summary>
            Time,
        }

        public enum eRotationType
        {
            /// <summary>
            /// Spherical interpolation of the whole rotation.
            /// </summary>
            Quaternion,
        }

        /// <summary>
        /// Limits of the time one move is spread over, in seconds.
        /// </summary>
        public const float MinInterval = 0.02f;
        public const float MaxInterval = 1.0f;

        public eInterpolationType InterpolationType = eInterpolationType.Time;
        public eRotationType RotationType = eRotationType.Quaternion;
        public bool UsingDirectTransform;

        protected Vector3 _startPosition;
        protected Quaternion _startRotation = UnityEngine.Quaternion.identity;
        protected Vector3 _targetPosition;
        protected Quaternion _targetRotation = UnityEngine.Quaternion.identity;
        protected float _lastSyncTime = -1f;
        protected float _interval = MinInterval;
        protected float _elapsed;
        protected bool _hasTarget;

        public Vector3 Position { get; protected set; }
        public Quaternion Rotation { get; protected set; } = UnityEngine.Quaternion.identity;

        /// <summary>
        /// Adds (or finds) the interpolator on go, starting from go's current pose.
        /// </summary>
        public static JNetMoveInterpolation Make(GameObject go, eInterpolationType interpolationType, eRotationType rotationType, bool usingDirectTransform = false)
        {
            var interpolation = go.GetComponent<JNetMoveInterpolation>();
            if (interpolation == null)
            {
                interpolation = go.AddComponent<JNetMoveInterpolation>();
            }
            interpolation.InterpolationType = interpolationType;
            interpolation.RotationType = rotationType;
            interpolation.UsingDirectTransform = usingDirectTransform;
            interpolation.Position = go.transform.position;
            interpolation.Rotation = go.transform.rotation;
            return interpolation;
        }

        /// <summary>
        /// A received pose. With immediately (or for the first one) the pose is taken at once.
        /// </summary>
        public void SetSyncTransform(Vector3 position, Quaternion rotation, bool immediately = false)
        {
            float now = UnityEngine.Time.time;
            if (immediately || !_hasTarget)
            {
                Position = position;
                Rotation = rotation;
                _elapsed = _interval;
            }
            else
            {
                _interval = Mathf.Clamp(now - _lastSyncTime, MinInterval, MaxInterval);
                _elapsed = 0f;
            }
            _startPosition = Position;
            _startRotation = Rotation;
            _targetPosition = position;
            _targetRotation = rotation;
            _lastSyncTime = now;
            _hasTarget = true;
            apply();
        }

        public virtual void Update()
        {
            if (!_hasTarget)
            {
                return;
            }
            _elapsed += UnityEngine.Time.deltaTime;
            float t = Mathf.Clamp01(_elapsed / _interval);
            Position = Vector3.Lerp(_startPosition, _targetPosition, t);
            Rotation = UnityEngine.Quaternion.Slerp(_startRotation, _targetRotation, t);
            apply();
        }

        private void apply()
        {
            if (UsingDirectTransform)
            {
                transform.position = Position;
                transform.rotation = Rotation;
            }
        }
    }
}
