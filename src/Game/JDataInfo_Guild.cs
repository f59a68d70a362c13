/*
 * Holds guild level-progression rows in lstGuildLevExp and two guild-wide long values, with
 * helpers to look up, add and remove rows. Rows can be looked up by list position, by Level or by
 * GuildRecovery. Each by-field lookup returns the first match or null, and the by-field removals
 * pass that result to List.Remove. Adding rejects only an instance that is already in the list, so
 * two distinct rows with the same Level are both kept. lstGuildLevExp has no initializer here and
 * must be assigned before any helper runs.
 */
using System;
using System.Collections.Generic;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_Guild : JDataInfo
	{
		/// <summary>
		/// Returns true when the index is out of range, so callers treat true as "reject". With 3
		/// rows, -1 and 3 give true and 0 to 2 give false.
		/// </summary>
		private bool CheckGuildLevExpContainerIndex(int iIndex)
		{
			bool result;
			if (iIndex < 0 || iIndex >= lstGuildLevExp.Count)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// NGuildLevelExp overrides neither Equals nor ==, so this check and the index search match
		/// by reference, not by field values.
		/// </summary>
		public bool CheckGuildLevExpData(JDataInfo_Guild.NGuildLevelExp CheckData)
		{
			return lstGuildLevExp.Contains(CheckData);
		}

		public int FindGuildLevExpDataContainerIndex(JDataInfo_Guild.NGuildLevelExp FindData)
		{
			return lstGuildLevExp.FindIndex((NGuildLevelExp x) => x == FindData);
		}

		public JDataInfo_Guild.NGuildLevelExp FindGuildLevExpData_Level(int iLevel)
		{
			return lstGuildLevExp.Find((NGuildLevelExp x) => x.Level == iLevel);
		}
		
		public JDataInfo_Guild.NGuildLevelExp FindGuildLevExpData_Recovery(int iRecovery)
		{
			return lstGuildLevExp.Find((NGuildLevelExp x) => x.GuildRecovery == iRecovery);
		}

		/// <summary>
		/// Returns null instead of throwing when the index is out of range.
		/// </summary>
		public JDataInfo_Guild.NGuildLevelExp FindGuildLevExpData(int iIndex)
		{
			JDataInfo_Guild.NGuildLevelExp result;
			if (CheckGuildLevExpContainerIndex(iIndex))
			{
				result = null;
			}
			else
			{
				result = lstGuildLevExp[iIndex];
			}
			return result;
		}

		public bool AddGuildLevExpData(JDataInfo_Guild.NGuildLevelExp AddData)
		{
			bool result;
			if (CheckGuildLevExpData(AddData))
			{
				result = false;
			}
			else
			{
				lstGuildLevExp.Add(AddData);
				result = true;
			}
			return result;
		}

		public bool RemoveGuildLevExpData(JDataInfo_Guild.NGuildLevelExp RemoveData)
		{
			return lstGuildLevExp.Remove(RemoveData);
		}
		
		/// <summary>
		/// When no row has that Level, the lookup returns null, and Remove(null) then reports false
		/// unless a null entry is stored.
		/// </summary>
		public bool RemoveGuildLevExpData_Level(int iLevel)
		{
			return lstGuildLevExp.Remove(FindGuildLevExpData_Level(iLevel));
		}
		
		public bool RemoveGuildLevExpData_Recovery(int iRecovery)
		{
			return lstGuildLevExp.Remove(FindGuildLevExpData_Recovery(iRecovery));
		}

		public bool RemoveAll_GuildLevExpData()
		{
			lstGuildLevExp.Clear();
			return true;
		}

		public List<JDataInfo_Guild.NGuildLevelExp> lstGuildLevExp;

		[Serializable]
		public class NGuildLevelExp
		{
			public int Level;

			public long Point;

			public int MaxSubMaster;

			public int MaxMember;
			
			public long GuildRecovery;
		}
		
		public long GuildCreate;
		
		public long GuildMarkPoint;
	}
}
