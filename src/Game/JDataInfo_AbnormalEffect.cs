/*
 * Table row that attaches an effect file to a named bone for one abnormal type key. Scale,
 * position and rotation are each read from a single column as a Vector3.
 */
using FlexFramework.Excel;
using System;
using UnityEngine;

namespace Zensator.Game
{
	[Serializable]
    [Table(0)]
    public class JDataInfo_AbnormalEffect : JDataInfo
	{
		[Column(0)]
		public int AbnormalTypeKey;

		[Column(1)]
		public string EffectFile;

		[Column(2)]
		public string BoneName;

		[Column(3)]
		public Vector3 Scale;

		[Column(4)]
		public Vector3 Position;

		[Column(5)]
		public Vector3 Rotation;
	}
}
