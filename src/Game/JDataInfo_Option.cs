/*
 * Defines three linked item-option data types. JDataInfo_ItemOption is a table row whose Column
 * attributes bind its fields to columns 6 through 21; after loading, it resolves its abnormal-type
 * object from AbnormalTypeKey. JDataInfo_ItemOptionPackage bundles option keys and option objects,
 * and JDataInfo_ItemOptionGroup lists packages with a grant count and rate for each. All list
 * helpers follow one pattern: adds refuse an item already present, positional lookups return null,
 * -1 or false when the index is out of range, and by-field lookups return the first match.
 */
using System;
using System.Collections.Generic;
using FlexFramework.Excel;

namespace Zensator.Game
{
	[Serializable]
	[Table(new int[]
	{
		0
	})]
	public class JDataInfo_ItemOption : JDataInfo_CategoryBase
	{
		public override eDataInfoType DataInfoType
		{
			get
			{
				return eDataInfoType.ItemOption;
			}
		}

		// AbnormalType has no Column attribute, so it is set only here, after the row's fields are
		// loaded. AbnormalTypeKey is cast to eAbnormalStateType for the lookup.
		public override void OnDeserialized()
		{
			AbnormalType = JGameDataInfoManager.FindAbnormalType((eAbnormalStateType)AbnormalTypeKey);
		}
		
		// Fields below bind to consecutive columns 6 through 21, and changing a number changes
		// which cell feeds that field.
		[Column(6)]
		public int AbnormalTypeKey;

		[Column(7)]
		public int Group;

		[Column(8)]
		public int AbnormalLevel;

		[Column(9)]
		public string Desc;

		[Column(10)]
		public int EquipType;

		[Column(11)]
		public int RandomType;

		[Column(12)]
		public int HitRate;

		[Column(13)]
		public float Duration;

		[Column(14)]
		public float DotTerm;

		[Column(15)]
		public int MaxStackCount;

		// Each of the three values is stored as a Min/Max pair in columns 16 to 21.
		[Column(16)]
		public int Value1Min;

		[Column(17)]
		public int Value1Max;

		[Column(18)]
		public int Value2Min;

		[Column(19)]
		public int Value2Max;

		[Column(20)]
		public int Value3Min;

		[Column(21)]
		public int Value3Max;

		// Derived in OnDeserialized from AbnormalTypeKey instead of being read from a column, so
		// changing AbnormalTypeKey later does not refresh it.
		public JDataInfo_AbnormalType AbnormalType;
	}

	/// <summary>
	/// Lists the option packages of a group. Each entry pairs a package key and package object with
	/// a grant count and a rate.
	/// </summary>
	[Serializable]
	public class JDataInfo_ItemOptionGroup : JDataInfo_CategoryBase
	{
		public override eDataInfoType DataInfoType
		{
			get
			{
				return eDataInfoType.ItemOptionGroup;
			}
		}

