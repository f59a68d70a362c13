/*
 * NPC dialog window that JQuestSystem opens before calling one of OpenNewQuest,
 * OpenProceedingQuest, OpenQuestComplete or Open with dialog data; every method is virtual so that
 * a subclass supplies the behavior.
 */
using System.Collections.Generic;

namespace Zensator.Game
{
    public class JWindow_NpcDialog : JWindow_base
    {
        
        /// <summary>
        /// autoAccept is true when JQuestSystem offers the quest on entering a field and false when
        /// an NPC offers it.
        /// </summary>
        public virtual void OpenNewQuest(JDataInfo_Quest diQuest, bool autoAccept)
        {

        }

        public virtual void OpenProceedingQuest(JNetData_Quest netQuest)
        {

        }

        public virtual void OpenQuestComplete(JNetData_Quest netQuest)
        {

        }

        public virtual void OnClick_QuestAccept()
        {

        }

        public virtual void OnClick_QuestReject()
        {

        }

        public virtual void OnClick_ReceiveReward()
        {

        }

        public virtual void Open(List<JDataInfo_NpcDialog> diNpcDialogs)
        {

        }

        public virtual void OnClick_NextMessage()
        {

        }
    }
}
