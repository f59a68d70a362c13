/*
 * Holds one abnormal-type table row and three runtime lists of JDataInfo_AbnormalEffect entries:
 * Effects, RemoveEffects and RemoveOnceEffects. The column fields are bound by index through
 * ColumnAttribute. The three lists are NonSerialized and are only created in OnDeserialized, which
 * must run before any list method is called. Each list gets the same family of methods: an
 * inverted index check, membership and duplicate counts, lookups by index, entry, EffectFile or
 * BoneName, and replace, add and remove operations. Entries are matched with ==, and every list
 * accepts duplicates.
 */
using System;
using System.Collections.Generic;
using FlexFramework.Excel;

namespace Zensator.Game
{
	[TableAttribute(new int[] { 0 })]
	[Serializable]
	public class JDataInfo_AbnormalType : JDataInfo_CategoryBase
	{
		[ColumnAttribute(6)]
		public bool IsBuff;

		[ColumnAttribute(7)]
		public bool IsUserRemovable;

		[ColumnAttribute(8)]
		public string OptionDesc1;

		[ColumnAttribute(9)]
		public string OptionDesc2;

		[ColumnAttribute(10)]
		public string OptionDesc3;

		[ColumnAttribute(11)]
		public string Icon;

		[ColumnAttribute(12)]
		public string Desc;

		[ColumnAttribute(13)]
		public string Note;

		// These three lists are excluded from serialization, so they stay null after the columns
		// are loaded until OnDeserialized creates them.
		[NonSerialized]
		public List<JDataInfo_AbnormalEffect> Effects;

		[NonSerialized]
		public List<JDataInfo_AbnormalEffect> RemoveEffects;

		[NonSerialized]
		public List<JDataInfo_AbnormalEffect> RemoveOnceEffects;

		public override eDataInfoType DataInfoType => eDataInfoType.AbnormalType;

		public override void OnDeserialized()
		{
			// Runs the base hook first, then replaces all three lists with new empty ones, so
			// calling this again discards any effects added earlier.
			base.OnDeserialized();
			Effects = new List<JDataInfo_AbnormalEffect>();
			RemoveEffects = new List<JDataInfo_AbnormalEffect>();
			RemoveOnceEffects = new List<JDataInfo_AbnormalEffect>();
		}

		// Returns true when iIndex is out of range, not when it is valid, and callers bail out on
		// true; for a list of 3, indices -1 and 3 give true while 0 to 2 give false.
		private bool CheckCreateEffectContainerIndex(int iIndex)
		{
			if (iIndex < 0 || iIndex >= Effects.Count)
			{
				return true;
			}
			return false;
		}

		public bool CheckCreateEffect(JDataInfo_AbnormalEffect Data)
		{
			return Effects.Contains(Data);
		}

		// True only when Data occurs at least twice; a single occurrence or absence gives false.
		public bool CheckCreateEffectDataOverlap(JDataInfo_AbnormalEffect Data)
		{
			return 1 < FindCreateEffectFindDataCount(Data);
		}

		public int FindCreateEffectCount()
		{
			return Effects.Count;
		}

		// Linear scan counting entries equal to Data by ==, giving 0 when Data is absent or the
		// list is empty.
		public int FindCreateEffectFindDataCount(JDataInfo_AbnormalEffect Data)
		{
			int num = 0;
			foreach (JDataInfo_AbnormalEffect effect in Effects)
			{
				if (effect == Data)
				{
					num++;
				}
			}
			return num;
		}

		// The Contains pre-check returns -1 for absent data; otherwise FindIndex gives the
		// position of the first match.
		public int FindCreateEffectDataIndex(JDataInfo_AbnormalEffect Data)
		{
			if (!CheckCreateEffect(Data))
			{
				return -1;
			}
			return Effects.FindIndex((JDataInfo_AbnormalEffect x) => x == Data);
		}

		// Returns null rather than an empty list when Data is absent, so callers must null-check;
		// for [A,B,A] and A the result is [0,2].
		public List<int> FindCreateEffectDataIndexLst(JDataInfo_AbnormalEffect Data)
		{
			if (!CheckCreateEffect(Data))
			{
				return null;
			}
			List<int> list = new List<int>();
			for (int i = 0; i < FindCreateEffectCount(); i++)
			{
				if (Data == Effects[i])
				{
					list.Add(i);
				}
			}
			return list;
		}

