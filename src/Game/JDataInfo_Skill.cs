/*
 * Holds one skill row bound to columns 6 to 31 and builds runtime data from it once loading
 * finishes. OnDeserialized turns the TextAbnormalKeys text into JDataInfo_Abnormal entries through
 * JGameDataInfoManager. SkillType lazily looks up the skill type from SkillTypeKey, and the slot,
 * class, category and icon properties read through it. Three NonSerialized lists, SkillIndices,
 * Abnormals and DataVarList, each get index, lookup, replace, add and remove methods. Their Add
 * methods refuse entries already present, but OnDeserialized appends resolved abnormals without
 * that check.
 */
using System;
using System.Collections.Generic;
using FlexFramework.Excel;

namespace Zensator.Game
{
	[TableAttribute(new int[] { 0 })]
	[Serializable]
	public class JDataInfo_Skill : JDataInfo_CategoryBase
	{
		// Nested row type with its own column indices 0 and 1; SkillIndices holds instances of it.
		[TableAttribute(new int[] { 0 })]
		[Serializable]
		public class SkillIndex
		{
			[ColumnAttribute(0)]
			public int DamageRate;

			[ColumnAttribute(1)]
			public bool UseAbnormal;
		}

		[ColumnAttribute(6)]
		public int SkillTypeKey;

		[ColumnAttribute(7)]
		public string ActionName;

		[ColumnAttribute(8)]
		public int SkillIndexKey;

		[ColumnAttribute(9)]
		public string TextAbnormalKeys;

		[ColumnAttribute(10)]
		public int Level;

		[ColumnAttribute(11)]
		public int HitRate;

		[ColumnAttribute(12)]
		public float Duration;

		[ColumnAttribute(13)]
		public float DotTerm;

		[ColumnAttribute(14)]
		public int UseRange;

		[ColumnAttribute(15)]
		public int AdjRange;

		[ColumnAttribute(16)]
		public float CoolTime;

		[ColumnAttribute(17)]
		public float CastingTime;

		[ColumnAttribute(18)]
		public int PCLevel;

		[ColumnAttribute(19)]
		public int PreSkillKey;

		[ColumnAttribute(20)]
		public int Point;

		[ColumnAttribute(21)]
		public int CostMP;

		[ColumnAttribute(22)]
		public eMagicMaterialType ReqMagicItemType;

		[ColumnAttribute(23)]
		public int ReqMagicItemCount;

		[ColumnAttribute(24)]
		public eShootMaterialType ReqShootItemType;

		[ColumnAttribute(25)]
		public int ReqShootItemCount;

		[ColumnAttribute(26)]
		public int DamageType;

		[ColumnAttribute(27)]
		public int AddDamage;

		[ColumnAttribute(28)]
		public float AddDamageRate;

		[ColumnAttribute(29)]
		public string CommandDesc;

		[ColumnAttribute(30)]
		public string SpecDesc;

		[ColumnAttribute(31)]
		public string Desc;

		// These lists are excluded from serialization and stay null unless OnDeserialized gets
		// past its JGameDataInfoManager.Instance check, so every list method below depends on
		// that.
		[NonSerialized]
		public List<SkillIndex> SkillIndices;

		[NonSerialized]
		public List<JDataInfo_Abnormal> Abnormals;

		[NonSerialized]
		public List<JActionScriptVariable> DataVarList;

		[NonSerialized]
		protected JDataInfo_SkillType _skillType;

		public override eDataInfoType DataInfoType => eDataInfoType.Skill;

		// Resolves the skill type from SkillTypeKey on first read and caches it. A null lookup
		// result is not cached, so the lookup repeats on each read. The setter overrides the cache
		// directly without changing SkillTypeKey.
		public JDataInfo_SkillType SkillType
		{
			get
			{
				if (_skillType == null)
				{
					_skillType = JGameDataInfoManager.FindSkillType(SkillTypeKey);
				}
				return _skillType;
			}
			set
			{
				_skillType = value;
			}
		}

		// SlotEnable and the properties after it forward to SkillType and throw
		// NullReferenceException if it cannot be resolved.
		public bool SlotEnable => SkillType.SlotEnable;

		public int UseClassKey => SkillType.AvatarClass;

		// Casts the skill type's LargeCategory number straight to eSkillType with no range check.
		public eSkillType eSkillType => (eSkillType)SkillType.LargeCategory;

		public string IconName => SkillType.IconName;

		public override void OnDeserialized()
		{
			base.OnDeserialized();
			// Without the manager instance the method returns before creating any list, leaving
			// SkillIndices, Abnormals and DataVarList null.
			if (JGameDataInfoManager.Instance == null)
			{
				return;
			}
			SkillIndices = new List<SkillIndex>();
			Abnormals = new List<JDataInfo_Abnormal>();
			DataVarList = new List<JActionScriptVariable>();
			// A null parse result ends the method here, with the three lists already created but
			// empty.
			int[] array = ParseIntArray(TextAbnormalKeys);
			if (array == null)
			{
				return;
			}
			int[] array2 = array;
			// Keys are resolved through FindAbnormal in text order. Keys with no match are
			// skipped. Repeated keys are added again, because this path bypasses AddAbnormalData's
			// duplicate check.
			foreach (int key in array2)
			{
				JDataInfo_Abnormal jDataInfo_Abnormal = JGameDataInfoManager.FindAbnormal(key);
				if (jDataInfo_Abnormal != null)
				{
					Abnormals.Add(jDataInfo_Abnormal);
				}
			}
		}