		/// <summary>
		/// Returns true when the index is outside 0..Count-1, and callers treat that as failure.
		/// </summary>
		private bool CheckOptionPackageInfoContainerIndex(int iIndex)
		{
			bool result;
			if (iIndex < 0 || iIndex >= lstOptionPackageInfo.Count)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public bool CheckOptionPackageInfoData(JDataInfo_ItemOptionGroup.NItemOptionPackageInfo CheckData)
		{
			return lstOptionPackageInfo.Contains(CheckData);
		}

		public int FindOptionPackageInfoContainerIndex(JDataInfo_ItemOptionGroup.NItemOptionPackageInfo FindData)
		{
			return lstOptionPackageInfo.FindIndex((NItemOptionPackageInfo x) => x == FindData);
		}

		/// <summary>
		/// Returns null when the index is out of range.
		/// </summary>
		public JDataInfo_ItemOptionGroup.NItemOptionPackageInfo FindOptionPackageInfo(int iIndex)
		{
			JDataInfo_ItemOptionGroup.NItemOptionPackageInfo result;
			if (CheckOptionPackageInfoContainerIndex(iIndex))
			{
				result = null;
			}
			else
			{
				result = lstOptionPackageInfo[iIndex];
			}
			return result;

		}

		/// <summary>
		/// Matches on PackageKey only, not on the Package reference, and returns the first entry
		/// with that key or null.
		/// </summary>
		public JDataInfo_ItemOptionGroup.NItemOptionPackageInfo FindOptionPackageInfo_PackageKey(int iKey)
		{
			return lstOptionPackageInfo.Find((NItemOptionPackageInfo x) => x.PackageKey == iKey);
		}

		public bool AddOptionPackageInfoData(JDataInfo_ItemOptionGroup.NItemOptionPackageInfo AddData)
		{
			bool result;
			if (CheckOptionPackageInfoData(AddData))
			{
				result = false;
			}
			else
			{
				lstOptionPackageInfo.Add(AddData);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Removes only the first entry with that PackageKey. With no match, Remove gets null and
		/// normally returns false.
		/// </summary>
		public bool RemoveOptionPackageInfo_PackageKey(int iKey)
		{
			return lstOptionPackageInfo.Remove(FindOptionPackageInfo_PackageKey(iKey));
		}

		public bool RemoveOptionPackageInfo(JDataInfo_ItemOptionGroup.NItemOptionPackageInfo RemoveData)
		{
			return lstOptionPackageInfo.Remove(RemoveData);
		}

		/// <summary>
		/// Removes by position; the overload above takes the entry object.
		/// </summary>
		public bool RemoveOptionPackageInfo(int iIndex)
		{
			bool result;
			if (CheckOptionPackageInfoContainerIndex(iIndex))
			{
				result = false;
			}
			else
			{
				lstOptionPackageInfo.RemoveAt(iIndex);
				result = true;
			}
			return result;
		}

		public bool RemoveAll_OptionPackageInfo()
		{
			lstOptionPackageInfo.Clear();
			return true;
		}

		public string Desc;

		public List<JDataInfo_ItemOptionGroup.NItemOptionPackageInfo> lstOptionPackageInfo = new List<JDataInfo_ItemOptionGroup.NItemOptionPackageInfo>();

		/// <summary>
		/// PackageKey and Package are separate fields, and nothing in this class sets one from the
		/// other.
		/// </summary>
		[Serializable]
		public class NItemOptionPackageInfo
		{
			public int PackageKey;

			public JDataInfo_ItemOptionPackage Package;

			/// <summary>
			/// Defaults to 1 when not assigned.
			/// </summary>
			public int GrantNum = 1;

			public int Rate;
		}
	}

	/// <summary>
	/// Holds a package of item options in two forms: integer keys in ItemOptionKey and option
	/// objects in lstItemOptionPtr, each list with its own helpers.
	/// </summary>
	[Serializable]
	public class JDataInfo_ItemOptionPackage : JDataInfo_CategoryBase
	{
		public override eDataInfoType DataInfoType
		{
			get
			{
				return eDataInfoType.ItemOptionPackage;
			}
		}

		/// <summary>
		/// Returns true for an out-of-range index, for example -1 or Count.
		/// </summary>
		private bool CheckItemOptionKeyContainerIndex(int iIndex)
		{
			bool result;
			if (iIndex < 0 || iIndex >= ItemOptionKey.Count)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public bool CheckItemOptionKeyData(int iKey)
		{
			return ItemOptionKey.Contains(iKey);
		}

		public int FindItemOptionKeyContainerIndex(int iKey)
		{
			return ItemOptionKey.FindIndex((int x) => x == iKey);
		}

		/// <summary>
		/// Returns -1 when the index is out of range.
		/// </summary>
		public int FindItemOptionKeyData(int iIndex)
		{
			int result;
			if (CheckItemOptionKeyContainerIndex(iIndex))
			{
				result = -1;
			}
			else
			{
				result = ItemOptionKey[iIndex];
			}
			return result;
		}

		/// <summary>
		/// Refuses a key that is already stored, so ItemOptionKey stays free of duplicates when it
		/// is filled through here.
		/// </summary>
		public bool AddItemOptionKeyData(int iAddData)
		{
			bool result;
			if (CheckItemOptionKeyData(iAddData))
			{
				result = false;
			}
			else
			{
				ItemOptionKey.Add(iAddData);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Removes by position. RemoveItemOptionKeyData removes the first occurrence of a key value
		/// instead.
		/// </summary>
		public bool RemoveItemOptionKeyData_ContainerIndex(int iIndex)
		{
			bool result;
			if (CheckItemOptionKeyContainerIndex(iIndex))
			{
				result = false;
			}
			else
			{
				ItemOptionKey.RemoveAt(iIndex);
				result = true;
			}
			return result;
		}

		public bool RemoveItemOptionKeyData(int iKey)
		{
			return ItemOptionKey.Remove(iKey);
		}

		public bool RemoveAll_ItemOptionKey()
		{
			ItemOptionKey.Clear();
			return true;
		}

		private bool CheckItemOptionPtrContainerIndex(int iIndex)
		{
			bool result;
			if (iIndex < 0 || iIndex >= lstItemOptionPtr.Count)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public bool CheckItemOptionPtrData(JDataInfo_ItemOption CheckData)
		{
			return lstItemOptionPtr.Contains(CheckData);
		}

		public int FindItemOptionPtrContainerIndex(JDataInfo_ItemOption FindData)
		{
			return lstItemOptionPtr.FindIndex((JDataInfo_ItemOption x) => x == FindData);
		}

		/// <summary>
		/// Returns the first option whose Name equals the string, or null.
		/// </summary>
		public JDataInfo_ItemOption FindItemOptionPtrData_Name(string strName)
		{
			return lstItemOptionPtr.Find((JDataInfo_ItemOption x) => x.Name == strName);
		}

		public JDataInfo_ItemOption FindItemOptionPtrData_Key(int iKey)
		{
			return lstItemOptionPtr.Find((JDataInfo_ItemOption x) => x.Key == iKey);
		}

		public JDataInfo_ItemOption FindItemOptionPtrData(int iIndex)
		{
			JDataInfo_ItemOption result;
			if (CheckItemOptionPtrContainerIndex(iIndex))
			{
				result = null;
			}
			else
			{
				result = lstItemOptionPtr[iIndex];
			}
			return result;
		}

		/// <summary>
		/// Adds to lstItemOptionPtr, not ItemOptionKey, and refuses an option that is already in
		/// the list.
		/// </summary>
		public bool AddFindItemOptionPtrData(JDataInfo_ItemOption AddData)
		{
			bool result;
			if (CheckItemOptionPtrData(AddData))
			{
				result = false;
			}
			else
			{
				lstItemOptionPtr.Add(AddData);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Removal overloads work by position, by object, by Name or by Key. The Name and Key forms
		/// remove only the first match.
		/// </summary>
		public bool RemoveItemOptionData(int iIndex)
		{
			bool result;
			if (CheckItemOptionPtrContainerIndex(iIndex))
			{
				result = false;
			}
			else
			{
				lstItemOptionPtr.RemoveAt(iIndex);
				result = true;
			}
			return result;
		}

		public bool RemoveItemOptionData(JDataInfo_ItemOption RemoveData)
		{
			return lstItemOptionPtr.Remove(RemoveData);
		}

		public bool RemoveItemOptionData_Name(string strName)
		{
			return lstItemOptionPtr.Remove(FindItemOptionPtrData_Name(strName));
		}

		public bool RemoveItemOptionData_iKey(int iKey)
		{
			return lstItemOptionPtr.Remove(FindItemOptionPtrData_Key(iKey));
		}

		public bool RemoveAll_ItemOptionPtr()
		{
			lstItemOptionPtr.Clear();
			return true;
		}

		public string Desc;

		/// <summary>
		/// The key list and the object list are edited independently, so adding or removing in one
		/// leaves the other unchanged.
		/// </summary>
		public List<int> ItemOptionKey = new List<int>();

		public List<JDataInfo_ItemOption> lstItemOptionPtr = new List<JDataInfo_ItemOption>();
	}
}
