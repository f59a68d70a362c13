/*
 * Avatar combat stat row read by column index. CopyFrom overwrites most fields from a
 * JDBData_AvatarStat, taking max HP and MP, nested damage and defence values, and scaling attack
 * speed. Key, GuardValue, MinDD, MaxDD, ATT, DEF and SpeicalSkillKey are left as they were.
 */
using FlexFramework.Excel;
using System;

namespace Zensator.Game
{
	[Serializable]
    [Table(0)]
    public class JNetData_AvatarStat : JDataInfo
	{
		[Column(0)]
		public int Key;

		[Column(2)]
		public int HP;

		[Column(3)]
		public int MP;

		/// <summary>
		/// CRI starts at 1 and GuardValue at 10000 unless a column or CopyFrom changes them;
		/// CopyFrom never sets GuardValue.
		/// </summary>
		[Column(8)]
		public int CRI = 1;

		[Column(4)]
		public int MSP;

		[Column(5)]
		public float ASP;

		[Column(6)]
		public int HPR;

		[Column(7)]
		public int MPR;

		[Column(9)]
		public int Stun;

		[Column(10)]
		public int GuardValue = 10000;

		[Column(11)]
		public int MinDD;

		[Column(12)]
		public int MaxDD;

		[Column(13)]
		public int MinMD;

		[Column(14)]
		public int MaxMD;

		[Column(15)]
		public int DDV;

		[Column(16)]
		public int MDV;

		[Column(25)]
		public float ATT;

		[Column(26)]
		public float DEF;

		[Column(27)]
		public int SpeicalSkillKey;

		[Column(17)]
		public int FDD;

		[Column(18)]
		public int WDD;

		[Column(19)]
		public int EDD;

		[Column(20)]
		public int SDD;

		[Column(21)]
		public int FDV;

		[Column(22)]
		public int WDV;

		[Column(23)]
		public int EDV;

		[Column(24)]
		public int SDV;

		/// <summary>
		/// dbStat must be non-null because every line reads a member of it.
		/// </summary>
		public void CopyFrom(JDBData_AvatarStat dbStat)
		{
			HP = dbStat.MaxHP;
			MP = dbStat.MaxMP;
			MinMD = dbStat.Damage.MinMD;
			MaxMD = dbStat.Damage.MaxMD;
			HP = dbStat.MaxHP;
			MP = dbStat.MaxMP;
			CRI = dbStat.CRI;
			DDV = dbStat.Defence.DDV;
			MDV = dbStat.Defence.MDV;
			FDD = dbStat.FDD;
			WDD = dbStat.WDD;
			EDD = dbStat.EDD;
			SDD = dbStat.SDD;
			FDV = dbStat.FDV;
			WDV = dbStat.WDV;
			EDV = dbStat.EDV;
			SDV = dbStat.SDV;
			MSP = dbStat.MSP;
			// The stored attack speed is scaled down tenfold; for example, 15 becomes 1.5f.
			ASP = (float)dbStat.ASP * 0.1f;
			HPR = dbStat.HPR;
			MPR = dbStat.MPR;
			Stun = dbStat.STN;
		}
    }
}