		// An out-of-range index yields null instead of throwing.
		public JDataInfo_AbnormalEffect FindCreateEffectData(int iIndex)
		{
			if (CheckCreateEffectContainerIndex(iIndex))
			{
				return null;
			}
			return Effects[iIndex];
		}

		// Returns every entry equal to the one at iIndex, including that entry itself, so a valid
		// index gives at least one element; for [A,B,A] and index 2 the result is [A,A], and an
		// invalid index gives null.
		public List<JDataInfo_AbnormalEffect> FindCreateEffectDataAll(int iIndex)
		{
			if (CheckCreateEffectContainerIndex(iIndex))
			{
				return null;
			}
			JDataInfo_AbnormalEffect CheckData = Effects[iIndex];
			return Effects.FindAll((JDataInfo_AbnormalEffect x) => x == CheckData);
		}

		// Filters on each entry's EffectFile string; FindAll returns an empty list when nothing
		// matches.
		public List<JDataInfo_AbnormalEffect> FindCreateEffectDataAll_EffectFile(string strEffectFile)
		{
			return Effects.FindAll((JDataInfo_AbnormalEffect x) => x.EffectFile == strEffectFile);
		}

		public List<JDataInfo_AbnormalEffect> FindCreateEffectDataAll_BoneName(string strBoneName)
		{
			return Effects.FindAll((JDataInfo_AbnormalEffect x) => x.BoneName == strBoneName);
		}

		// An out-of-range index is ignored silently and nothing is appended.
		public void SetCreateEffect(int iIndex, JDataInfo_AbnormalEffect SetData)
		{
			if (!CheckCreateEffectContainerIndex(iIndex))
			{
				Effects[iIndex] = SetData;
			}
		}

		// Replaces the iCount-th occurrence of FindData, counting from 1, with 0 or any negative
		// value meaning the first. num tracks the position and num2 the matches seen; the break
		// comes before num is incremented, so num stops on the matching index. For [A,B,A], A and
		// iCount 2, index 0 makes num2 1 and index 2 makes num2 2 and breaks with num 2. If iCount
		// exceeds the matches, num ends equal to Count and the final check skips the write.
		public void SetCreateEffect(JDataInfo_AbnormalEffect FindData, JDataInfo_AbnormalEffect SetData, int iCount = 0)
		{
			if (!CheckCreateEffect(FindData))
			{
				return;
			}
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < FindCreateEffectCount(); i++)
			{
				if (FindData == Effects[i])
				{
					num2++;
					if (num2 >= iCount)
					{
						break;
					}
				}
				num++;
			}
			if (num < FindCreateEffectCount())
			{
				Effects[num] = SetData;
			}
		}

		// Replaces every occurrence of FindData; the Contains check only turns the absent case
		// into an early return.
		public void SetCreatEffectAll(JDataInfo_AbnormalEffect FindData, JDataInfo_AbnormalEffect SetData)
		{
			if (!CheckCreateEffect(FindData))
			{
				return;
			}
			for (int i = 0; i < FindCreateEffectCount(); i++)
			{
				if (FindData == Effects[i])
				{
					Effects[i] = SetData;
				}
			}
		}

		// Appends without a duplicate check and always reports true.
		public bool AddCreateEffect(JDataInfo_AbnormalEffect Data)
		{
			Effects.Add(Data);
			return true;
		}

		public bool RemoveCreateEffect(int iIndex)
		{
			if (CheckCreateEffectContainerIndex(iIndex))
			{
				return false;
			}
			Effects.RemoveAt(iIndex);
			return true;
		}

		// List.Remove drops only the first occurrence; RemoveCreateEffectAll is the variant that
		// removes every copy.
		public bool RemoveCreateEffect(JDataInfo_AbnormalEffect Data)
		{
			if (!CheckCreateEffect(Data))
			{
				return false;
			}
			Effects.Remove(Data);
			return true;
		}

