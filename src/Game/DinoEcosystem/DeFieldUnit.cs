/*
 * Defines the base for placeable field objects such as plants and animals, tying a static
 * data-table record, network-synced state and a Unity BoxCollider together. Identity, type and
 * interactions come from _dataInfo, while ID, owner, position and Y rotation come from NetData, so
 * both must be assigned before those properties are read. Collider geometry drives the center
 * position, debug drawing and the collision-checked rotate and push edits, each of which undoes
 * itself when DeCollisionDetector.CheckCollision returns false. SaveData and LoadData round-trip
 * the transform and data key through FieldUnitData.
 */
using Drawing;
using Zensator.Network;
using Unity.Mathematics;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DeFieldUnit : DeBaseObject
    {
        public Transform HudTM;

        /// <summary>
        /// 많이 사용하는 변수들을 캐싱 합니다. 
        /// </summary>
        protected DeDataInfo_FieldObject _dataInfo;
        protected DeNetData_FieldUnit _netdata_value;
        /// <summary>
        /// Declared and cached for derived units; nothing in this class reads it.
        /// </summary>
        protected JNetMoveInterpolation _netMoveInterpolation;

        public eNetRole NetRole;

        /// <summary>
        /// Starts true; FieldUpdate returns it, and DeFieldUnitInfo.OnClick_RemoveTarget clears it
        /// through Live.
        /// </summary>
        protected bool _live = true;

        public bool Live
        {
            get { return _live; }
            set { _live = value; }
        }
        /// <summary>
        /// The base returns None, so IsPlant and IsAnimal fall back to the data table's InstallType
        /// unless a subclass overrides this.
        /// </summary>
        public virtual eFieldUnitType FieldUnitType
        {
            get { return eFieldUnitType.None; }
        }

        public bool IsPlant
        {
            // True if either the overridden unit type or the data record says Plant; _dataInfo
            // must be set or this throws.
            get { return eFieldUnitType.Plant == FieldUnitType || eInstallType.Plant == _dataInfo.InstallType; }
        }

        public bool IsAnimal
        {
            get { return eFieldUnitType.Animal == FieldUnitType || eInstallType.Animal == _dataInfo.InstallType; }
        }

        public int Key { get { return _dataInfo.Key; } }

        public string Name { get { return _dataInfo.Name; } }

        public int[] InteractionKeys { get { return _dataInfo.InteractionKeys; } }

        /// <summary>
        /// Network Datas
        /// </summary>
        public virtual DeNetData_FieldUnit NetData
        {
            get { return _netdata_value; }
            set { _netdata_value = value; }
        }

        /// <summary>
        /// Forwards to NetData, so reading or writing before NetData is assigned throws.
        /// </summary>
        public virtual long FieldUnitID
        {
            get { return NetData.FieldUnitID; }
            set { NetData.FieldUnitID = value; }
        }

        public virtual long NetworkOwnerGuid
        {
            get { return NetData.NetworkOwnerID; }
            set { NetData.NetworkOwnerID = value; }
        }

        public virtual Vector3 SyncPosition
        {
            get { return NetData.Position; }
            set { NetData.Position = value; }
        }

        public virtual float SyncRotation
        {
            get { return NetData.RotationY; }
            set { NetData.RotationY = value; }
        }

        public virtual bool IsNetSimulatedProxy
        {
            get { return eNetRole.SimulatedProxy == NetRole; }
        }

        public virtual bool HasNetAuthority
        {
            // Compares the enum's integer values, so Authority and every role declared after it
            // count as having authority.
            get { return (int)eNetRole.Authority <= (int)NetRole; }
        }

        public DeDataInfo_FieldObject DataInfo { get => _dataInfo; set => _dataInfo = value; }

        protected BoxCollider _collider;
        /// <summary>
        /// Found lazily on first access, searching inactive children too, and reused afterwards;
        /// Awake fills it eagerly as well.
        /// </summary>
        public virtual BoxCollider Collider
        {
            get
            {
                if (null == _collider)
                {
                    _collider = gameObject.GetComponentInChildren<BoxCollider>(true);
                }
                return _collider;
            }
        }

        public virtual Vector3 ColliderSize
        {
            get
            {
                return Collider.size;
            }
        }

        public virtual Vector3 ColliderCenter
        {
            get
            {
                return Collider.center;
            }
        }

        public virtual float ColliderRadius
        {
            get
            {
                // Half the box diagonal, a sphere that encloses the collider: a size of (2, 2, 1)
                // has magnitude 3, giving a radius of 1.5.
                return Collider.size.magnitude * 0.5f;
            }
        }

        public override Vector3 CenterPosition
        {
            get
            {
                // Adds the collider's local center straight onto the base position, with no
                // rotation or scale applied to it.
                return base.Position + Collider.center;
            }

            set
            {
                // The inverse of the getter, so setting CenterPosition moves the base position
                // such that the getter returns the same value.
                base.Position = value - Collider.center;
            }
        }
        public virtual int GroundFloor
        {
            get
            {
                // One below the base Floor value.
                return base.Floor - 1;
            }
        }

        #region Monobehaviour Life-Cycle
        public virtual void Awake()
        {
            _collider = gameObject.GetComponentInChildren<BoxCollider>(true);
        }
        public virtual void OnEnable()
        {
        }
        public virtual void OnDisable()
        {
        }
        #endregion

        public virtual void SetDead()
        {
        }
        public virtual void SetTouch(bool touch)
        {
        }
        public virtual void OnTouch()
        {
        }

        /// <summary>
        /// The base only reports the live flag; derived units override it with per-frame logic.
        /// </summary>
        public virtual bool FieldUpdate(float deltaTime)
        {
            return _live;
        }

        public virtual void DrawBoundingBox()
        {
            // Checks the cached field rather than the lazy Collider property, so nothing is drawn
            // when no BoxCollider was found in Awake.
            if (null == _collider)
            {
                return;
            }

            Draw.WireBox(CenterPosition, ColliderSize);

            // Draws a second box, one tile wide, at the world position of the unit's tile, next to
            // the collider box.
            float3 ftilePos = DeBase.ToWorldPosition(base.TilePosition);
            Draw.WireBox(ftilePos, Vector3.one * DeBase.TileSize);
        }

        /// <summary>
        /// 데이터를 저장 - SaveData 형태로 저장
        /// </summary>
        public virtual FieldUnitData SaveData()
        {
            // Scale is saved in local space, while rotation (as Euler angles) and position are
            // saved in world space.
            float[] scale = new float[3] { this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z };
            var euler = this.transform.rotation.eulerAngles;
            float[] rotation = new float[3] { euler.x, euler.y, euler.z };
            float[] position = new float[3] { this.transform.position.x, this.transform.position.y, this.transform.position.z };

            return new FieldUnitData
            {
                Key = Key,
                Scale = scale,
                Rotation = rotation,
                Position = position
            };
        }

        /// <summary>
        /// 데이터로드 - SaveData 형태로 로드 
        /// </summary>
        public virtual void LoadData(FieldUnitData data)
        {
            // Looks the data record up again by key, so the Key saved by SaveData must still exist
            // in the data tables.
            this.DataInfo = DeDataInfoManager.FindFieldObject(data.Key);

            // Each array is applied only when it has exactly three elements; otherwise that part
            // of the transform is left as it is.
            if (3 == data.Scale.Length)
            {
                this.transform.localScale = new Vector3(data.Scale[0], data.Scale[1], data.Scale[2]);
            }

            if (3 == data.Rotation.Length)
            {
                this.transform.rotation = Quaternion.Euler(data.Rotation[0], data.Rotation[1], data.Rotation[2]);
            }

            if (3 == data.Position.Length)
            {
                // Restores through the base Position property, not transform.position, which
                // SaveData read.
                this.Position = new Vector3(data.Position[0], data.Position[1], data.Position[2]);
            }

            // The object is activated only after its data and transform are restored.
            gameObject.SetActive(true);
        }

        // Rotation을 45도 시켰을 때
        // 1. 충돌이 없으면 True
        // 2. 충돌이 있으면 False
        internal bool RotateSnap()
        {
            // 회전 45씩 Snap 되는 기능
            Quaternion oldRotation = transform.rotation;
            // Turns 45 degrees about the local Y axis, so four successful calls make a half turn.
            transform.Rotate(0, 45, 0, Space.Self);

            // When the check returns false, the earlier rotation is put back and false is
            // returned; otherwise the new rotation stays.
            if (!DeCollisionDetector.CheckCollision(this))
            {
                transform.rotation = oldRotation;
                return false;
            }

            return true;
        }
        internal bool PushMovement(Vector3 movement)
        {
            Vector3 oldPosition = Position;
            // Moves first and checks afterwards; when CheckCollision returns false the old
            // position is restored and false is returned.
            Position += movement;
            if (!DeCollisionDetector.CheckCollision(this))
            {
                Position = oldPosition;
                return false;
            }

            return true;
        }
    }
}
