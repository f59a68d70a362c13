/*
 * Holds combination tool data: an NPC key, a tool type, an artisan key and a list of recipe group
 * keys, with helpers that read, replace, add and remove those keys. Index-based helpers use a
 * check that returns true for an out-of-range index, and index lookups return -1 in that case.
 * Group keys are compared as integer values, so AddRecipeGroupKey keeps them distinct.
 */
using System.Collections.Generic;
using System;
namespace Zensator.Game
{
    [Serializable]
    public class JDataInfo_CombinationTool : JDataInfo_CategoryBase
    {
        #region Override
        public override eDataInfoType DataInfoType { get { return eDataInfoType.CombinationTool; } }
        #endregion
        #region 클라이언트 스크립트로 잠시 사용할 코드
        public int NpcKey;
        public List<int> lstRecipeGroupKey;
        public string Desc;
        public int eToolType;       //조합 분류
        public int UseArtisan;      //장인 키
        #endregion

        private bool CheckRecipeGroupKeyContainerIndex(int iIndex) { if (0 > iIndex || lstRecipeGroupKey.Count <= iIndex) return true; return false; }
        public bool CheckRecipeGroupKeyData(int iKey) { return lstRecipeGroupKey.Contains(iKey); }
        public int FindRecipeGroupKeyContainerIndex(int iKey) { return lstRecipeGroupKey.FindIndex(x => x == iKey); }
        /// <summary>
        /// Returns -1 for an out-of-range index, so a stored key of -1 looks the same as a miss.
        /// </summary>
        public int FindRecipeGroupKey(int iIndex) { if (CheckRecipeGroupKeyContainerIndex(iIndex)) return -1; return lstRecipeGroupKey[iIndex]; }
        
        public void SetRecipeGroupKey(int iIndex,int iSetKey)
        {
            if(CheckRecipeGroupKeyContainerIndex(iIndex) == true)
                return;
            lstRecipeGroupKey[iIndex] = iSetKey;
        }
        /// <summary>
        /// Replaces the first slot that holds iFindGroupKey; a missing key gives index -1, which
        /// the range check rejects, so nothing changes.
        /// </summary>
        public void SetRecipeGroupKey_GroupKey(int iFindGroupKey, int iSetKey)
        {
            int iIndex = FindRecipeGroupKeyContainerIndex(iFindGroupKey);
            if (!CheckRecipeGroupKeyContainerIndex(iIndex))
                lstRecipeGroupKey[iIndex] = iSetKey;
        }

        /// <summary>
        /// Refuses a key that is already listed and returns false.
        /// </summary>
        public bool AddRecipeGroupKey(int iAddKey)
        {
            if (CheckRecipeGroupKeyData(iAddKey) == true)
                return false;
            lstRecipeGroupKey.Add(iAddKey);
            return true;
        }
        public bool RemoveRecipeGroupKey(int iIndex)
        {
            if (CheckRecipeGroupKeyContainerIndex(iIndex) == true)
                return false;
            lstRecipeGroupKey.RemoveAt(iIndex);
            return true;
        }
        /// <summary>
        /// Removes only the first occurrence of the key.
        /// </summary>
        public bool RemoveRecipeGroupKey_GroupKey(int iRemoveKey)
        {
            return  lstRecipeGroupKey.Remove(iRemoveKey);
        }

    }
}
