/*
 * Describes a sale product as a list of item entries plus an optional icon file name, with helpers
 * that look up, add and remove entries. Index-based lookups and removals first call
 * CheckItemInfoContainerIndex, which returns true for an out-of-range index, so callers then
 * return null or false. Lookups by field return the first entry in list order that matches, and
 * the removals by field reuse those lookups. FindIconFilename takes the icon from the product
 * itself or, if it has none, from the item table.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Zensator.Game
{
    [Serializable]
    public class C9DataInfoSaleProduct : JDataInfo_CategoryBase
    {
        #region Override
        /// <summary>
        /// Reports the SaleProduct category for this data object.
        /// </summary>
        public override eDataInfoType DataInfoType { get { return eDataInfoType.SaleProduct; } }
        #endregion
        /// <summary>
        /// Items sold under this product, each with a key, sale and use periods, a belong flag, a
        /// color index and a count that defaults to 1.
        /// </summary>
        public List<NItemInfo> lstItemInfo = new List<NItemInfo>();
        public string IconFileName = "";
        [Serializable]
        public class NItemInfo
        {
            public int ItemKey;             // 상품으로 등록되어질 아이템의 Key
            public int CreatePeriod;        // 판매 기간
            public int UsePeriod;           // 사용 기간
            public bool Belong;            // 귀속 여부
            public int ColorIndex;
            public int Count = 1;             // 개수
        }

        /// <summary>
        /// Returns true when the index is outside 0..Count-1, so true means invalid; e.g. with 3
        /// entries, -1 and 3 give true, while 0 to 2 give false.
        /// </summary>
        private bool CheckItemInfoContainerIndex(int iIndex) { if (0 > iIndex || lstItemInfo.Count <= iIndex) return true; return false; }
        /// <summary>
        /// NItemInfo does not override Equals here, so Contains finds only the same instance, not
        /// another entry with equal fields.
        /// </summary>
        public bool CheckItemInfoData(NItemInfo CheckData) { return lstItemInfo.Contains(CheckData); }
        public int FindItemInfoContainerIndex(NItemInfo FindData) { return lstItemInfo.FindIndex(x => x == FindData); }
        public NItemInfo FindItemInfoData(int iIndex) { if (CheckItemInfoContainerIndex(iIndex)) return null; return lstItemInfo[iIndex]; }
        /// <summary>
        /// First entry in list order with this ItemKey, or null when none matches.
        /// </summary>
        public NItemInfo FindItemInfo_ItemKey(int iItemKey) { return lstItemInfo.Find(x => x.ItemKey == iItemKey); }
        public NItemInfo FindItemInfo_CreatePeriod(int iCreatPriod) { return lstItemInfo.Find(x => x.CreatePeriod == iCreatPriod); }
        public NItemInfo FindItemInfo_UsePeriod(int iUsePeriod) { return lstItemInfo.Find(x => x.UsePeriod == iUsePeriod); }
        public NItemInfo FindItemInfo_ColorIndex(int iColorIndex) { return lstItemInfo.Find(x => x.ColorIndex == iColorIndex); }
        /// <summary>
        /// Refuses only an instance already in the list; two separate NItemInfo objects with the
        /// same ItemKey can both be added.
        /// </summary>
        public bool AddItemInfo(NItemInfo AddData) { if (CheckItemInfoData(AddData) == true) return false; lstItemInfo.Add(AddData); return true; }

        /// <summary>
        /// When no entry matches, the lookup gives null and List.Remove then returns false unless
        /// the list holds a null entry.
        /// </summary>
        public bool RemoveItemInfo_ItemKey(int iItemKey) { return lstItemInfo.Remove(FindItemInfo_ItemKey(iItemKey)); }
        public bool RemoveItemInfo_CreatePeriod(int iCreatePeriod) { return lstItemInfo.Remove(FindItemInfo_CreatePeriod(iCreatePeriod)); }
        public bool RemoveItemInfo_UsePeriod(int UsePeriod) { return lstItemInfo.Remove(FindItemInfo_UsePeriod(UsePeriod)); }
        public bool RemoveItemInfo(NItemInfo RemoveData) { return lstItemInfo.Remove(RemoveData); } 
        public bool RemoveItemInfo(int iIndex) { if (CheckItemInfoContainerIndex(iIndex) == true) return false; lstItemInfo.RemoveAt(iIndex); return true; }
        public bool RemoveAll_ItemInfo() { lstItemInfo.Clear(); return true; }

        /// <summary>
        /// 아이콘 이름을 찾아서 돌려준다.<br/>
        /// 아이콘 이름을 가지키 않았다면 저장된 아이템 정보 중 아이콘 이름을 가진 아이템의 이름을 반환한다.
        /// </summary>
        public string FindIconFilename()
        {
            // The empty string is returned when neither the product nor any listed item supplies
            // an icon name.
            string fname = "";
            if (!string.IsNullOrEmpty(IconFileName))
            {
                fname = IconFileName;
            }
            else
            for (int i = 0; i < lstItemInfo.Count; i++)
            {
                // The else covers this whole loop, so the item table is read only when
                // IconFileName is null or empty; the first listed item with a non-empty IconName
                // wins and ends the search.
                var itemData = JGameDataInfoManager.FindItem(lstItemInfo[i].ItemKey);
                if (!string.IsNullOrEmpty(itemData.IconName))
                {
                    fname = itemData.IconName;
                    break;
                }
            }
            return fname;
        }
    }
}
