/*
 * Base record for a placed visual effect, with its field, owner, asset name, position and
 * rotation; Guid maps onto EffectID.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
	[Serializable]
	public class JNetData_Effect : JNetData
	{
		public long		EffectID = 0;
		public long		FieldID = 0;
		public long		OwnerID = 0;
		public string	AssetName;
		public Vector3	Position                = Vector3.zero;
		public Quaternion	Rotation;

		public override long Guid
		{
			get => EffectID;
			set => EffectID = value;
		}
	}
}
