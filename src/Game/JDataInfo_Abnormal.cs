/*
 * Table row, read through column attributes, for one abnormal-state entry with group, level, stack
 * limit, three custom parameters and a description. After deserialization it resolves
 * AbnormalTypeKey into a JDataInfo_AbnormalType reference through JGameDataInfoManager.
 */
using FlexFramework.Excel;
using System;

namespace Zensator.Game
{
	[Serializable]
    [Table(0)]
    public class JDataInfo_Abnormal : JDataInfo_CategoryBase
	{
		[Column(6)]
		public int AbnormalTypeKey;

		[Column(7)]
		public int Group;

		[Column(8)]
		public int Level;

		[Column(9)]
		public int MaxStackCount;

		[Column(10)]
		public float CustomParam1;

		/// <summary>
		/// Column indices step by two from here, so columns 11, 13 and 15 are not read.
		/// </summary>
		[Column(12)]
		public float CustomParam2;

		[Column(14)]
		public float CustomParam3;

		[Column(16)]
		public string Desc;

		/// <summary>
		/// Runtime-only link that is not read from the table; OnDeserialized sets it.
		/// </summary>
		[NonSerialized]
		public JDataInfo_AbnormalType AbnormalType;

		public override eDataInfoType DataInfoType
		{
			get
			{
				return eDataInfoType.Abnormal;
			}
		}

		public override void OnDeserialized()
		{
            // The raw integer column is cast to eAbnormalStateType only for the lookup.
            AbnormalType = JGameDataInfoManager.FindAbnormalType((eAbnormalStateType)AbnormalTypeKey);
		}
    }
}
