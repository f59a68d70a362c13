using System.Collections;
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// An effect object spawned by JEffectManager. It keeps the option it was made with, can be
    /// given a life time, and can fly as a projectile toward a target.
    /// </summary>
    public class JEffect : JEntity
    {
        protected JEffectCreateOption _createOption;
        protected int _lifeTimeVersion;
        protected Coroutine _projectileRoutine;

        /// <summary>
        /// Seconds an effect that times itself plays for; _playTime is its clock and _pause holds it.
        /// </summary>
        public float AutoDestroyTime = 2f;
        protected float _playTime;
        protected bool _pause;

        public JEffectCreateOption CreateOption => _createOption;
        public JPawn OwnerPawn => _createOption?.OwnerPawn;
        public object CustomData => _createOption?.CustomData;
        public float AnimationSpeed => _createOption != null ? _createOption.AnimationSpeed : 1.0f;
        public Vector3 TargetPosition => _createOption != null ? _createOption.TargetPosition : Position;

        public virtual void OnEnable()
        {
        }

        /// <summary>
        /// One fixed step of the effect's own motion; effects that move by themselves override it.
        /// </summary>
        public virtual void FixedUpdate()
        {
        }

        /// <summary>
        /// Called once the effect is placed. False tells the manager the effect is not usable.
        /// </summary>
        public virtual bool OnInitialized()
        {
            return true;
        }

        public bool Initialize(JEffectCreateOption option)
        {
            _createOption = option;
            if (option.Duration > 0)
            {
                SetDestoryTime(option.Duration, true);
            }
            return OnInitialized();
        }

        /// <summary>
        /// Destroys the effect after lifeTime seconds of scaled time. With restart, a timer set
        /// before is dropped; without it, the earlier timer still runs as well.
        /// </summary>
        public void SetDestoryTime(float lifeTime, bool restart)
        {
            if (restart)
            {
                ++_lifeTimeVersion;
            }
            int version = _lifeTimeVersion;
            DelayRun(lifeTime, () =>
            {
                if (!restart || version == _lifeTimeVersion)
                {
                    Destroy();
                }
            });
        }

        /// <summary>
        /// Moves the effect and turns it along direction (a zero direction keeps the rotation).
        /// </summary>
        public void UpdatePosition(Vector3 position, Vector3 direction)
        {
            Position = position;
            if (direction.sqrMagnitude > 0.000001f)
            {
                Rotation = Quaternion.LookRotation(direction);
            }
        }

        /// <summary>
        /// Starts flying by the option's movement type at MoveSpeed (units per second). The
        /// effect is destroyed when it reaches the target. None stays where it is.
        /// </summary>
        public void Launch(JEffectCreateOption option)
        {
            _createOption = option;
            if (_projectileRoutine != null)
            {
                StopCoroutine(_projectileRoutine);
            }
            _projectileRoutine = StartCoroutine(coroutine_projectile(option));
        }

        private Vector3 projectileTarget(JEffectCreateOption option)
        {
            if (option.ProjectileMovementType == eProjectileMovementType.TargetTracking && option.TargetTransform != null)
            {
                return option.TargetTransform.position;
            }
            return option.TargetPosition;
        }

        private IEnumerator coroutine_projectile(JEffectCreateOption option)
        {
            if (option.ProjectileMovementType == eProjectileMovementType.None || option.MoveSpeed <= 0)
            {
                yield break;
            }

            Vector3 start = Position;
            float travelled = 0;
            // A parabola rises to a quarter of its horizontal length at the middle.
            float arcHeight = (option.TargetPosition - start).magnitude * 0.25f;
            while (true)
            {
                float step = option.MoveSpeed * Time.deltaTime;
                Vector3 target = projectileTarget(option);
                Vector3 prev = Position;
                Vector3 next;
                bool arrived;

                if (option.ProjectileMovementType == eProjectileMovementType.Parabola)
                {
                    Vector3 line = target - start;
                    float length = line.magnitude;
                    travelled += step;
                    float t = length > 0 ? Mathf.Clamp01(travelled / length) : 1;
                    next = start + line * t + Vector3.up * (4 * arcHeight * t * (1 - t));
                    arrived = t >= 1;
                }
                else
                {
                    Vector3 toTarget = target - prev;
                    arrived = toTarget.magnitude <= step;
                    next = arrived ? target : prev + toTarget.normalized * step;
                }

                if (option.ProjectileMovementType == eProjectileMovementType.Rotating)
                {
                    Position = next;
                    Quaternion spin = Quaternion.Euler(option.RotatingMovementSpeed * Time.deltaTime);
                    Rotation = option.RotatingMovementWorld ? spin * Rotation : Rotation * spin;
                }
                else
                {
                    UpdatePosition(next, next - prev);
                }

                if (arrived)
                {
                    _projectileRoutine = null;
                    Destroy();
                    yield break;
                }
                yield return null;
            }
        }
    }
}
