/*
 * Describes a legend entry that reports itself as eDataInfoType.Legend: a list of integer
 * condition keys, a list of attached abnormal-state records, a ConditionValue and a description.
 * Both lists start empty and have paired helpers that check, find, add and remove items by value
 * or by list position, and abnormal records also by Name or Key. Adds refuse an item already in
 * the list. Positional helpers return -1, null or false when the index is out of range. By-field
 * removals delete only the first match found.
 */
using System;
using System.Collections.Generic;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_Legend : JDataInfo_CategoryBase
	{
        public override eDataInfoType DataInfoType
        {
            get { return eDataInfoType.Legend; }
        }

		/// <summary>
		/// Returns true for an out-of-range index such as -1 or Count, and positional helpers treat
		/// true as failure.
		/// </summary>
		private bool CheckConditionKeyContainerIndex(int iIndex)
		{
			bool result;
			if (iIndex < 0 || iIndex >= lstConditionKey.Count)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public bool CheckConditionKeyData(int iKey)
		{
			return lstConditionKey.Contains(iKey);
		}

		public int FindConditionKeyContainerIndex(int iKey)
		{
			return lstConditionKey.FindIndex((int x) => x == iKey);
		}

		/// <summary>
		/// Returns -1 when the index is out of range.
		/// </summary>
		public int FindConditionKeyData(int iIndex)
		{
			int result;
			if (CheckConditionKeyContainerIndex(iIndex))
			{
				result = -1;
			}
			else
			{
				result = lstConditionKey[iIndex];
			}
			return result;
		}

		/// <summary>
		/// Refuses a key that is already stored and returns false, so lstConditionKey stays free of
		/// duplicates when it is filled through here.
		/// </summary>
		public bool AddConditionKeyData(int iAddData)
		{
			bool result;
			if (CheckConditionKeyData(iAddData))
			{
				result = false;
			}
			else
			{
                lstConditionKey.Add(iAddData);
				result = true;
			}
			return result;
		}

		public bool RemoveConditionKey(int iKey)
		{
			return lstConditionKey.Remove(iKey);
		}

		public bool RemoveConditionKey_ContainerIndex(int iIndex)
		{
			bool result;
			if (CheckConditionKeyContainerIndex(iIndex))
			{
				result = false;
			}
			else
			{
				lstConditionKey.RemoveAt(iIndex);
				result = true;
			}
			return result;
		}

		public bool RemoveAll_ConditionKey()
		{
			lstConditionKey.Clear();
			return true;
		}

		/// <summary>
		/// This private int overload returns an out-of-range flag. The public overload below has
		/// the same name but returns a list position, or -1 when the record is absent.
		/// </summary>
		private bool CheckAbnormalContainerIndex(int iIndex)
		{
			bool result;
			if (iIndex < 0 || iIndex >= lstAbnormal.Count)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public bool CheckAbnormalData(JDataInfo_Abnormal CheckData)
		{
			return lstAbnormal.Contains(CheckData);
		}

		public int CheckAbnormalContainerIndex(JDataInfo_Abnormal FindData)
		{
			return lstAbnormal.FindIndex((JDataInfo_Abnormal x) => x == FindData);
		}

		/// <summary>
		/// Returns the first record whose Name equals the string, or null.
		/// </summary>
		public JDataInfo_Abnormal FindAbnormalData_Name(string strName)
		{
			return lstAbnormal.Find((JDataInfo_Abnormal x) => x.Name == strName);
		}

		public JDataInfo_Abnormal FindAbnormalData_Key(int iKey)
		{
			return lstAbnormal.Find((JDataInfo_Abnormal x) => x.Key == iKey);
		}

		public JDataInfo_Abnormal FindAbnormalData(int iIndex)
		{
			JDataInfo_Abnormal result;
			if (CheckAbnormalContainerIndex(iIndex))
			{
				result = null;
			}
			else
			{
				result = lstAbnormal[iIndex];
			}
			return result;
		}

		public bool AddAbnormalData(JDataInfo_Abnormal AddData)
		{
			bool result;
			if (CheckAbnormalData(AddData))
			{
				result = false;
			}
			else
			{
				lstAbnormal.Add(AddData);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Looks the record up by Name first, so only the first match is removed. With no match,
		/// Remove receives null and normally returns false.
		/// </summary>
		public bool RemoveAbnormalData_Name(string strName)
		{
			return lstAbnormal.Remove(FindAbnormalData_Name(strName));
		}

		public bool RemoveAbnormalData_Key(int iKey)
		{
			return lstAbnormal.Remove(FindAbnormalData_Key(iKey));
		}

		public bool RemoveAbnormalData(JDataInfo_Abnormal RemoveData)
		{
			return lstAbnormal.Remove(RemoveData);
		}

		/// <summary>
		/// Removes by list position, unlike RemoveAbnormalData_Key, which matches the record's Key
		/// field.
		/// </summary>
		public bool RemoveAbnormalData(int iIndex)
		{
			bool result;
			if (CheckAbnormalContainerIndex(iIndex))
			{
				result = false;
			}
			else
			{
				lstAbnormal.RemoveAt(iIndex);
				result = true;
			}
			return result;
		}

		public bool RemoveAll_AbnormalData()
		{
			lstAbnormal.Clear();
			return true;
		}

		public int ConditionValue;

		public string Desc;

		/// <summary>
		/// Both lists are initialized here, so the helpers work on a freshly constructed object
		/// without further setup.
		/// </summary>
		public List<int> lstConditionKey = new List<int>();

		public List<JDataInfo_Abnormal> lstAbnormal = new List<JDataInfo_Abnormal>();
	}
}