		// Returns true for an out-of-range index, the inverted sense that callers test for.
		private bool CheckSkillIndexContainerIndex(int iIndex)
		{
			if (iIndex < 0 || iIndex >= SkillIndices.Count)
			{
				return true;
			}
			return false;
		}

		public bool CheckSkillIndexData(SkillIndex SkillIndexData)
		{
			return SkillIndices.Contains(SkillIndexData);
		}

		public int FindSkillIndexDataIndex(SkillIndex FindData)
		{
			if (!CheckSkillIndexData(FindData))
			{
				return -1;
			}
			return SkillIndices.FindIndex((SkillIndex x) => x == FindData);
		}

		public SkillIndex FindSkillIndexData(int iIndex)
		{
			if (CheckSkillIndexContainerIndex(iIndex))
			{
				return null;
			}
			return SkillIndices[iIndex];
		}

		public void SetSkillIndexData(int iIndex, SkillIndex SetSkillData)
		{
			// Writes only when the new item is not already in the list and iIndex is valid, so
			// this overload cannot create a duplicate.
			if (!CheckSkillIndexData(SetSkillData) && !CheckSkillIndexContainerIndex(iIndex))
			{
				SkillIndices[iIndex] = SetSkillData;
			}
		}

		// Replaces the first occurrence of FindData; unlike the index overload, it does not check
		// whether SetSkillData is already present.
		public void SetSkillIndexData(SkillIndex FindData, SkillIndex SetSkillData)
		{
			if (!CheckSkillIndexData(FindData))
			{
				return;
			}
			int num = FindSkillIndexDataIndex(FindData);
			if (num != -1)
			{
				SkillIndices[num] = SetSkillData;
			}
		}

		// Refuses an item already in the list and returns false.
		public bool AddSKillIndexData(SkillIndex AddData)
		{
			if (CheckSkillIndexData(AddData))
			{
				return false;
			}
			SkillIndices.Add(AddData);
			return true;
		}

		public bool RemoveSKillIndexData(int iIndex)
		{
			if (CheckSkillIndexContainerIndex(iIndex))
			{
				return false;
			}
			SkillIndices.RemoveAt(iIndex);
			return true;
		}

		// Returns List.Remove's result: false when absent, otherwise only the first occurrence is
		// dropped.
		public bool RemoveSKillIndexData(SkillIndex RemoveData)
		{
			return SkillIndices.Remove(RemoveData);
		}

		public bool RemoveAll_SkillIndexData()
		{
			SkillIndices.Clear();
			return true;
		}

		private bool CheckAbnormalContainerIndex(int iIndex)
		{
			if (iIndex < 0 || iIndex >= Abnormals.Count)
			{
				return true;
			}
			return false;
		}

		public bool CheckAbnormalData(JDataInfo_Abnormal CheckData)
		{
			return Abnormals.Contains(CheckData);
		}

		// FindIndex yields -1 when FindData is absent.
		public int FindAbnormalDataIndex(JDataInfo_Abnormal FindData)
		{
			return Abnormals.FindIndex((JDataInfo_Abnormal x) => x == FindData);
		}

		public JDataInfo_Abnormal FindAbnormalData(int iIndex)
		{
			if (CheckAbnormalContainerIndex(iIndex))
			{
				return null;
			}
			return Abnormals[iIndex];
		}

		// Linear search returning the first abnormal whose Name matches, or null.
		public JDataInfo_Abnormal FindAbnormalData_Name(string strName)
		{
			foreach (JDataInfo_Abnormal abnormal in Abnormals)
			{
				if (abnormal.Name == strName)
				{
					return abnormal;
				}
			}
			return null;
		}

		public JDataInfo_Abnormal FindAbnormalData_AbnormalIndexKey(int iAbnormalIndexKey)
		{
			foreach (JDataInfo_Abnormal abnormal in Abnormals)
			{
				if (abnormal.Key == iAbnormalIndexKey)
				{
					return abnormal;
				}
			}
			return null;
		}

		public void SetAbnormalData(int iIndex, JDataInfo_Abnormal SetData)
		{
			if (!CheckAbnormalContainerIndex(iIndex))
			{
				Abnormals[iIndex] = SetData;
			}
		}

		// Replaces the first occurrence; the Contains check ensures the index used is never -1.
		public void SetAbnormalData(JDataInfo_Abnormal FindData, JDataInfo_Abnormal SetData)
		{
			if (CheckAbnormalData(FindData))
			{
				Abnormals[FindAbnormalDataIndex(FindData)] = SetData;
			}
		}

