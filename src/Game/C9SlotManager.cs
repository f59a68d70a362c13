/*
 * Keeps the quick-slot assignments: five pages of ten slots plus seven expansion slots. Each slot
 * holds an inventory slot element, and a parallel C9SlotInfo array records only that element's
 * type and UID. Callers pick a page and index through the selection setters, then read or write
 * slots; the one-argument overloads use the stored page. Every write raises m_bSaveSlotInfo, so
 * other code can read the info arrays through GetSlotPtr and GetExpansionSlotPtr and then lower
 * the flag with ResetSaceSlotInfo. Awake publishes the manager through the static Instance.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class C9SlotManager : JEntity
    {
        /// <summary>
        /// Holds a slot's type and UID; a cleared slot gets slotUID 0.
        /// </summary>
        public struct C9SlotInfo
        {
            public eInvenSlotType type;
            public int slotUID;
        };

        public static C9SlotManager Instance;
        public const int C9_SLOT_PAGE_COUNT = 5;
        public const int C9_SLOT_INDEX_COUNT = 10;
        /// <summary>
        /// Equals page count times index count, 5 x 10.
        /// </summary>
        public const int C9_SLOT_MAX = 50;
        public const int C9_SLOT_EXPANSION_COUNT = 7;

        /// <summary>
        /// Indexed as [page - 1, index]: pages are 1-based at the public methods, and indexes are
        /// 0-based.
        /// </summary>
        public JInvenSlotElement[,] m_SlotList = new JInvenSlotElement[C9_SLOT_PAGE_COUNT, C9_SLOT_INDEX_COUNT];
        public JInvenSlotElement[] m_ExpansionSlotList = new JInvenSlotElement[C9_SLOT_EXPANSION_COUNT];
        public C9SlotInfo[,] m_SlotInfoList = new C9SlotInfo[C9_SLOT_PAGE_COUNT, C9_SLOT_INDEX_COUNT];
        public C9SlotInfo[] m_ExpansionSlotInfoList = new C9SlotInfo[C9_SLOT_EXPANSION_COUNT];

        public bool m_bSaveSlotInfo = false;         // 슬롯정보 저장완료
        public int m_iSelectSlotPage = 0;            // 선택된 슬롯페이지
        public int m_iSelectSlotIndex = 0;           // 선택된 슬롯인덱스
        public bool m_bEnableRemoveSlot = false;

        public bool m_bExpansionSlot = false;

        public JInvenSlotElement GetSlotInfo(int iPage, int iIndex)
        {
            // Page 1, index 3 reads m_SlotList[0, 3]; a page outside 1 to 5 or an index outside 0
            // to 9 throws IndexOutOfRangeException.
            return m_SlotList[iPage-1, iIndex];
        }
        public JInvenSlotElement GetSlotInfo(int iIndex)
        {
            return m_SlotList[m_iSelectSlotPage-1, iIndex];
        }

        public JInvenSlotElement GetExpansionSlotInfo(int iIndex)
        {
            return m_ExpansionSlotList[iIndex];
        }

        public void EnableRemoveSlotInfo(bool bEnable)
        {
            m_bEnableRemoveSlot = bEnable;
        }

        public void SetSelectSlotIndex(int iIndex, bool bExpansionSlot = false)
        {
            m_iSelectSlotIndex = iIndex;
            m_bExpansionSlot = bExpansionSlot;
        }

        public int GetSelectSlotIndex()
        {
            return m_iSelectSlotIndex;
        }

        public bool IsExpansionSelectSlot()
        {
            return m_bExpansionSlot;
        }

        public void SetSelectSlotPage(int iPage)
        {
            m_iSelectSlotPage = iPage;
        }

        public int GetSelectSlotPage()
        {
            return m_iSelectSlotPage;
        }

        /// <summary>
        /// Returns the array itself, so changes a caller makes to its entries land in this manager.
        /// </summary>
        public C9SlotInfo[,] GetSlotPtr()
        {
            return m_SlotInfoList;
        }
        public C9SlotInfo[] GetExpansionSlotPtr()
        {
            return m_ExpansionSlotInfoList;
        }

        public bool IsSaveSlotInfo()
        {
            return m_bSaveSlotInfo;
        }

        public void ResetSaceSlotInfo()
        {
            m_bSaveSlotInfo = false;
        }

        public override void Awake()
        {
            base.Awake();
            // Each Awake overwrites Instance, so the manager that woke last is the one reachable
            // statically.
            Instance = this;
        }

        public void SetSlotInfo(JInvenSlotElement pInfo, int iPage, int iIndex)
        {
            m_SlotList[iPage - 1,iIndex] = pInfo;

            if (pInfo != null)
            {
                m_SlotInfoList[iPage - 1, iIndex].type = pInfo.SlotType;
                m_SlotInfoList[iPage - 1, iIndex].slotUID = (int)pInfo.SlotID;
            }
            else
            {
                m_SlotInfoList[iPage - 1, iIndex].slotUID = 0;
            }

            // Set on both assignment and clearing.
            m_bSaveSlotInfo = true;
        }

        public void SetSlotInfo(JInvenSlotElement pInfo, int iIndex)
        {
            // Treats m_iSelectSlotPage as a 1-based page number.
            SetSlotInfo(pInfo, m_iSelectSlotPage, iIndex);
        }

        public void SetExpansionSlotInfo(JInvenSlotElement pInfo, int iIndex)
        {
            m_ExpansionSlotList[iIndex] = pInfo;

            if (pInfo != null)
            {
                m_ExpansionSlotInfoList[iIndex].type = pInfo.SlotType;
                m_ExpansionSlotInfoList[iIndex].slotUID = (int)pInfo.SlotID;
            }
            else
            {
                m_ExpansionSlotInfoList[iIndex].slotUID = 0;
            }

            m_bSaveSlotInfo = true;
        }

        public void InitSlotInfoList(bool bSetSkillReg = false)
        {
        }

        public void ResetSlotInfoList(bool bDeleteInfo = true)
        {
            // Drops the element arrays; with bDeleteInfo false, the selection and the C9SlotInfo
            // arrays are kept.
            m_SlotList = null;
            m_ExpansionSlotList = null;

            if (bDeleteInfo == true)
            {
                // Selection returns to page 1, index 0.
                m_iSelectSlotPage = 1;
                m_iSelectSlotIndex = 0;

                m_SlotInfoList = null;
                m_ExpansionSlotInfoList = null;
            }

            m_bSaveSlotInfo = false;
        }

        public void RemoveSlotInfo(JInvenSlotElement pInfo)
        {
            // Removal does nothing unless EnableRemoveSlotInfo(true) was called.
            if (m_bEnableRemoveSlot == false)
            {
                return;
            }

            for (int iPage = 0; iPage < C9_SLOT_PAGE_COUNT; iPage++)
            {
                for (int index = 0; index < (C9_SLOT_INDEX_COUNT); index++)
                {
                    // Compares references and clears every slot holding pInfo, not just the first;
                    // the C9SlotInfo entries and m_bSaveSlotInfo are left as they are.
                    if (m_SlotList[iPage,index] == pInfo)
                    {
                        m_SlotList[iPage, index] = null;
                    }
                }
            }

            for (int index = 0; index < C9_SLOT_EXPANSION_COUNT; index++)
            {
                if (m_ExpansionSlotList[index] == pInfo)
                {
                    m_ExpansionSlotList[index] = null;
                }
            }
        }

    } // end of class

} // end of namespace