		public bool RemoveCreateEffectAll(JDataInfo_AbnormalEffect Data)
		{
			if (!CheckCreateEffect(Data))
			{
				return false;
			}
			// The count is taken before removing so the loop bound stays fixed while the list
			// shrinks; each Remove drops the first remaining copy, so [A,B,A] becomes [B].
			int count = FindCreateEffectFindDataCount(Data);
			for (int i = 0; i < count; i++)
			{
				Effects.Remove(Data);
			}
			return true;
		}

		// Always returns true, even on an already empty list.
		public bool RemoveAll_CreateEffect()
		{
			Effects.Clear();
			return true;
		}

		// Same inverted check as for Effects, applied to RemoveEffects: true means out of range.
		private bool CheckRemoveEffectContainerIndex(int iIndex)
		{
			if (iIndex < 0 || iIndex >= RemoveEffects.Count)
			{
				return true;
			}
			return false;
		}

		public bool CheckRemoveEffect(JDataInfo_AbnormalEffect Data)
		{
			return RemoveEffects.Contains(Data);
		}

		public bool CheckRemoveEffectDataOverlap(JDataInfo_AbnormalEffect Data)
		{
			return 1 < FindRemoveEffectFindDataCount(Data);
		}

		public int FindRemoveEffectCount()
		{
			return RemoveEffects.Count;
		}

		public int FindRemoveEffectFindDataCount(JDataInfo_AbnormalEffect Data)
		{
			int num = 0;
			foreach (JDataInfo_AbnormalEffect removeEffect in RemoveEffects)
			{
				if (removeEffect == Data)
				{
					num++;
				}
			}
			return num;
		}

		public int FindRemoveEffectDataIndex(JDataInfo_AbnormalEffect Data)
		{
			if (!CheckRemoveEffect(Data))
			{
				return -1;
			}
			return RemoveEffects.FindIndex((JDataInfo_AbnormalEffect x) => x == Data);
		}

		// Null when Data is absent, not an empty list.
		public List<int> FindRemoveEffectDataIndexLst(JDataInfo_AbnormalEffect Data)
		{
			if (!CheckRemoveEffect(Data))
			{
				return null;
			}
			List<int> list = new List<int>();
			for (int i = 0; i < FindRemoveEffectCount(); i++)
			{
				if (Data == RemoveEffects[i])
				{
					list.Add(i);
				}
			}
			return list;
		}

		public JDataInfo_AbnormalEffect FindRemoveEffectData(int iIndex)
		{
			if (CheckRemoveEffectContainerIndex(iIndex))
			{
				return null;
			}
			return RemoveEffects[iIndex];
		}

		// The entry at iIndex is itself among the returned matches; null when iIndex is out of
		// range.
		public List<JDataInfo_AbnormalEffect> FindRemoveEffectDataAll(int iIndex)
		{
			if (CheckRemoveEffectContainerIndex(iIndex))
			{
				return null;
			}
			JDataInfo_AbnormalEffect CheckData = RemoveEffects[iIndex];
			return RemoveEffects.FindAll((JDataInfo_AbnormalEffect x) => x == CheckData);
		}

		public List<JDataInfo_AbnormalEffect> FindRemoveEffectDataAll_EffectFile(string strEffectFile)
		{
			return RemoveEffects.FindAll((JDataInfo_AbnormalEffect x) => x.EffectFile == strEffectFile);
		}

		public List<JDataInfo_AbnormalEffect> FindRemoveEffectDataAll_BoneName(string strBoneName)
		{
			return RemoveEffects.FindAll((JDataInfo_AbnormalEffect x) => x.BoneName == strBoneName);
		}

		public void SetRemoveEffect(int iIndex, JDataInfo_AbnormalEffect SetData)
		{
			if (!CheckRemoveEffectContainerIndex(iIndex))
			{
				RemoveEffects[iIndex] = SetData;
			}
		}