		public void SetAbnormalData_Name(string strName, JDataInfo_Abnormal SetData)
		{
			FindAbnormalData_Name(strName);
		}

		public void SetAbnormalData_AbnormalIndexKey(int iAbnormalIndexKey, JDataInfo_Abnormal SetData)
		{
			FindAbnormalData_AbnormalIndexKey(iAbnormalIndexKey);
		}

		public bool AddAbnormalData(JDataInfo_Abnormal AddData)
		{
			if (CheckAbnormalData(AddData))
			{
				return false;
			}
			Abnormals.Add(AddData);
			return true;
		}

		public bool RemoveAbnormalData(int iIndex)
		{
			if (CheckAbnormalContainerIndex(iIndex))
			{
				return false;
			}
			Abnormals.RemoveAt(iIndex);
			return true;
		}

		public bool RemoveAbnormalData(JDataInfo_Abnormal RemoveData)
		{
			return Abnormals.Remove(RemoveData);
		}

		// Finds the first abnormal with that Key, removes it and reports whether one existed;
		// later entries with the same key stay.
		public bool RemoveAbnormalData_AbnormalIndexKey(int iAbnormalIndexKey)
		{
			int num = -1;
			for (int i = 0; i < Abnormals.Count; i++)
			{
				if (Abnormals[i].Key == iAbnormalIndexKey)
				{
					num = i;
					break;
				}
			}
			if (-1 == num)
			{
				return false;
			}
			Abnormals.RemoveAt(num);
			return true;
		}

		public bool RemoveAbnormalData_Name(string strName)
		{
			int num = -1;
			for (int i = 0; i < Abnormals.Count; i++)
			{
				if (Abnormals[i].Name == strName)
				{
					num = i;
					break;
				}
			}
			if (-1 == num)
			{
				return false;
			}
			Abnormals.RemoveAt(num);
			return true;
		}

		public bool RemoveAll_AbnormalData()
		{
			Abnormals.Clear();
			return true;
		}

		private bool CheckDataVarListContainerIndex(int iIndex)
		{
			if (iIndex < 0 || iIndex >= DataVarList.Count)
			{
				return true;
			}
			return false;
		}

		public bool CheckDataVarListData(JActionScriptVariable CheckData)
		{
			return DataVarList.Contains(CheckData);
		}

		public int FindDataVarIndex(JActionScriptVariable FindData)
		{
			return DataVarList.FindIndex((JActionScriptVariable x) => x == FindData);
		}

		public JActionScriptVariable FindDataVar(int iIndex)
		{
			if (CheckDataVarListContainerIndex(iIndex))
			{
				return null;
			}
			return DataVarList[iIndex];
		}

		// Returns the first variable whose HashCode equals iHashCode, or null when none does.
		public JActionScriptVariable FindDataVar_HashCode(int iHashCode)
		{
			foreach (JActionScriptVariable dataVar in DataVarList)
			{
				if (dataVar.HashCode == iHashCode)
				{
					return dataVar;
				}
			}
			return null;
		}

		public JActionScriptVariable FindDataVar_Name(string strName)
		{
			foreach (JActionScriptVariable dataVar in DataVarList)
			{
				if (dataVar.Name == strName)
				{
					return dataVar;
				}
			}
			return null;
		}

		public void SetDataVarList(JActionScriptVariable FindData, JActionScriptVariable SetData)
		{
			if (CheckDataVarListData(FindData))
			{
				DataVarList[FindDataVarIndex(FindData)] = SetData;
			}
		}

		public void SetDataVarList(int iIndex, JActionScriptVariable SetData)
		{
			if (!CheckDataVarListContainerIndex(iIndex))
			{
				DataVarList[iIndex] = SetData;
			}
		}

		public void SetDataVarList_HashCode(int iHashCode, JActionScriptVariable SetData)
		{
			FindDataVar_HashCode(iHashCode);
		}

		public void SetDataVarList_Name(string strName, JActionScriptVariable SetData)
		{
			FindDataVar_Name(strName);
		}

		// Refuses a variable already in DataVarList and returns false.
		public bool AddData(JActionScriptVariable AddData)
		{
			if (CheckDataVarListData(AddData))
			{
				return false;
			}
			DataVarList.Add(AddData);
			return true;
		}

		public bool RemoveDataVarListData(int iIndex)
		{
			if (CheckDataVarListContainerIndex(iIndex))
			{
				return false;
			}
			DataVarList.RemoveAt(iIndex);
			return true;
		}

		public bool RemoveDataVarListData(JActionScriptVariable RemoveData)
		{
			return DataVarList.Remove(RemoveData);
		}

		// With no match the lookup yields null, and List.Remove(null) then returns false unless
		// the list holds a null entry.
		public bool RemoveDataVarListData_HashCode(int iHashCode)
		{
			return DataVarList.Remove(FindDataVar_HashCode(iHashCode));
		}

		public bool RemoveDataVarListData_Name(string strName)
		{
			return DataVarList.Remove(FindDataVar_Name(strName));
		}

		public bool RemoveAll_DataVarListData()
		{
			DataVarList.Clear();
			return true;
		}
	}
}
