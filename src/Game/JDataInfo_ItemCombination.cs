/*
 * Holds an item combination recipe with progress time, description, cost and two lists: materials
 * consumed and results produced. Each list has a matching set of one-line helpers: a private index
 * check that returns true when the index is out of range, lookup by index or by item key, add with
 * a duplicate check, and removal by key, by instance or by index. Removal by key reuses the key
 * lookup, so it removes only the first match.
 */
using System.Collections.Generic;
using System;

namespace Zensator.Game
{
    [Serializable]
    public class JDataInfo_ItemCombination : JDataInfo_CategoryBase
    {
        #region Override
        public override eDataInfoType DataInfoType { get { return eDataInfoType.ItemConbination; } }
        #endregion
        [Serializable]
        public class NItemCombinationMaterial
        {
            public int ItemKey;
            public int StackCount;
        }
        [Serializable]
        public class NItemCombinationResult
        {
            public int ItemKey;
            public int StackCount;
            public bool Display;
        }
        #region 클라이언트 스크립트로 잠시 사용할 코드
        public float ProgressTime = 1.0f;
        public string Desc = "";
        public int Charge;      // 제조 비용
        #endregion
        public List<NItemCombinationMaterial> Material                  = new List<NItemCombinationMaterial>();  
        public List<NItemCombinationResult> Result                      = new List<NItemCombinationResult>();      

        /// <summary>
        /// True means invalid: e.g. with 2 materials, indexes 0 and 1 give false, while -1 and 2
        /// give true.
        /// </summary>
        private bool CheckMaterialContainerIndex(int iIndex) { if (0 > iIndex || Material.Count <= iIndex) return true; return false; }
        public bool CheckMaterialData(NItemCombinationMaterial CheckData) { return Material.Contains(CheckData); }
        public int FindDataMaterialContainerIndex(NItemCombinationMaterial FindData) { return Material.FindIndex(x => x == FindData); }
        /// <summary>
        /// First material in list order with this key, or null.
        /// </summary>
        public NItemCombinationMaterial FindMaterialData_ItemKey(int iItemKey) { return Material.Find(x => x.ItemKey == iItemKey); }
        public NItemCombinationMaterial FindMaterialData(int iIndex) { if (CheckMaterialContainerIndex(iIndex)) return null; return Material[iIndex]; }
        /// <summary>
        /// Contains compares NItemCombinationMaterial by reference, so two different instances with
        /// equal fields can both be added.
        /// </summary>
        public bool AddMaterialData(NItemCombinationMaterial AddData) { if (CheckMaterialData(AddData) == true) return false; Material.Add(AddData); return true; }
        /// <summary>
        /// A missing key gives null from the lookup, and Remove(null) then returns false unless the
        /// list holds a null entry.
        /// </summary>
        public bool RemoveMaterialData_ItemKey(int iItemKey) { return Material.Remove(FindMaterialData_ItemKey(iItemKey)); }
        public bool RemoveMaterialData(NItemCombinationMaterial RemoveData) { return Material.Remove(RemoveData); }
        public bool RemoveMaterialData(int iIndex) { if (CheckMaterialContainerIndex(iIndex) == true) return false; Material.RemoveAt(iIndex); return true; }
        public bool RemoveAll_MaterialData() { Material.Clear(); return true; }

        private bool CheckResultContainerIndex(int iIndex) { if (0 > iIndex || Result.Count <= iIndex) return true; return false; }
        public bool CheckResultData(NItemCombinationResult CheckData) { return Result.Contains(CheckData); }
        /// <summary>
        /// FindIndex with == matches the same instance only and returns -1 when it is absent.
        /// </summary>
        public int FindResultContainerIndex(NItemCombinationResult FindData) { return Result.FindIndex(x => x == FindData); }
        /// <summary>
        /// First result in list order with this key, or null.
        /// </summary>
        public NItemCombinationResult FindResultData_ItemKey(int iKey) { return Result.Find(x => x.ItemKey == iKey); }
        public NItemCombinationResult FindResultData(int iIndex) { if (CheckResultContainerIndex(iIndex)) return null; return Result[iIndex]; }
        public bool AddResultData(NItemCombinationResult AddData) { if (CheckResultData(AddData) == true) return false; Result.Add(AddData); return true; }
        public bool RemoveResultData_ItemKey(int iKey) { return Result.Remove(FindResultData_ItemKey(iKey)); }
        public bool RemoveResultData(NItemCombinationResult RemoveData) { return Result.Remove(RemoveData); }
        /// <summary>
        /// Returns false with no change for an out-of-range index, and true after removing.
        /// </summary>
        public bool RemoveResultData(int iIndex) { if (CheckResultContainerIndex(iIndex) == true) return false; Result.RemoveAt(iIndex); return true; }
        public bool RemoveAll_ResultData() { Result.Clear();  return true; }

    }
}
