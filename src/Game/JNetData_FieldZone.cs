/*
 * Base record for a placed zone, storing its area as centre, size, position, rotation and scale,
 * with Guid mapped to FieldZoneID. DataInfo here returns null, and subclasses can hide it with
 * their own lookup.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
	[Serializable]
	public class JNetData_FieldZone : JNetData
	{
		public long         FieldZoneID      = 0;
        public bool		Active          = false;
		public string	Name;
		public Vector3	AreaCenter      = Vector3.zero;
        public Vector3	AreaSize        = Vector3.zero;
        public Vector3	AreaPosition    = Vector3.zero;
		public Quaternion	AreaRotation;
		public Vector3	AreaScale       = Vector3.zero;

        public override long Guid
        {
            get => FieldZoneID;
            set => FieldZoneID = value;
        }
        public JDataInfo_FieldZone	DataInfo => null;
	}
}
