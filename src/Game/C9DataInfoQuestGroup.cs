/*
 * Holds a quest group's Level and IsStart columns plus an in-memory list of quests, with helpers
 * to look up, add and remove entries. Lookup by name or key returns the first match, or null.
 * Methods taking an index go through CheckQuestContainerIndex, which returns true for a bad index,
 * so they return null or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlexFramework.Excel;

namespace Zensator.Game
{
    [TableAttribute(0)]
    [Serializable]
    public class C9DataInfoQuestGroup : JDataInfo_CategoryBase
    {
        [Column(6)]public int Level;
        [Column(7)]public bool IsStart;
        public override eDataInfoType DataInfoType => eDataInfoType.QuestGroup;

        /// <summary>
        /// Not a mapped column. It is filled only through AddQuestData, or by direct access since
        /// it is public, and keeps insertion order.
        /// </summary>
        public List<JDataInfo_QuestBak> lstQuest = new List<JDataInfo_QuestBak>();
                
        
        
        //퀘스트 컨테이너 인덱스 체크
        private bool CheckQuestContainerIndex(int iIndex)
        {
            // True means out of range. With 3 quests, -1 and 3 give true, while 0 to 2 give false.
            if (iIndex <0 || iIndex >= lstQuest.Count)
                return true;

            return false;
        }

        //주어진 퀘스트 데이터 체크 
        public bool CheckQuestData(JDataInfo_QuestBak CheckData)
        {
            return lstQuest.Contains(CheckData);
        }
        
        
        //발견된 퀘스트 컨테이너 인덱스 얻기
        public int FindQuestContainerIndex(JDataInfo_QuestBak FindData)
        {
           // Gives -1 when the quest is absent.
           return lstQuest.FindIndex(x => x == FindData);
        }

        //이름으로 퀘스트 찾기 
        public JDataInfo_QuestBak FindQuestData_Name(string strName)
        {
            // Returns the first quest with a matching Name, or null if none matches.
            return lstQuest.Find(x => x.Name == strName);
        }        
        
        //키값으로 퀘스트 찾기
        public JDataInfo_QuestBak FindQuestData_Key(int iKey)
        {
            return lstQuest.Find(x => x.Key == iKey);
        }        
        
        //인덱스로 퀘스트 찾기
        public JDataInfo_QuestBak FindQuestData(int iIndex)
        {
            // An out-of-range index yields null instead of throwing.
            if (CheckQuestContainerIndex(iIndex))
                return null;

            return lstQuest[iIndex];
        }

        //퀘스트 추가
        public bool AddQuestData(JDataInfo_QuestBak AddData)
        {
            // Rejects an entry the list already contains, so this method never adds the same quest
            // twice.
            if (CheckQuestData(AddData))
                return false;   //중복 추가
            
            lstQuest.Add(AddData);
            return true;
        }

        //퀘스트 제거, 인덱스 
        public bool RemoveQuestData(int iIndex)
        {
            if (CheckQuestContainerIndex(iIndex))
                return false;

            // Later entries shift down by one, so indexes taken before this call no longer line
            // up.
            lstQuest.RemoveAt(iIndex);
            return true;
        }
        
        //퀘스트 제거, 주어진 객체
        public bool RemoveQuestData(JDataInfo_QuestBak RemoveData)
        {

             return lstQuest.Remove(RemoveData);
        }
        
        //퀘스트 제거, 이름
        public bool RemoveQuestData_Name(string strName)
        {
            // With no match, Find gives null, and Remove then returns false unless a null entry
            // was added. Only the first match is removed.
            return lstQuest.Remove(FindQuestData_Name(strName));
        }
        
        //퀘스트 제거, 키값
        public bool RemoveQuestData_Key(int iKey)
        {
            return lstQuest.Remove(FindQuestData_Key(iKey));
        }
        
        
        //퀘스트 모두 제거, 초기화
        public bool RemoveAll_QuestData()
        {
            lstQuest.Clear();
            // Reports true even when the list was already empty.
            return true;
        }
        
        
    }
}
