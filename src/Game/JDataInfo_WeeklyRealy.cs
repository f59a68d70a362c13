/*
 * Holds buff keys in seven lists chosen by lvl, plus one description string. Every key method
 * indexes lstBuffKey[lvl] directly, so lvl must be 0 to 6. ChangeBuffKey and RemoveBuffIdx ignore
 * an idx outside the chosen list.
 */
using System;
using System.Collections.Generic;
using FlexFramework.Excel;

namespace Zensator.Game
{
    [Serializable]
    public class JDataInfo_WeeklyRealy : JDataInfo_CategoryBase
    {
        /// <summary>
        /// The array length of 7 fixes the valid lvl range, and each slot starts empty.
        /// </summary>
        public List<int>[] lstBuffKey = new List<int>[7] { new List<int>(), new List<int>(), new List<int>(), new List<int>(), new List<int>(), new List<int>(), new List<int>() };

        public string Desc;

        public override eDataInfoType DataInfoType
        {
            get { return eDataInfoType.WeeklyRelay; }
        }

        void AddBuffKey(int lvl, int key)
        {
            lstBuffKey[lvl].Add(key);
        }

        public void AddBuffDesc(string desc)
        {
            Desc = desc;
        }

        public int FindBuffKey(int lvl, int idx)
        {
            // Returns 0 only for an empty slot; otherwise idx is not range-checked.
            if (lstBuffKey[lvl].Count <= 0)
                return 0;
            return lstBuffKey[lvl][idx];
        }

        public string FindBuffDesc()
        {
            return Desc;
        }

        public void ChangeBuffKey(int lvl, int idx, int key)
        {
            if (idx < 0)
                return;
            // idx + 1 > Count means idx >= Count. With 2 keys, idx 2 is ignored.
            if (idx + 1 > lstBuffKey[lvl].Count)
                return;
            lstBuffKey[lvl][idx] = key;
        }

        public void ChangeBuffDesc(string desc)
        {
            Desc = desc;
        }

        public void RemoveBuffKey(int lvl, int key)
        {
            // Removes only the first occurrence of key.
            lstBuffKey[lvl].Remove(key);
        }

        public void RemoveBuffIdx(int lvl, int idx)
        {
            if (idx < 0)
                return;
            if (idx + 1 > lstBuffKey[lvl].Count)
                return;
            lstBuffKey[lvl].RemoveAt(idx);
        }

        public void RemoveBuffDesc()
        {
            // Clears to an empty string, not null.
            Desc = "";
        }
    }
}
