/*
 * Holds item combination NPC data: an NPC key, a description and a list of item combination keys.
 * The helpers look up, add and remove keys by value or by position, and index-based ones use a
 * check that returns true when the index is out of range.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
namespace Zensator.Game
{
    [Serializable]
    public class JDataInfo_ItemCombinationNpc : JDataInfo_CategoryBase
    {
        #region Override
        public override eDataInfoType DataInfoType { get { return eDataInfoType.ItemConbinationNpc; } }
        #endregion
        #region 클라이언트 스크립트로 잠시 사용할 코드
        public int NpcKey;
        public string Desc                                              = "";
        #endregion
        public List<int> lstItemCombinationKey                          = new List<int>();

        private bool CheckItemCombinationKeyContainerIndex(int iIndex) { if (0 > iIndex || lstItemCombinationKey.Count <= iIndex) return true; return false; }
        public bool CheckItemCombinationKeyData(int iKey) { return lstItemCombinationKey.Contains(iKey); }
        public int FindItemCombinationKeyContainerIndex(int iKey) { return lstItemCombinationKey.FindIndex(x => x == iKey); }
        /// <summary>
        /// Returns -1 for an out-of-range index.
        /// </summary>
        public int FindItemCombinationKeyData(int iIndex) { if (CheckItemCombinationKeyContainerIndex(iIndex)) return -1; return lstItemCombinationKey[iIndex]; }
        /// <summary>
        /// Integer keys are compared by value, so a key that is already listed is refused and the
        /// method returns false.
        /// </summary>
        public bool AddItemCombinationKeyData(int iKey) { if (CheckItemCombinationKeyData(iKey) == true) return false; lstItemCombinationKey.Add(iKey); return true; }
        /// <summary>
        /// Removes only the first occurrence of iKey, which is the only one when keys were added
        /// through AddItemCombinationKeyData.
        /// </summary>
        public bool RemoveItemCombinationData(int iKey) { return lstItemCombinationKey.Remove(iKey); }
        public bool RemoveItemCombinationData_ContainerIndex(int iIndex) { if (CheckItemCombinationKeyContainerIndex(iIndex) == true) return false; lstItemCombinationKey.RemoveAt(iIndex); return true; }
        public bool RemoveAll_ItemCombinationKey() { lstItemCombinationKey.Clear(); return true; }

    }
}
