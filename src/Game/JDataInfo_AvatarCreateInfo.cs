/*
 * Character-creation presentation data: lists of mesh, face and hair names and IDs, plus bone,
 * animation, angle and background settings, tied to one avatar class by AvatarClassKey.
 * DataInfo_AvatarClass resolves that key on first read and caches the result. A value passed to
 * the setter replaces the cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_AvatarCreateInfo
	{
		public List<string> MeshNames = new List<string>();

		public List<string> FaceNames = new List<string>();

		public List<string> HairNames = new List<string>();

		public List<string> FaceStyleNames = new List<string>();

		public List<int> FaceIDs = new List<int>();

		public List<int> HairIDs = new List<int>();

		public List<int> FaceSubTexCounts = new List<int>();

		public List<byte> FaceSlotIDs = new List<byte>();

		public List<byte> HairSlotIDs = new List<byte>();

		public int AvatarClassKey;

		public string BoneName;

		public string AnimationName;

		public string CreatePlayAnimationName;

		public string SelectPlayAnimationName;

		public float AdjustAngleY;

		public string BGTextureName;

		[NonSerialized]
		protected JDataInfo_AvatarClass _dataInfo;

		public JDataInfo_AvatarClass DataInfo_AvatarClass
		{
			get
			{
				// If the lookup yields null, the field stays null and the next read repeats the
				// lookup.
				if (_dataInfo == null)
				{
					_dataInfo = JGameDataInfoManager.FindAvatarClass(AvatarClassKey);
				}
				return _dataInfo;
			}
			set
			{
				_dataInfo = value;
			}
		}
	}
}
