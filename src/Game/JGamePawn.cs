using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 필드에 존재하는 모든 게임 폰(아바타, 필드 오브젝트, 마을 NPC)의 베이스 클래스입니다.
    /// The field a pawn stands in is its scene, so CurrentField and CurrentScene are one value.
    /// Net data is a JNetData_GamePawn, whose Guid is the pawn's GamePawnID.
    /// </summary>
    public class JGamePawn : JPawn, INetSnapshotPawn
    {
        protected Collider _mainCollider;
        protected JNetMoveInterpolation _netMoveInterpolation;

        [JSerializeField]
        public JNetData_GamePawn NetData
        {
            get { return _netdata_value as JNetData_GamePawn; }
            set { SetNetData(value); }
        }

        /// <summary>
        /// 현재 이 폰이 존재하는 필드. The field sets it when it adds or removes the pawn.
        /// </summary>
        public virtual JFieldScene CurrentField
        {
            get { return _currentScene as JFieldScene; }
            set { _currentScene = value; }
        }

        /// <summary>
        /// Tile of a tile field the pawn stands on; null in fields without tiles.
        /// </summary>
        public virtual JFieldTile CurrentFieldTile { get; set; }

        public virtual JFieldPhysics FieldPhysics
        {
            get
            {
                var field = CurrentField;
                return field == null ? null : field.FieldPhysics;
            }
        }

        public virtual JGameInstance GameInstance
        {
            get { return AppInstance as JGameInstance; }
        }

        /// <summary>
        /// The team is kept in the net data, so it travels with the pawn over the network.
        /// </summary>
        public virtual int TeamId
        {
            get { return NetData != null ? NetData.TeamID : 0; }
            set { NetData.TeamID = value; }
        }

        /// <summary>
        /// Guid of the pawn whose peer drives this one. 0 means the pawn is its own owner.
        /// </summary>
        public virtual long NetworkOwnerGuid
        {
            get { return NetData != null ? NetData.NetworkOwnerID : 0; }
            set { NetData.NetworkOwnerID = value; }
        }

        /// <summary>
        /// The owner is looked up in the current field; a pawn with no owner, or whose owner is
        /// not in the field, owns itself.
        /// </summary>
        public virtual JGamePawn NetworkOwner
        {
            get
            {
                long ownerGuid = NetworkOwnerGuid;
                if (ownerGuid == 0 || ownerGuid == Guid || CurrentField == null)
                    return this;
                var owner = CurrentField.FindGamePawn(ownerGuid);
                return owner != null ? owner : this;
            }
        }

        public virtual JGamePawnRigidbody PawnRigidbody
        {
            get { return GetEntityComponent<JGamePawnRigidbody>(); }
        }

        /// <summary>
        /// Collider of the pawn's body, used for overlap and penetration tests.
        /// </summary>
        public virtual Collider MainCollider
        {
            get { return _mainCollider; }
            set { _mainCollider = value; }
        }

        /// <summary>
        /// World bounds of the main collider. Without one, a box of BoundRadius around the pawn's
        /// position.
        /// </summary>
        public virtual Bounds WorldBound
        {
            get
            {
                if (_mainCollider != null)
                    return _mainCollider.bounds;
                float radius = BoundRadius;
                return new Bounds(Position, new Vector3(radius * 2, radius * 2, radius * 2));
            }
        }

        /// <summary>
        /// Maximum corner of the world bounds, measured from the pawn's position.
        /// </summary>
        public virtual Vector3 LocalBoundMax
        {
            get { return WorldBound.max - Position; }
        }

        /// <summary>
        /// Radius on the ground plane: the larger horizontal extent of the main collider, or 0.5
        /// without one.
        /// </summary>
        public virtual float BoundRadius
        {
            get
            {
                if (_mainCollider == null)
                    return 0.5f;
                Vector3 extents = _mainCollider.bounds.extents;
                return Mathf.Max(extents.x, extents.z);
            }
        }

        /// <summary>
        /// Name shown above the pawn (its net data name).
        /// </summary>
        public virtual string Nickname
        {
            get { return NetData != null ? NetData.Name : Name; }
        }

        /// <summary>
        /// Last transform received or sent for the pawn over the network (the field keeps it to
        /// skip updates that change nothing).
        /// </summary>
        public virtual Vector3 SyncPosition { get; set; }
        public virtual float SyncRotation { get; set; }

        /// <summary>
        /// Smooths the pawn's movement between network updates; null until one is made.
        /// </summary>
        public virtual JNetMoveInterpolation NetMoveInterpolation
        {
            get { return _netMoveInterpolation; }
            set { _netMoveInterpolation = value; }
        }

        public virtual int LastInputSequenceNumber { get; set; }

        /// <summary>
        /// Casts the ray against the pawn's own solid colliders (those under it, triggers left
        /// out). hitPoint is the nearest hit within maxDistance.
        /// </summary>
        public virtual bool Raycast(Ray ray, float maxDistance, out Vector3 hitPoint)
        {
            hitPoint = Vector3.zero;
            float nearest = float.MaxValue;
            bool hit = false;
            foreach (var hitInfo in Physics.RaycastAll(ray, maxDistance, ~0, QueryTriggerInteraction.Ignore))
            {
                if (hitInfo.distance < nearest && hitInfo.collider.GetComponentInParent<JGamePawn>() == this)
                {
                    nearest = hitInfo.distance;
                    hitPoint = hitInfo.point;
                    hit = true;
                }
            }
            return hit;
        }

        /// <summary>
        /// Distance between the two pawns' positions on the ground plane.
        /// </summary>
        public virtual float DistanceXZ(JGamePawn target)
        {
            return JUtil.DistanceXZ(Position, target.Position);
        }

        public virtual void OnEnable()
        {
        }

        /// <summary>
        /// The base pawn takes no input; avatars replay the input here. The server records
        /// LastInputSequenceNumber itself after this call.
        /// </summary>
        public virtual void ApplyNetSnapshotInput(JNetData_NetSnapshotInput netSyncInput)
        {
        }

        /// <summary>
        /// The state the server sends: transform and the last input it processed for this pawn.
        /// </summary>
        public virtual JNetData_NetSnapshotGamePawn GetNetSnapshotState()
        {
            return new JNetData_NetSnapshotGamePawn
            {
                GamePawnID = Guid,
                LastProcessedInput = LastInputSequenceNumber,
                Position = Position,
                Rotation = Rotation
            };
        }

        public virtual void ApplyNetSnapshot(JNetData_NetSnapshotGamePawn netSnapshot)
        {
            Position = netSnapshot.Position;
            Rotation = netSnapshot.Rotation;
        }
    }
}
