/*
 * Defines a combination recipe: crafting settings such as cost, required artisan level and
 * progress time, a list of input materials and a list of possible results. Materials and results
 * each have their own helpers for index checks, lookup, replacement, addition and removal.
 * Index-based helpers go through a private check that returns true for an out-of-range index, and
 * in that case they change nothing. Searches by key take the first match in list order. Removals
 * that scan with foreach stop or start over right after removing, because a List cannot change
 * while it is being enumerated.
 */
using System.Collections.Generic;
using System;
namespace Zensator.Game
{
    [Serializable]
    public class JDataInfo_Combination : JDataInfo_CategoryBase
    {
        #region Override
        public override eDataInfoType DataInfoType { get { return eDataInfoType.Combination; } }
        #endregion
        #region 클라이언트 스크립트로 잠시 사용할 코드
        public string Desc;
        public int GroupKey;
        public int UseArtisan;
        public int ArtisanLevel         = 1;                // 조합시키는 사몸에게 요구하는 장인스킬 최소 레벨
        public int eToolType;
        public int Charge;              // 조합 비용
        public int ItemKey;
        public float ProgressTime       = 1.0f;

        #endregion
        /// <summary>
        /// Inputs the recipe consumes, each an item key with a stack count.
        /// </summary>
        public List<CombinationMaterial> lstMaterial                     = new List<CombinationMaterial>();
        /// <summary>
        /// Possible outputs, each with an item key, a stack count, a Probability value, experience
        /// and a flag for client display.
        /// </summary>
        public List<CombinationResult> lstResult                        = new List<CombinationResult>();

        [Serializable]
        public class CombinationMaterial
        {
            public int ItemKey;
            public int StackCount;
        }
        [Serializable]
        public class CombinationResult
        {
            public int ItemKey;
            public int StackCount;
            public int Probability;

            public long Exp;
            public bool Display             = false;          // 클라이언트에서 보여질 것인가.
        }
        /// <summary>
        /// True means the index is out of range (negative or at least Count), not that it is valid.
        /// </summary>
        private bool CheckMatierialContainerIndex(int iIndex) { if (iIndex < 0 || lstMaterial.Count <= iIndex) return true; return false; }
        public bool CheckMaterialData(CombinationMaterial CheckData) { return lstMaterial.Contains(CheckData); }
        public int FindMaterialDataContainerIndex(CombinationMaterial FindData) { return lstMaterial.FindIndex(x => x == FindData); }
        public CombinationMaterial FindMaterialData(int iIndex) { if (CheckMatierialContainerIndex(iIndex)) return null; return lstMaterial[iIndex]; }
        public CombinationMaterial FindMaterialData_ItemKey(int iKey)
        {
            foreach (CombinationMaterial v in lstMaterial)
                if (v.ItemKey == iKey)
                    return v;
            return null;
        }
        /// <summary>
        /// Returns the stack count of the first material with this key, or -1 when none matches, so
        /// a miss cannot be told apart from a stored count of -1.
        /// </summary>
        public int FindMaterialStackCount(int iKey)
        {
            foreach (CombinationMaterial v in lstMaterial)
                if (v.ItemKey == iKey)
                    return v.StackCount;
            return -1;
        }

        /// <summary>
        /// Replaces the slot that holds FindData. FindIndex compares with ==, which for
        /// CombinationMaterial matches the same instance only. When FindData is absent, FindIndex
        /// gives -1, the range check rejects it and the list stays as it was.
        /// </summary>
        public void SetMaterialData(CombinationMaterial FindData, CombinationMaterial SetData)
        {
            int iIndex = FindMaterialDataContainerIndex(FindData);
            if (CheckMatierialContainerIndex(iIndex)) return;

            lstMaterial[iIndex] = SetData;
        }
        public void SetMaterialData(int iIndex, CombinationMaterial SetData)
        {
            if (CheckMatierialContainerIndex(iIndex)) return;
            lstMaterial[iIndex] = SetData;
        }
        /// <summary>
        /// Sets StackCount on the first material with iKey, or on every such material when bOverlap
        /// is true; e.g. keys [7,7] with iKey 7 update only the first entry unless bOverlap is set.
        /// Entries are changed in place, not replaced, so editing them inside this foreach is
        /// allowed.
        /// </summary>
        public void SetMaterialData(int iKey, int iStackCount, bool bOverlap = false)
        {
            foreach (CombinationMaterial v in lstMaterial)
            {
                if (v.ItemKey == iKey)
                {
                    v.StackCount = iStackCount;
                    if (bOverlap) continue;
                    break;
                }
            }
        }

        /// <summary>
        /// Contains uses reference equality for CombinationMaterial, so only the same instance is
        /// refused as a duplicate.
        /// </summary>
        public bool AddMaterialdata(CombinationMaterial AddData)
        {
            if (CheckMaterialData(AddData) == true)
                return false;
            lstMaterial.Add(AddData);
            return true;
        }

