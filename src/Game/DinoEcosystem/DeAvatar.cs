/*
 * Base for field characters. It adds capsule-collider geometry, a rigidbody held kinematic until
 * the global OnLoadComplete event fires, and lookup of avatar controllers on the same object. The
 * primary controller is cached in _avatarController and found by GetComponent on first use, while
 * controllers of other types live in a per-type dictionary. HP, MaxHP, speeds and liveness read
 * through to DeNetData_Avatar net data. ForwardDirection and the bounding-box helpers need the
 * primary controller to be a DeAvatarPlayerController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    /// <summary>
    /// 기본 게임 캐릭터입니다.
    /// </summary>
    public class DeAvatar : DeFieldUnit
    {
        protected DeAvatarController    _avatarController;
        /// <summary>
        /// Secondary controllers keyed by their exact type, created by GetOrAddController for types
        /// other than the primary's.
        /// </summary>
        protected Dictionary<Type, DeAvatarController> _avatarControllers;
        protected Rigidbody             _rigidBody;
        protected CapsuleCollider       _capsuleCollider;
        public Material SkinnedMeshMaterial { get; set; }
        static Vector3                  _heightOffset = new Vector3(0.0f, -0.0f, 0.0f);
        
        public virtual DeAvatarController AvatarController 
        { 
            get 
            {
                if (null == _avatarController) 
                    _avatarController = this.gameObject.GetComponent<DeAvatarController>();
                return _avatarController; 
            }
            set { _avatarController = value; }
        }

        public virtual DeAvatarPlayerController PlayerController { get { return AvatarController as DeAvatarPlayerController; } }

        public bool IsKinematic { get { return null != _rigidBody && _rigidBody.isKinematic; } }

        /// <summary>
        /// HP, MaxHP and the speed properties all go through this cast, so they need avatar net
        /// data to be stored.
        /// </summary>
        public DeNetData_Avatar NetData { get { return _netdata_value as DeNetData_Avatar; } set { _netdata_value = value; } }

        public virtual float HP { get { return NetData.HP; } set { NetData.HP = value; } }


        public virtual float MaxHP { get { return NetData.MaxHP; } set { NetData.MaxHP = value; } }

        public virtual bool IsLive { get { return HP > 0; } }

        public virtual float MoveSpeed { get { return NetData.MoveSpeed; } set { NetData.MoveSpeed = value; } }
        
        public virtual float RotSpeed { get { return NetData.RotSpeed; } set { NetData.RotSpeed = value; } }

        public virtual CapsuleCollider CapsuleCollider 
        { 
            get 
            {
                if (null == _capsuleCollider)
                    _capsuleCollider = this.gameObject.GetComponentInChildren<CapsuleCollider>(true);
                return _capsuleCollider; 
            } 
        }
        /// <summary>
        /// Direction 1 is the Y axis, so an upright capsule uses its radius and a lying one uses
        /// half its height; for example, height 3 along X gives 1.5.
        /// </summary>
        public override float ColliderRadius { get { return CapsuleCollider.direction == 1 ? CapsuleCollider.radius : CapsuleCollider.height * 0.5f; } }
        public virtual Rigidbody RigidBody { get { return _rigidBody; } }

        public override Vector3 CenterPosition 
        { 
            // The setter inverts the getter, so writing back the value just read leaves Position
            // unchanged.
            get { return Position + CapsuleCollider.center + _heightOffset; } 
            set { Position = value - CapsuleCollider.center - _heightOffset; } 
        }
        public override Vector3 ColliderCenter { get { return CapsuleCollider.center; } }
        public override Vector3 ColliderSize { get { return CapsuleCollider.bounds.size; } }
        public override Vector3 ForwardDirection { get { return PlayerController.MovementSetting.ModelRoot.forward; } set { PlayerController.MovementSetting.ModelRoot.rotation = Quaternion.LookRotation(value); } }

        public override void Awake()
        {
            // The collider and rigidbody may sit on child objects, inactive ones included.
            _capsuleCollider = this.gameObject.GetComponentInChildren<CapsuleCollider>(true);
            _rigidBody = this.gameObject.GetComponentInChildren<Rigidbody>(true);
            // Reading .material gives this renderer its own material instance, so tinting or
            // fading one avatar leaves others alone.
            if (null != SkinnedMeshRenderer)
                this.SkinnedMeshMaterial = SkinnedMeshRenderer.material;

            if (null != DrawBox)
                DrawBox.SetActive(false);

            // The body is held kinematic and still until loading completes, so physics cannot move
            // the avatar in the meantime.
            if (null != _rigidBody)
            {
                _rigidBody.velocity = Vector3.zero;
                _rigidBody.angularVelocity = Vector3.zero;
                _rigidBody.isKinematic = true;
            }
            // Paired with the unregister in OnDestroy.
            JEventHandler.RegisterEvent("OnLoadComplete", OnLoad_Complete);
        }

        public void OnDestroy()
        {
            JEventHandler.UnregisterEvent("OnLoadComplete", OnLoad_Complete);
        }

        public void OnLoad_Complete()
        {
            // Hands the body back to physics once the load event arrives.
            if (null != _rigidBody)
            {
                _rigidBody.velocity = Vector3.zero;
                _rigidBody.angularVelocity = Vector3.zero;
                _rigidBody.isKinematic = false;
            }
        }

        public GameObject DrawBox;
        public SkinnedMeshRenderer SkinnedMeshRenderer;
        

        public override void DrawBoundingBox()
        {
            if (null == DrawBox || !DrawBox.activeSelf) return;

            // Snaps the box to the tile ahead of the player, lowered by half a tile, and only
            // while the box is shown.
            DrawBox.transform.position = DeBase.ToWorldPosition(PlayerController.GetForwardTilePosition()) - new Vector3(0.0f, DeBase.TileHalfSize, 0.0f);
        }

        public void ShowBoundingBox(bool show)
        {
            if (null == DrawBox) return;

            // Positioned before activation so it never appears at an old spot.
            if (show)
                DrawBox.transform.position = DeBase.ToWorldPosition(PlayerController.GetForwardTilePosition()) - new Vector3(0.0f, DeBase.TileHalfSize, 0.0f);

            DrawBox.SetActive(show);
        }

        public override void SetDead()
        {
            if (null != _rigidBody)
            {
                _rigidBody.velocity = Vector3.zero;
                _rigidBody.useGravity = false;
            }

            // Prefers the base _collider; the capsule is disabled only when that field is null.
            if (null != this._collider) this._collider.enabled = false;
            else if (null != _capsuleCollider) this._capsuleCollider.enabled = false;
        }

        public T GetOrAddController<T>() where T : DeAvatarController
        {
            // The first controller requested becomes the primary, whatever its type.
            if (null == _avatarController)
            {
                _avatarController = this.gameObject.AddComponent<T>();
                _avatarController.Avatar = this;
                return _avatarController as T;
            }
            else if (true == JUtil.IsSameType<T>(_avatarController))
                return _avatarController as T;

            // Other types get one instance each, created once and then reused.
            if (null == _avatarControllers)
                _avatarControllers = new Dictionary<Type, DeAvatarController>();
            
            Type type = typeof(T);
            if (false == _avatarControllers.ContainsKey(type))
            {
                _avatarControllers[type] = this.gameObject.AddComponent<T>();
                _avatarControllers[type].Avatar = this;
            }
            return _avatarControllers[type] as T;
        }

        public T GetController<T>() where T : DeAvatarController
        {
            // Without a primary nothing is found, matching GetOrAddController, which fills the
            // dictionary only after a primary exists.
            if (null == _avatarController)
                return default(T);

            if (true == JUtil.IsSameType<T>(_avatarController))
                return _avatarController as T;

            Type type = typeof(T);
            if (null != _avatarControllers && true == _avatarControllers.ContainsKey(type))
                return _avatarControllers[type] as T;

            return default(T);
        }
    }
}
