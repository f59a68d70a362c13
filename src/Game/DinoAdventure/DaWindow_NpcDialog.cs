/*
 * NPC dialog window that either steps through a list of plain NPC lines or shows one quest text: a
 * new-quest offer, a quest in progress or a finished quest. The quest openers set _npcDialogs to
 * null, which OnClick_NextMessage uses to tell quest mode from line stepping. They also keep the
 * quest key or record that the accept and reward handlers need later. Accepting creates the quest
 * on the server and adds the returned record to the client's Quests list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{

    /// 대화창
    public class DaWindow_NpcDialog : JWindow_NpcDialog
    {
        [System.Serializable]
        public class NSetting
        {
            public Text                     Title;
            public Text                     Message;
            public GameObject               QuestCompleteRoot;
            public GameObject               QuestButtonRoot;
        }

        public NSetting                     Setting = new NSetting();
        public static                       DaWindow_NpcDialog Instance;

        protected List<JDataInfo_NpcDialog> _npcDialogs;
        protected JNetData_Quest            _netQuest;
        /// <summary>
        /// Index into _npcDialogs of the line on screen; it is reset to 0 on enable and by Open.
        /// </summary>
        protected int                       _dialogIndex;
        protected int                       _selectedQuestKey;






        //------------------------------ 메소드 ------------------------------





        #region

        /// 시작
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        /// 활성화
        public virtual void OnEnable()
        {
            _dialogIndex = 0;
        }





        /// 새 퀘스트 오픈
        public override void OpenNewQuest(JDataInfo_Quest diQuest, bool autoAccept)
        {
            // With autoAccept, the accept and reject buttons stay hidden and the quest is accepted
            // straight away.
            Setting.QuestButtonRoot.SetActive(autoAccept == false);
            Setting.QuestCompleteRoot.SetActive(false);
            Setting.Message.text = diQuest.AcceptDialog;

            _npcDialogs = null;
            _selectedQuestKey = diQuest.QuestKey;

            if (autoAccept == true)
            {
                // The task is started without awaiting it and handed to WrapErrors, so this method
                // returns before the server call ends.
                ExecuteQuestAccept().WrapErrors();
            }
        }

        /// 퀘스트 진행중인 상태로 오픈
        public override void OpenProceedingQuest(JNetData_Quest netQuest)
        {
            Setting.QuestButtonRoot.SetActive(false);
            Setting.QuestCompleteRoot.SetActive(false);
            Setting.Message.text = netQuest.DataInfo.ProgressDialog;
            _npcDialogs = null;
            _netQuest = netQuest;
        }

        /// 퀘스트 클리어 상태로 오픈
        public override void OpenQuestComplete(JNetData_Quest netQuest)
        {
            _npcDialogs = null;
            _netQuest = netQuest;
            Setting.QuestCompleteRoot.SetActive(true);
            Setting.QuestButtonRoot.SetActive(false);
            Setting.Message.text = netQuest.DataInfo.CompleteDialog;
        }

        #endregion


        /// 수락
        public override async void OnClick_QuestAccept()
        {
            // The confirmation box appears before the server call; the window closes only after
            // ExecuteQuestAccept finishes.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "퀘스트를 수락하였습니다.", null);
            await ExecuteQuestAccept();
            CloseWindow();
        }


        /// 수락한 퀘스트 실행
        public async Task                   ExecuteQuestAccept()
        {
            JLogger.Write("OnNewQuest");
            var q = new JNetData_Quest();
            q.QuestID = JUniqueID.NewID();
            q.QuestKey= _selectedQuestKey;
            q.State   = eQuestState.Play;
            q.UserID  = JNetDataCenter.ClientInstance.UserID;

            // The quest returned by the server replaces the local one, and that returned object is
            // what goes into Quests.
            q = await JGameNetClient.NewQuest(q);
            JNetDataCenter.ClientInstance.Quests.Add(q);
        }

        /// 거절
        public override void OnClick_QuestReject()
        {
            CloseWindow();
        }

        /// 보상 받기
        public override async void OnClick_ReceiveReward()
        {
            // The window closes before the reward call, so an error shows in a separate message
            // box.
            CloseWindow();
            string error = await JQuestSystem.Instance.QuestClearReward(_netQuest);
            if (error.IsEmpty() == false)
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, error, null);
            }
        }



        /// NPC 대화시 오픈
        public override void Open(List<JDataInfo_NpcDialog> diNpcDialogs)
        {
            Setting.QuestButtonRoot.SetActive(false);
            Setting.QuestCompleteRoot.SetActive(false);
            _npcDialogs = diNpcDialogs;
            _dialogIndex = 0;
            ShowMessage();
        }

        /// 메세지
        protected virtual void ShowMessage()
        {
            // Needs a non-empty list and an index within it; Open and OnClick_NextMessage keep the
            // index in range before calling.
            var di = _npcDialogs[_dialogIndex];
            Setting.Message.text = di.MainDialog;
        }

        /// 다음 메세지
        public override void OnClick_NextMessage()
        {        
            if (_npcDialogs == null)
            {
                // In quest mode a click closes the window only when no quest buttons are visible,
                // as for a quest in progress or an auto-accepted offer. Otherwise the buttons
                // decide what happens.
                if (Setting.QuestButtonRoot.activeSelf == false && Setting.QuestCompleteRoot.activeSelf == false)
                {
                    OnClick_Close();
                }
                return;
            }

            ++_dialogIndex;
            // For example, with 3 lines the clicks move the index from 0 to 1 and from 1 to 2,
            // showing each line. The click at 2 makes it 3 and closes the window.
            if (_dialogIndex < _npcDialogs.Count)
            {
                ShowMessage();
            }
            else
            {
                OnClick_Close();
            }
        }

    }
}
