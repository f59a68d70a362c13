/*
 * Defines a rectangular field area backed by a BoxCollider, plus an avatar-enter hook for trigger
 * zones. A field binds each zone through Initialize. SyncNetData copies the collider box and the
 * local transform into the zone's net data for export, and ApplyNetData does the reverse on
 * import. Random spawn points are drawn inside the collider and can be dropped onto the ground
 * through the owning field.
 */
namespace Zensator.Game
{
    using UnityEngine;

    public class JFieldZone : JEntity
    {
        /// <summary>
        /// Falls back to the first BoxCollider in this object or its children when not assigned.
        /// </summary>
        public BoxCollider AreaCllider;

        protected JFieldScene _fieldScene;

        public JNetData_FieldZone NetData
        {
            get { return _netdata_value as JNetData_FieldZone; }
        }

        public virtual JFieldScene CurrentField
        {
            get { return _fieldScene; }
            set { _fieldScene = value; }
        }
        public override void Awake()
        {
            base.Awake();
            if(null == AreaCllider)
                AreaCllider = GetComponentInChildren<BoxCollider>();
        }

        public virtual void Initialize(JFieldScene field)
        {
            _fieldScene = field;
        }

        /// <summary>
        /// Does nothing without a collider. Each call writes a freshly generated FieldZoneID, so
        /// repeated exports give the same zone different IDs. Transform values are local, so they
        /// depend on the zone's parent.
        /// </summary>
        public virtual void SyncNetData()
        {
            if (null == AreaCllider)
                AreaCllider = GetComponentInChildren<BoxCollider>();
            if (null == AreaCllider)
                return;

            var netdata = NetData;
            netdata.Active = gameObject.activeSelf;
            netdata.Name = gameObject.name;
            netdata.FieldZoneID = JUtil.CreateUniqueId();
            netdata.AreaCenter = AreaCllider.center;
            netdata.AreaSize = AreaCllider.size;
            netdata.AreaPosition = transform.localPosition;
            netdata.AreaRotation = transform.localRotation;
            netdata.AreaScale = transform.localScale;
        }

        /// <summary>
        /// Adds a BoxCollider when none is found, so the zone always ends up with one. The given
        /// data becomes this zone's NetData, and the active state is applied last.
        /// </summary>
        public virtual void ApplyNetData(JNetData_FieldZone netdata)
        {
            if (null == AreaCllider)
                AreaCllider = GetComponentInChildren<BoxCollider>();
            if (null == AreaCllider)
                AreaCllider = gameObject.AddComponent<BoxCollider>();
            _netdata_value = netdata;
            AreaCllider.center = netdata.AreaCenter;
            AreaCllider.size = netdata.AreaSize;
            transform.localPosition = netdata.AreaPosition;
            transform.localRotation = netdata.AreaRotation;
            transform.localScale = netdata.AreaScale;
            gameObject.SetActive(netdata.Active);
        }

        /// <summary>
        /// Needs Initialize to have set CurrentField and a collider to sample from. With
        /// groundHeight, y becomes the ground height under the point, or keeps its sampled value
        /// when no ground is hit.
        /// </summary>
        public Vector3 GetRandomPosition(bool groundHeight)
        {
            JDebug.IsNotNull(CurrentField, "");
            Vector3 pos = JUtil.RandomRange(AreaCllider);
            if (groundHeight)
                pos.y = CurrentField.GetGroundHeight(pos, 0.5f);
            return pos;
        }

        /// <summary>
        /// Yaw only, between 0 and 360 degrees; GetRandomRotation wraps it as a rotation about Y.
        /// </summary>
        public float GetRandomRotationAngle()
        {
            return JUtil.RandomRange(0f,360f);
        }
        public Quaternion GetRandomRotation()
        {
            return Quaternion.Euler(0, GetRandomRotationAngle(), 0);
        }
    }

    public class JFieldZoneTrigger : JFieldZone
    {
        /// <summary>
        /// The base hook does nothing; override it to react when an avatar enters.
        /// </summary>
        public virtual void OnEnterAvatar(JAvatar avatar)
        {

        }
    }
}