		// Same occurrence rule as the Effects overload: iCount counts matches from 1, 0 or below
		// picks the first, and a count beyond the matches changes nothing.
		public void SetRemoveEffect(JDataInfo_AbnormalEffect FindData, JDataInfo_AbnormalEffect SetData, int iCount = 0)
		{
			if (!CheckRemoveEffect(FindData))
			{
				return;
			}
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < FindRemoveEffectCount(); i++)
			{
				if (FindData == RemoveEffects[i])
				{
					num2++;
					if (num2 >= iCount)
					{
						break;
					}
				}
				num++;
			}
			if (num < FindRemoveEffectCount())
			{
				RemoveEffects[num] = SetData;
			}
		}

		public void SetRemoveEffectAll(JDataInfo_AbnormalEffect FindData, JDataInfo_AbnormalEffect SetData)
		{
			if (!CheckRemoveEffect(FindData))
			{
				return;
			}
			for (int i = 0; i < FindRemoveEffectCount(); i++)
			{
				if (FindData == RemoveEffects[i])
				{
					RemoveEffects[i] = SetData;
				}
			}
		}

		// Duplicates are accepted and the result is always true.
		public bool AddRemoveEffect(JDataInfo_AbnormalEffect Data)
		{
			RemoveEffects.Add(Data);
			return true;
		}

		public bool RemoveRemoveEffect(int iIndex)
		{
			if (CheckRemoveEffectContainerIndex(iIndex))
			{
				return false;
			}
			RemoveEffects.RemoveAt(iIndex);
			return true;
		}

		public bool RemoveRemoveEffect(JDataInfo_AbnormalEffect Data)
		{
			if (!CheckRemoveEffect(Data))
			{
				return false;
			}
			RemoveEffects.Remove(Data);
			return true;
		}

		// Counts first, then removes the first remaining copy that many times, leaving no copy of
		// Data.
		public bool RemoveRemoveEffectAll(JDataInfo_AbnormalEffect Data)
		{
			if (!CheckRemoveEffect(Data))
			{
				return false;
			}
			int count = FindRemoveEffectFindDataCount(Data);
			for (int i = 0; i < count; i++)
			{
				RemoveEffects.Remove(Data);
			}
			return true;
		}

		public bool RemoveAll_RemoveEffect()
		{
			RemoveEffects.Clear();
			return true;
		}

		// Inverted range check for RemoveOnceEffects: true means iIndex lies outside 0 to Count-1.
		private bool CheckRemoveEffectOnceContainerIndex(int iIndex)
		{
			if (iIndex < 0 || iIndex >= RemoveOnceEffects.Count)
			{
				return true;
			}
			return false;
		}

		public bool CheckRemoveEffectOnce(JDataInfo_AbnormalEffect Data)
		{
			return RemoveOnceEffects.Contains(Data);
		}

		public bool CheckRemoveEffectOnceDataOverlap(JDataInfo_AbnormalEffect Data)
		{
			return 1 < FindRemoveEffectOnceFindDataCount(Data);
		}

		public int FindRemoveEffectOnceCount()
		{
			return RemoveOnceEffects.Count;
		}

		public int FindRemoveEffectOnceFindDataCount(JDataInfo_AbnormalEffect Data)
		{
			int num = 0;
			foreach (JDataInfo_AbnormalEffect removeOnceEffect in RemoveOnceEffects)
			{
				if (removeOnceEffect == Data)
				{
					num++;
				}
			}
			return num;
		}

		public int FindRemoveEffectOnceDataIndex(JDataInfo_AbnormalEffect Data)
		{
			if (!CheckRemoveEffectOnce(Data))
			{
				return -1;
			}
			return RemoveOnceEffects.FindIndex((JDataInfo_AbnormalEffect x) => x == Data);
		}

		// Returns null rather than an empty list when Data is absent from RemoveOnceEffects.
		public List<int> FindRemoveEffectOnceDataIndexLst(JDataInfo_AbnormalEffect Data)
		{
			if (!CheckRemoveEffectOnce(Data))
			{
				return null;
			}
			List<int> list = new List<int>();
			for (int i = 0; i < FindRemoveEffectOnceCount(); i++)
			{
				if (Data == RemoveOnceEffects[i])
				{
					list.Add(i);
				}
			}
			return list;
		}

		public JDataInfo_AbnormalEffect FindRemoveEffectOnceData(int iIndex)
		{
			if (CheckRemoveEffectOnceContainerIndex(iIndex))
			{
				return null;
			}
			return RemoveOnceEffects[iIndex];
		}

		// Includes the entry at iIndex itself among the matches; null when iIndex is out of range.
		public List<JDataInfo_AbnormalEffect> FindRemoveEffectOnceDataAll(int iIndex)
		{
			if (CheckRemoveEffectOnceContainerIndex(iIndex))
			{
				return null;
			}
			JDataInfo_AbnormalEffect CheckData = RemoveOnceEffects[iIndex];
			return RemoveOnceEffects.FindAll((JDataInfo_AbnormalEffect x) => x == CheckData);
		}

		public List<JDataInfo_AbnormalEffect> FindRemoveEffectOnceDataAll_EffectFile(string strEffectFile)
		{
			return RemoveOnceEffects.FindAll((JDataInfo_AbnormalEffect x) => x.EffectFile == strEffectFile);
		}

		public List<JDataInfo_AbnormalEffect> FindRemoveEffectOnceDataAll_BoneName(string strBoneName)
		{
			return RemoveOnceEffects.FindAll((JDataInfo_AbnormalEffect x) => x.BoneName == strBoneName);
		}

		public void SetRemoveEffectOnce(int iIndex, JDataInfo_AbnormalEffect SetData)
		{
			if (!CheckRemoveEffectOnceContainerIndex(iIndex))
			{
				RemoveOnceEffects[iIndex] = SetData;
			}
		}

		// Picks the iCount-th match from 1 as in the other two overloads; with [B,A], A and iCount
		// 5 the loop runs off the end, num becomes 2 and no write happens.
		public void SetRemoveEffectOnce(JDataInfo_AbnormalEffect FindData, JDataInfo_AbnormalEffect SetData, int iCount = 0)
		{
			if (!CheckRemoveEffectOnce(FindData))
			{
				return;
			}
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < FindRemoveEffectOnceCount(); i++)
			{
				if (FindData == RemoveOnceEffects[i])
				{
					num2++;
					if (num2 >= iCount)
					{
						break;
					}
				}
				num++;
			}
			if (num < FindRemoveEffectOnceCount())
			{
				RemoveOnceEffects[num] = SetData;
			}
		}

		public void SetRemoveEffectOnceAll(JDataInfo_AbnormalEffect FindData, JDataInfo_AbnormalEffect SetData)
		{
			if (!CheckRemoveEffectOnce(FindData))
			{
				return;
			}
			for (int i = 0; i < FindRemoveEffectOnceCount(); i++)
			{
				if (FindData == RemoveOnceEffects[i])
				{
					RemoveOnceEffects[i] = SetData;
				}
			}
		}

		// Appends without a duplicate check and always reports true.
		public bool AddRemoveEffectOnce(JDataInfo_AbnormalEffect Data)
		{
			RemoveOnceEffects.Add(Data);
			return true;
		}

		public bool RemoveRemoveEffectOnce(int iIndex)
		{
			if (CheckRemoveEffectOnceContainerIndex(iIndex))
			{
				return false;
			}
			RemoveOnceEffects.RemoveAt(iIndex);
			return true;
		}

		public bool RemoveRemoveEffectOnce(JDataInfo_AbnormalEffect Data)
		{
			if (!CheckRemoveEffectOnce(Data))
			{
				return false;
			}
			RemoveOnceEffects.Remove(Data);
			return true;
		}

		// Removes every copy of Data from RemoveOnceEffects and returns false only when it was
		// absent.
		public bool RemoveRemoveEffectOnceAll(JDataInfo_AbnormalEffect Data)
		{
			if (!CheckRemoveEffectOnce(Data))
			{
				return false;
			}
			int count = FindRemoveEffectOnceFindDataCount(Data);
			for (int i = 0; i < count; i++)
			{
				RemoveOnceEffects.Remove(Data);
			}
			return true;
		}

		public bool RemoveAll_RemoveEffectOnce()
		{
			RemoveOnceEffects.Clear();
			return true;
		}
	}
}
