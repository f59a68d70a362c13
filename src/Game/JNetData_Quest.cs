/*
 * Quest record that looks up its definition by QuestKey on first use and caches it for QuestType.
 */
using System;

namespace Zensator.Game
{
    public class JNetData_Quest : JNetData
    {
        public long QuestID;
        public int QuestKey;
        public long UserID;
        public eQuestState State;
        public int StateCount;

        [NonSerialized]
        protected JDataInfo_Quest _dataInfo;
        public JDataInfo_Quest DataInfo {
            get
            {
                // A null lookup result is not cached, so the lookup runs again on every access,
                // and QuestType then throws NullReferenceException.
                if(null == _dataInfo)
                {
                    _dataInfo = JGameDataInfoManager.FindQuest(QuestKey);
                }
                return _dataInfo;
            }
        }

        public eQuestType QuestType {
            get {
                return DataInfo.QuestType;
            }
        }
    }
}
