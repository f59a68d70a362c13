/*
 * Base for networked field objects whose ID, owner, position and Y rotation live in a shared
 * net-data record instead of the object. The sync properties read and write that record directly,
 * so NetData must be set before any of them is used. NetRole decides whether this copy is a
 * simulated proxy or holds authority.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcFieldUnit : DcBaseObject
    {

        protected DcNetData_FieldUnit _netdata_value;
        public virtual DcNetData_FieldUnit NetData
        {
            set
            {
                _netdata_value = value;
            }
            get
            {
                return _netdata_value;
            }
        }

        public virtual long FieldUnitID
        {
            get => NetData.FieldUnitID;
            set => NetData.FieldUnitID = value;
        }
        public virtual long NetworkOwnerGuid
        {
            get => NetData.NetworkOwnerID;
            set => NetData.NetworkOwnerID = value;
        }

        public virtual Vector3 SyncPosition
        {
            get => NetData.Position;
            set => NetData.Position = value;
        }
        public virtual float SyncRotation
        {
            get => NetData.RotationY;
            set => NetData.RotationY = value;
        }

        public virtual bool IsNetSimulatedProxy => NetRole == eNetRole.SimulatedProxy;
        /// <summary>
        /// Relies on enum order: Authority and every role declared after it count as having
        /// authority.
        /// </summary>
        public virtual bool HasNetAuthority => NetRole >= eNetRole.Authority;

        protected JNetMoveInterpolation _netMoveInterpolation;
        public eNetRole NetRole = eNetRole.None;
    }
}