        public bool RemoveMaterialData(CombinationMaterial RemoveData) { return lstMaterial.Remove(RemoveData); }
        public bool RemoveMaterialData(int iIndex)
        {
            if (CheckMatierialContainerIndex(iIndex))
                return false;
            lstMaterial.RemoveAt(iIndex);
            return false;
        }
        /// <summary>
        /// Finds the first matching entry first and removes it after the loop, so the list is not
        /// changed while it is being enumerated.
        /// </summary>
        public bool RemoveMaterialData_ItemKey(int iKey)
        {
            CombinationMaterial temp = null;
            foreach (CombinationMaterial v in lstMaterial)
            {
                if(v.ItemKey == iKey)
                {
                    temp = v;
                    break;
                }
            }
            if (temp == null) return false;
            return lstMaterial.Remove(temp);
        }

        /// <summary>
        /// Removes the first material whose StackCount equals iStackCount, or all of them when
        /// bOverlap is true, and returns true if anything was removed.
        /// </summary>
        public bool RemoveMaterialData_StackCount(int iStackCount, bool bOverlap = false)
        {
            bool ret = false;
            if (bOverlap)
                while (bOverlap)
                {
                    // Each pass removes at most one match and then leaves the foreach, because
                    // removing during enumeration makes the enumerator throw; the while loop then
                    // starts a new scan. E.g. counts [5,3,5] with 5 take two passes that remove
                    // and a third that finds nothing, leaving [3].
                    bOverlap = false;
                    foreach (CombinationMaterial v in lstMaterial)
                        if (v.StackCount == iStackCount)
                        {
                            lstMaterial.Remove(v);
                            ret = true;
                            bOverlap = true;
                            break;
                        }
                }
            else
            foreach(CombinationMaterial v in lstMaterial)
                if(v.StackCount == iStackCount)
                {
                    // Breaks straight after Remove so the enumerator never moves on over the
                    // changed list.
                    lstMaterial.Remove(v);
                    ret = true;
                    break;
                }
            return ret;
        }
        public bool RemoveAll_MaterialData()
        {
            lstMaterial.Clear();
            return true;
        }


        /// <summary>
        /// Same out-of-range test as for materials: true means invalid.
        /// </summary>
        bool CheckResultContainerIndex(int iIndex) { if (0 > iIndex || lstResult.Count <= iIndex) return true; return false; }
        public bool CheckResultData(CombinationResult CheckData) { return lstResult.Contains(CheckData); }
        public int FindResultDataContainerIndex(CombinationResult FindData) { return lstResult.FindIndex(x => x == FindData); }
        public CombinationResult FindResultData(int iIndex) { if (CheckResultContainerIndex(iIndex)) return null; return lstResult[iIndex]; }
        /// <summary>
        /// First result in list order with this item key, or null.
        /// </summary>
        public CombinationResult FindResultData_ItemKey(int iItemKey)
        {
            foreach(CombinationResult v in lstResult)
                if(v.ItemKey == iItemKey)
                    return v;
            return null;
        }

        public void SetResultData(int iIndex, CombinationResult SetData)
        {
            if (CheckResultContainerIndex(iIndex))
                return;
            lstResult[iIndex] = SetData;
        }
        /// <summary>
        /// Replaces the slot of FindData, found by reference through FindIndex; an absent FindData
        /// gives -1 and nothing changes.
        /// </summary>
        public void SetResultData(CombinationResult FindData, CombinationResult SetData)
        {
            int iIndex = FindResultDataContainerIndex(FindData);
            if (CheckResultContainerIndex(iIndex))
                return;
            lstResult[iIndex] = SetData;
        }
        public void SetResultData_ItemKey(int iItemKey, CombinationResult SetData)
        {
            foreach(CombinationResult v in lstResult)
            {
                if (v.ItemKey == iItemKey)
                    return;
            }
        }

        /// <summary>
        /// CombinationResult does not override Equals, so the duplicate check matches the same
        /// instance only.
        /// </summary>
        public bool AddResultData(CombinationResult AddData)
        {
            if (CheckResultData(AddData) == true)
                return false;
            lstResult.Add(AddData);
            return true;
        }

        public bool RemoveData(CombinationResult RemoveData) { return lstResult.Remove(RemoveData); }
        public bool RemoveData(int iIndex)
        {
            if (CheckResultContainerIndex(iIndex) == true) 
                return true;
            lstResult.RemoveAt(iIndex);
            return false;
        }
        /// <summary>
        /// Returns from inside the foreach straight after Remove, so the enumerator never runs on
        /// the changed list; only the first matching result is removed.
        /// </summary>
        public bool RemoveData_ItemKey(int iItemKey)
        {
            foreach(CombinationResult v in lstResult)
                if(v.ItemKey == iItemKey)
                {
                    lstResult.Remove(v);
                    return true;
                }
            return false;
        }
        /// <summary>
        /// Clears all results; the materials list is not touched.
        /// </summary>
        public bool RemoveAll_ItemKey()
        {
            lstResult.Clear();
            return true;
        }
        
    }
}
