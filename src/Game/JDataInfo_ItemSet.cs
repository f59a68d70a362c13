/*
 * Holds item set data: a description, the member items and a list of option entries, each pairing
 * an item option with an item count. Both lists follow the same helper pattern: a private index
 * check that returns true when the index is out of range, lookup by index that returns null in
 * that case, an add that refuses an entry already in the list, and removal by instance, by index
 * or clearing the list. Member items can also be found or removed by name or by key, taking the
 * first match in list order.
 */
using System.Collections.Generic;
using System;
using System.Linq;
namespace Zensator.Game
{
    [Serializable]
    public class JDataInfo_ItemSet : JDataInfo_CategoryBase
    {
        #region Override
        public override eDataInfoType DataInfoType { get { return eDataInfoType.ItemSet; } }
        #endregion
        #region 클라이언트 스크립트로 잠시 사용할 코드

        public string Desc;
        #endregion
        public List<JDataInfo_Item> lstItem                             = new List<JDataInfo_Item>();
        /// <summary>
        /// True means invalid; e.g. with 4 items, the indexes -1 and 4 are rejected.
        /// </summary>
        private bool CheckItemContainerIndex(int iIndex)
        {
            if (0 > iIndex || lstItem.Count <= iIndex)
                return true;
            return false;
        }
        /// <summary>
        /// Contains relies on JDataInfo_Item's equality, so whether copies with equal values count
        /// as duplicates depends on that type.
        /// </summary>
        public bool CheckItemData(JDataInfo_Item CheckData) { return lstItem.Contains(CheckData); }
        public int FindItemDataContainerIndex(JDataInfo_Item FindData) { return lstItem.FindIndex(x => x == FindData); }
        public JDataInfo_Item FindItemData(int iIndex)
        {
            if (CheckItemContainerIndex(iIndex))
                return null;
            return lstItem[iIndex];
        }
        /// <summary>
        /// First item whose Name equals strName, or null.
        /// </summary>
        public JDataInfo_Item FindItemData_Name(string strName) { return lstItem.Find(x => x.Name == strName); }
        public JDataInfo_Item FindItemData_Key(int iKey) { return lstItem.Find(x=>x.Key==iKey); }
        public bool AddItemData(JDataInfo_Item AddData)
        {
            if (CheckItemData(AddData) == true)
                return false;
            lstItem.Add(AddData);
            return true;
        }
        /// <summary>
        /// When no item has that name, the lookup gives null and Remove returns false unless the
        /// list holds a null entry.
        /// </summary>
        public bool RemoveItemData_Name(string strName) { return lstItem.Remove(FindItemData_Name(strName)); }
        public bool RemoveItemData_Key(int iKey) { return lstItem.Remove(FindItemData_Key(iKey)); }
        public bool RemoveItemData(JDataInfo_Item RemoveData) { return lstItem.Remove(RemoveData); }
        public bool RemoveItemData(int iIndex)
        {
            if (CheckItemContainerIndex(iIndex) == true)
                return false;
            lstItem.RemoveAt(iIndex);
            return true;
        }
        public bool RemoveAll_ItemData()
        {
            lstItem.Clear();
            return true;
        }


        /// <summary>
        /// Option entries of the set, each an item option with an item count.
        /// </summary>
        public List<NItemOptionInfo> lstItemOptionInfo                      =   new List<NItemOptionInfo>();
        [Serializable]
        public class NItemOptionInfo
        {
            public JDataInfo_ItemOption     ItemOption;
            public int                      ItemCount;
        }
        private bool CheckItemOptionInfoContainerIndex(int iIndex)
        {
            if (0 > iIndex || lstItemOptionInfo.Count <= iIndex)
                return true;
            return false;
        }
        /// <summary>
        /// NItemOptionInfo does not override Equals here, so Contains and the duplicate check in
        /// AddItemOptionInfoData match the same instance only.
        /// </summary>
        public bool CheckItemOptionInfoData(NItemOptionInfo CheckData) { return lstItemOptionInfo.Contains(CheckData); }
        public int FindItemOptionInfoDataContainerIndex(NItemOptionInfo FindData) { return lstItemOptionInfo.FindIndex(x => x == FindData); }
        public NItemOptionInfo FindItemOptionInfoData(int iIndex)
        {
            if (CheckItemOptionInfoContainerIndex(iIndex))
                return null;
            return lstItemOptionInfo[iIndex];
        }

        public bool AddItemOptionInfoData(NItemOptionInfo AddData)
        {
            if (CheckItemOptionInfoData(AddData) == true)
                return false;
            lstItemOptionInfo.Add(AddData);
            return true;
        }

        public bool RemoveItemOptionInfoData(NItemOptionInfo RemoveData)
        {
            return lstItemOptionInfo.Remove(RemoveData);
        }
        /// <summary>
        /// Returns false for an out-of-range index, and true after RemoveAt.
        /// </summary>
        public bool RemoveItemOptionInfoData(int iIndex)
        {
            if (CheckItemOptionInfoContainerIndex(iIndex) == true)
                return false;
            lstItemOptionInfo.RemoveAt(iIndex);
            return true;
        }
        public bool RemoveAll_ItemOptionInfoData()
        {
            lstItemOptionInfo.Clear();
            return true;
        }

    }
}
