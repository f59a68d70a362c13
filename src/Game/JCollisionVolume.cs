/*
 * Wraps at most one Unity collider on the same GameObject as a collision volume that belongs to
 * the JCollisionVolumeGroup found on this object or a parent. Awake forces the collider into
 * trigger mode and records its starting dimensions. SetScaleRatio always scales from those
 * recorded dimensions, so repeated scaling does not compound. The component's enabled state is
 * mirrored onto the collider. OwnerGamePawn and CollisionDetector read through the group, so they
 * need one to have been found in Awake.
 */
using Linq = System.Linq.Enumerable;

using Zensator.Game;
using UnityEngine;

namespace Zensator.Game
{
    public class JCollisionVolume : JObject
    {
        #region SERIALIZE FIELD
        [SerializeField] protected int _volumeId = default;
        #endregion SERIALIZE FIELD

        #region PRIVATE VARIABLE

        protected Collider _collider = null;
        protected JCollisionVolumeGroup _collisionVolumeGroup = null;
        /// <summary>
        /// Starting dimensions recorded in Awake: box x, y, z; sphere radius; or capsule radius
        /// then height. It stays null for other collider types or no collider, and SetScaleRatio
        /// then leaves the collider untouched.
        /// </summary>
        protected float[] _originalColliderSize = null;
        /// <summary>
        /// Holds ratio + 1 from SetScaleRatio and stays 0 until that is first called.
        /// </summary>
        protected float _scaleRatio;
        protected eTeamLayer _teamLayer;
        protected eTypeLayer _typeLayer;
        #endregion PRIVATE VARIABLE

        #region PUBLIC VARIABLE

        public JCollisionShape CollisionShape;
        public eCollisionShapeType CollisionShapeType;
        #endregion PUBLIC VARIABLE


        #region PROPERTY

        public eTeamLayer TeamLayer { get => _teamLayer; set => _teamLayer = value; }
        public eTypeLayer TypeLayer { get => _typeLayer; set => _typeLayer = value; }
        public bool IsShpereCollider => _collider is SphereCollider;
        public bool IsCapsuleCollider => _collider is CapsuleCollider;
        public SphereCollider SphereCollider => _collider as SphereCollider;
        public CapsuleCollider CapsuleCollider => _collider as CapsuleCollider;
        public virtual JObject Owner { get; set; } = null;
        public virtual JGamePawn OwnerGamePawn => _collisionVolumeGroup.OwnerGamePawn;
        public virtual int VolumeID => _volumeId;
        public Collider Collider => _collider;
        public JCollisionVolumeGroup Group => _collisionVolumeGroup;
        public JCollisionDetector CollisionDetector => _collisionVolumeGroup.Detector;
        public bool HasUnityCollider => _collider != null;
        public float[] OriginSize => _originalColliderSize;
        #endregion PROPERTY

        #region UNITY CALLBACK METHOD

        public override void Awake()
        {
            base.Awake();
            initUnityCollider();
            // GetComponentInParent checks this GameObject before its ancestors, so a group on the
            // same object is picked first.
            _collisionVolumeGroup = GetComponentInParent<JCollisionVolumeGroup>();
        }
        #endregion UNITY CALLBACK METHOD

        private void initUnityCollider()
        {
            {
                // init collider component
                _collider = GetComponent<Collider>();
                if (_collider != null)
                {
                    // As a trigger, the collider reports overlaps through trigger callbacks
                    // instead of physically blocking.
                    _collider.isTrigger = true;

                    // init origin size
                    if (_collider is BoxCollider boxCol)
                    {
                        _originalColliderSize = new float[3]
                        {
                            boxCol.size.x,
                            boxCol.size.y,
                            boxCol.size.z
                        };
                    }
                    else if (_collider is SphereCollider sphereCol)
                    {
                        _originalColliderSize = new float[1]
                        {
                            sphereCol.radius
                        };
                    }
                    else if (_collider is CapsuleCollider capsuleCol)
                    {
                        _originalColliderSize = new float[2]
                        {
                            capsuleCol.radius,
                            capsuleCol.height
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the collider's enabled flag in step with this component; a volume without a
        /// collider only toggles the component.
        /// </summary>
        public virtual void OnEnable()
        {
            if(HasUnityCollider)
                _collider.enabled = true;
        }
        public override void OnDisable()
        {
            base.OnDisable();
            if (HasUnityCollider)
                _collider.enabled = false;
        }

        public void SetScaleRatio(float ratio)
        {
            // The +1 offset makes ratio 0 restore the recorded size: ratio 0.5 turns a box
            // recorded as (2, 1, 2) into (3, 1.5, 3) and a sphere of radius 1 into 1.5. Because
            // the recorded size is multiplied rather than the current one, calling this twice with
            // 0.5 still gives 1.5 times.
            _scaleRatio = ratio + 1f;

            if (Collider is BoxCollider boxCol)
            {
                boxCol.size = new Vector3(OriginSize[0], OriginSize[1], OriginSize[2]) * _scaleRatio;
                return;
            }

            if (Collider is SphereCollider sphereCol)
            {
                sphereCol.radius = OriginSize[0] * _scaleRatio;
                return;
            }

            if (Collider is CapsuleCollider capsuleCol)
            {
                capsuleCol.radius = OriginSize[0] * _scaleRatio;
                capsuleCol.height = OriginSize[1] * _scaleRatio;
                return;
            }
        }
    }
}
