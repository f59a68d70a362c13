/*
 * An NPC dialog window that either steps through a list of dialog lines or shows one quest text
 * for a new, ongoing or finished quest. The quest openers set _npcDialogs to null, which switches
 * OnClick_NextMessage from paging to closing, and they show the accept buttons or the reward
 * section as needed. Accepting builds a new quest record in the Play state, sends it to the server
 * and adds the returned record to the client's quest list. The reward button closes the window,
 * then asks the quest system for the reward and shows any message it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_NpcDialog : JWindow_NpcDialog
    {
        static public DfWindow_NpcDialog Instance;

        [Serializable]
        public class NSetting
        {
            public Text Title;
            public Text Message;

            public GameObject QuestCompleteRoot;
            public GameObject QuestButtonRoot;
        }
        public NSetting Setting = new NSetting();

        protected List<JDataInfo_NpcDialog> _npcDialogs;
        /// <summary>
        /// Holds the quest set by the last ongoing or complete opener; the reward handler reads it.
        /// </summary>
        protected JNetData_Quest _netQuest = null;
        protected int _dialogIndex;
        /// <summary>
        /// Key of the quest offered by OpenNewQuest, which ExecuteQuestAccept uses.
        /// </summary>
        protected int _selectedQuestKey = 0;

        #region JWindow_base
        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }
        public virtual void OnEnable()
        {
            _dialogIndex = 0;
        }
        #endregion

        #region JWindow_NpcDialog
        public override void OpenNewQuest(JDataInfo_Quest diQuest, bool autoAccept)
        {
            Setting.QuestButtonRoot.SetActive(autoAccept == false);
            Setting.QuestCompleteRoot.SetActive(false);
            Setting.Message.text = diQuest.AcceptDialog;

            _npcDialogs = null;
            _selectedQuestKey = diQuest.QuestKey;

            // With auto-accept the buttons stay hidden and the quest is created without a click;
            // the task runs through WrapErrors without being awaited.
            if (autoAccept)
            {
                ExecuteQuestAccept().WrapErrors();
            }
        }
        public override void OpenProceedingQuest(JNetData_Quest netQuest)
        {
            Setting.QuestButtonRoot.SetActive(false);
            Setting.QuestCompleteRoot.SetActive(false);
            Setting.Message.text = netQuest.DataInfo.ProgressDialog;

            _npcDialogs = null;
            _netQuest = netQuest;
        }
        public override void OpenQuestComplete(JNetData_Quest netQuest)
        {
            _npcDialogs = null;
            _netQuest = netQuest;
            Setting.QuestCompleteRoot.SetActive(true);
            Setting.QuestButtonRoot.SetActive(false);
            Setting.Message.text = netQuest.DataInfo.CompleteDialog;
        }
        #endregion

        #region JUIComponent_NpcDialog
        public async override void OnClick_QuestAccept()
        {
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "퀘스트를 수락하였습니다.");

            await ExecuteQuestAccept();
            CloseWindow();
        }
        public async Task ExecuteQuestAccept()
        {
            JLogger.Write("OnNewQuest");
            
            var netquest = new JNetData_Quest()
            {
                QuestID = JUniqueID.NewID(),
                QuestKey = _selectedQuestKey,
                State = eQuestState.Play,
                UserID = JNetDataCenter.ClientInstance.UserID
            };

            // The record that was sent is replaced by the server's reply before it is stored.
            netquest = await JGameNetClient.NewQuest(netquest);

            JNetDataCenter.ClientInstance.Quests.Add(netquest);
        }
        public override void OnClick_QuestReject()
        {
            CloseWindow();
        }
        public async override void OnClick_ReceiveReward()
        {
            CloseWindow();

            var msg = await JQuestSystem.Instance.QuestClearReward(_netQuest);
            if(!msg.IsEmpty() )
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, msg);
            }
        }
        public override void Open(List<JDataInfo_NpcDialog> diNpcDialogs)
        {
            Setting.QuestButtonRoot.SetActive(false);
            Setting.QuestCompleteRoot.SetActive(false);

            _npcDialogs = diNpcDialogs;
            _dialogIndex = 0;

            ShowMessage();
        }
        /// <summary>
        /// Expects _npcDialogs to be non-null and _dialogIndex to be within range; Open and
        /// OnClick_NextMessage keep both true.
        /// </summary>
        protected virtual void ShowMessage()
        {
            var diDialog = _npcDialogs[_dialogIndex];
            Setting.Message.text = diDialog.MainDialog;
        }
        public override void OnClick_NextMessage()
        {
            // With no dialog list, a click closes the window only when neither the quest buttons
            // nor the reward section is showing, so quest texts that need an answer stay open.
            if (_npcDialogs == null)
            {
                if ((!Setting.QuestButtonRoot.activeSelf) && (!Setting.QuestCompleteRoot.activeSelf))
                {
                    this.OnClick_Close();
                }
                return;
            }

            // For a list of three lines, clicks move the index to 1 and then 2; the third click
            // reaches 3 and closes the window.
            _dialogIndex++;

            if (_dialogIndex < _npcDialogs.Count)
            {
                ShowMessage();
            }
            else
            {
                this.OnClick_Close();
            }
        }
        #endregion
    }
}
