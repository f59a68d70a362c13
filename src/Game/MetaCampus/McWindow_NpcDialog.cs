/*
 * NPC dialog window that shows either a plain dialog sequence or a quest conversation for a new,
 * in-progress or finished quest. Each Open method sets the message text and which of the accept
 * buttons and the reward panel are visible. The quest modes set _npcDialogs to null, which
 * OnClick_NextMessage uses to tell them apart from a sequence. Accepting a quest builds a quest
 * record, sends it to the server and adds the returned record to the client's quest list; claiming
 * a reward goes through the quest system.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UIWidgets;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
    public class McWindow_NpcDialog : JWindow_NpcDialog
    {
        //################################################################################
        // Constants
        //################################################################################
        //################################################################################
        // Classes
        //################################################################################
        [System.Serializable] public class NSetting
        {
            public Text Title;
            public Text Message;
            public GameObject QuestCompleteRoot;

            public GameObject QuestButtonRoot;

            //################################################################################
            // Functions
            //################################################################################
        }
        //################################################################################
        // Data Members
        //################################################################################
        public NSetting Setting = new NSetting();
        //################################################################################
        // Properties
        //################################################################################
        //################################################################################
        // Functions
        //################################################################################
        public static McWindow_NpcDialog Instance;
        /// <summary>
        /// Lines of the current sequence; null while a quest message is shown.
        /// </summary>
        protected List<JDataInfo_NpcDialog> _npcDialogs = null;
        /// <summary>
        /// Record of a quest in progress or completed, read when the reward is claimed.
        /// </summary>
        protected JNetData_Quest _netQuest;

        protected int _dialogIndex;
        /// <summary>
        /// Quest offered by OpenNewQuest and used by ExecuteQuestAccept.
        /// </summary>
        protected int _selectedQuestKey;
        //--------------------------------------------------------------------------------
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }
        //--------------------------------------------------------------------------------
        public virtual void OnEnable()
        {
            _dialogIndex = 0;
        }
        //--------------------------------------------------------------------------------
        public override void OpenNewQuest(JDataInfo_Quest diQuest, bool autoAccept)
        {
            // With autoAccept the accept and reject buttons are hidden and the quest is accepted
            // at once.
            Setting.QuestButtonRoot.SetActive(!autoAccept);
            Setting.QuestCompleteRoot.SetActive(false);
            Setting.Message.text = diQuest.AcceptDialog;

            _npcDialogs = null;
            _selectedQuestKey = diQuest.QuestKey;

            if (autoAccept)
            {
                // Not awaited, so the window keeps showing the accept text while the request runs.
                ExecuteQuestAccept().WrapErrors();
            }
        }
        //--------------------------------------------------------------------------------
        public override void OpenProceedingQuest(JNetData_Quest netQuest)
        {
            Setting.QuestButtonRoot.SetActive(false);
            Setting.QuestCompleteRoot.SetActive(false);
            Setting.Message.text = netQuest.DataInfo.ProgressDialog;
            _npcDialogs = null;
            _netQuest = netQuest;
        }
        //--------------------------------------------------------------------------------
        public override void OpenQuestComplete(JNetData_Quest netQuest)
        {
            _npcDialogs = null;
            _netQuest = netQuest;

            Setting.QuestCompleteRoot.SetActive(true);
            Setting.QuestButtonRoot.SetActive(false);
            Setting.Message.text = netQuest.DataInfo.CompleteDialog;
        }
        //--------------------------------------------------------------------------------
        public override async void OnClick_QuestAccept()
        {
            // The message box appears before the server call; the window closes only after the
            // quest has been added.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "퀘스트를 수락하였습니다.", null);

            await ExecuteQuestAccept();
            CloseWindow();
        }
        public async Task ExecuteQuestAccept()
        {
            JLogger.Write("OnNewQuest");
            // The quest ID is made on the client, and the record the server returns replaces the
            // local one before it is added.
            var netQuest = new JNetData_Quest
            {
                QuestID = JUniqueID.NewID(),
                QuestKey = _selectedQuestKey,
                State = eQuestState.Play,
                UserID = JNetDataCenter.ClientInstance.UserID,
            };

            netQuest = await JGameNetClient.NewQuest(netQuest);

            JNetDataCenter.ClientInstance.Quests.Add(netQuest);
        }
        //--------------------------------------------------------------------------------
        public override void OnClick_QuestReject()
        {
            CloseWindow();
        }

        //--------------------------------------------------------------------------------
        public override async void OnClick_ReceiveReward()
        {
            // The window closes before the claim; afterwards any non-empty message from the quest
            // system is shown.
            CloseWindow();

            string message = await JQuestSystem.Instance.QuestClearReward(_netQuest);

            if (!message.IsEmpty())
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, message, null);
            }
        }
        //--------------------------------------------------------------------------------
        public override void Open(List<JDataInfo_NpcDialog> diNpcDialogs)
        {
            Setting.QuestButtonRoot.SetActive(false);
            Setting.QuestCompleteRoot.SetActive(false);
            _npcDialogs = diNpcDialogs;
            // Each sequence restarts at its first line when it is opened.
            _dialogIndex = 0;
            ShowMessage();
        }
        //--------------------------------------------------------------------------------
        protected virtual void ShowMessage()
        {
            // _dialogIndex has to be within the list; an empty list passed to Open throws here.
            var diMessage = _npcDialogs[_dialogIndex];

            Setting.Message.text = diMessage.MainDialog;
        }

        //--------------------------------------------------------------------------------
        public override void OnClick_NextMessage()
        {
            // In a quest mode a click closes the window only when neither the accept buttons nor
            // the reward panel is showing, such as a quest in progress or an auto-accepted offer;
            // otherwise the player answers with those buttons.
            if (_npcDialogs == null)
            {
                if (Setting.QuestButtonRoot.activeSelf == false && Setting.QuestCompleteRoot.activeSelf == false)
                {
                    OnClick_Close();
                }
                return;
            }

            // Moves to the next line and closes after the last one. For example, with three lines
            // the third click closes the window.
            _dialogIndex++;
            if (_dialogIndex < _npcDialogs.Count)
            {
                ShowMessage();
                return;
            }

            OnClick_Close();
        }
        //################################################################################
    }
}
