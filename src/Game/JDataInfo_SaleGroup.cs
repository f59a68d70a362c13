/*
 * Holds sale group data for a shop: a description, a list of sale entries and names for three
 * tabs. Each sale entry has a sale key, an item key, a tab number, a stack limit and an enable
 * flag. The helpers look up entries by index, sale key or item key, add an entry not already in
 * the list, and remove by key, instance or index. Index-based helpers use a check that returns
 * true for an out-of-range index.
 */
using System.Collections.Generic;
using System;
namespace Zensator.Game
{
    [Serializable]
    public class JDataInfo_SaleGroup : JDataInfo_CategoryBase
    {
        #region Override
        public override eDataInfoType DataInfoType { get { return eDataInfoType.SaleGroup; } }
        #endregion
        #region 클라이언트 스크립트로 잠시 사용할 코드
        public string Desc                                              = "";
        #endregion
        public List<NSaleInfo> SaleInfos                                = new List<NSaleInfo>();                       // 판매하는 아이템 리스트

        [Serializable]
        public class NSaleInfo
        {
            public int SaleKey;             // 판매되는 아이템의 판매키
            public int ItemKey;             // 판매되는 아이템의 키
            public byte TabNum;             // 판매되는 물품이 분류될 탭(상점NPC 탭 개수에 의존함.)
            public int StackNum             = 1;            // 최대 개수(상한선) 0이면 없는 것으로 간주함.
            public bool EnableSale          = true; // 사용이 가능한지의 대한 유무
        }

        /// <summary>
        /// True when iIndex is negative or not below Count, so callers then return null or false.
        /// </summary>
        private bool CheckSaleInfoContainerIndex(int iIndex) { if (iIndex < 0 || SaleInfos.Count <= iIndex) return true; return false; }
        public bool CheckSaleInfoData(NSaleInfo CheckData) { return SaleInfos.Contains(CheckData); }
        public int FindSaleInfoDataContainerIndex(NSaleInfo FindData) { return SaleInfos.FindIndex(x => x == FindData); }
        public NSaleInfo FindSaleInfoData(int iIndex) { if (CheckSaleInfoContainerIndex(iIndex)) return null; return SaleInfos[iIndex];}
        /// <summary>
        /// First entry in list order with this sale key, or null.
        /// </summary>
        public NSaleInfo FindSaleInfoData_SaleKey(int iSaleKey) { return SaleInfos.Find(x => x.SaleKey == iSaleKey); }
        public NSaleInfo FindSaleInfoData_ItemKey(int iItemKey) { return SaleInfos.Find(x => x.ItemKey == iItemKey); }
        /// <summary>
        /// NSaleInfo does not override Equals here, so only the same instance is refused as a
        /// duplicate.
        /// </summary>
        public bool AddSaleInfoData(NSaleInfo AddData) { if (CheckSaleInfoData(AddData) == true) return false; SaleInfos.Add(AddData); return true; }

        /// <summary>
        /// A missing key gives null, and Remove then returns false unless the list holds a null
        /// entry.
        /// </summary>
        public bool RemoveSaleInfo_SaleKey(int iSaleKey) { return SaleInfos.Remove(FindSaleInfoData_SaleKey(iSaleKey)); }
        public bool RemoveSaleInfo_ItemKey(int iItemKey) { return SaleInfos.Remove(FindSaleInfoData_ItemKey(iItemKey)); }
        public bool RemoveSaleInfo(NSaleInfo RemoveData) { return SaleInfos.Remove(RemoveData); }
        /// <summary>
        /// Returns false for an out-of-range index, and true after removing the entry at that
        /// position.
        /// </summary>
        public bool RemvoeSaleInfo(int iIndex) { if (CheckSaleInfoContainerIndex(iIndex) == true) return false; SaleInfos.RemoveAt(iIndex); return true; }


        public  string TabName0                                                         =   "";                    //상점 NPC가 들고 있는 탭의 이름
        public  string TabName1                                                         =   "";                    //상점 NPC가 들고 있는 탭의 이름
        public  string TabName2                                                         =   "";                    //상점 NPC가 들고 있는 탭의 이름
    }
}
