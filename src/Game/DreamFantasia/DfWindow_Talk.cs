/*
 * Runs the chat window. It has a minimum view and a normal view of talks from the network data
 * center, a tab filter in the normal view, a message input and an emoticon popup, and it shows
 * speech bubbles over speaking avatars. Each incoming talk event spawns a bubble when the sender
 * is in the field, then rebuilds the visible list from NetTalks with at most 30 rows; changing the
 * view or tab also rebuilds it. Sent messages take their talk type from the normal tab and their
 * message type from the emoticon popup state. A static helper formats chat names and messages as
 * colored rich text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_Talk : JWindow_base
    {
        public static DfWindow_Talk Instance;
        
        /// <summary>
        /// Minimum and Normal index SubWindowRoots, and Max sets its length.
        /// </summary>
        public enum eSubWindow
        {
            Minimum,
            Normal,

            Max,
        }
        /// <summary>
        /// Chooses which list RefreshTalkList rebuilds.
        /// </summary>
        private eSubWindow _currentWindow;
        public eSubWindow CurrentTab { get { return _currentWindow; } }
        /// <summary>
        /// Starts as All. It filters the normal list and also sets the talk type of outgoing
        /// messages.
        /// </summary>
        private eNormalWindowTab _normalWindowTab;
        public enum eNormalWindowTab
        {
            All,
            Whisper,
            Guild,
            System,
            Max
        }
        public GameObject[] SubWindowRoots = new GameObject[(int)eSubWindow.Max];

        [Serializable]
        public class NMinimumWindow
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }
        [Serializable]
        public class NNormalWindow
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
            public GameObject InputPopup;
            public InputField InputMessage;
        }
        [Serializable]
        public class NEmoticonPopup
        {
            public GameObject Root;
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }

        public NMinimumWindow MinimumWindow = new NMinimumWindow();
        public NNormalWindow NormalWindow = new NNormalWindow();
        public NEmoticonPopup EmoticonPopup = new NEmoticonPopup();
        
        /// <summary>
        /// The spawned bubble is cast with as and used without a null check, so this prefab must
        /// carry a DfHud_TalkBubble.
        /// </summary>
        public GameObject HudTalkBubble;

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void OnEnable()
        {
            // Every enable returns to the minimum view, and that switch also fills the list.
            ChangeSubWindow(eSubWindow.Minimum);

            this.RegisterGlobalEvent<JNetData_Talk>("OnNetEvent_Talk", (JNetData_Talk netdata) =>
            {
                // A bubble appears only if the sender's avatar is found in the current field, but
                // the list is refreshed either way.
                JAvatar hudOwner = JFieldScene.ClientInstance.FindAvatar(netdata.SenderAvatarID);
                if (hudOwner != null)
                {
                    DfHud_TalkBubble hud_ballmoney = JEntitySingleton<JHeadUpDisplayManager>.Instance.MakeHud(HudTalkBubble, hudOwner.transform, 2f, JGameClientRoot.Instance.HudSetting.HudRoot) as DfHud_TalkBubble;
                    hud_ballmoney.Initialize(netdata);
                }
                // The whole list is rebuilt from NetTalks rather than the new talk being appended.
                RefreshTalkList();
            }, eEntityEventAutoRemove.Disable);
        }

        // 메뉴 탭을 선택할때
        public void OnClick_SubWindow(int tab)
        {
            // Button indexes must follow the enum order: 0 is Minimum and 1 is Normal.
            ChangeSubWindow((eSubWindow)tab);
        }

        public void ChangeSubWindow(eSubWindow tab)
        {
            _currentWindow = tab;

            // Shows only the root whose index equals the chosen view and hides the rest.
            for (int at = 0; at < SubWindowRoots.Length; at++)
            {
                SubWindowRoots[at].SetActive(at == (int)tab);
            }
            
            RefreshTalkList();
        }

        public void RefreshTalkList()
        {
            // Any other value, such as Max, refreshes nothing.
            switch (_currentWindow)
            {
                case eSubWindow.Minimum:
                    RefreshMinimumWindow();
                    break;
                case eSubWindow.Normal:
                    RefreshNormalWindow(_normalWindowTab);
                    break;
            }
        }

        public void RefreshMinimumWindow()
        {
            // Field, Channel and Whisper talks are kept, and only the first 30 are shown in
            // NetTalks order.
            var netTalks = JNetDataCenter.ClientInstance.NetTalks.Where(m => m.TalkType == eTalkType.Field || m.TalkType == eTalkType.Channel || m.TalkType == eTalkType.Whisper).Take(30);
            AddTalks(netTalks, MinimumWindow.ListViewRoot, MinimumWindow.ListViewPrefab);
        }

        public void OnClick_NormalMode()
        {
            ChangeSubWindow(eSubWindow.Normal);
        }

        public void OnClick_OpenEmoticonPopup()
        {
            OpenEmoticonPopup();
        }

        public void RefreshNormalWindow(eNormalWindowTab tab)
        {
            IEnumerable<JNetData_Talk> talks = JNetDataCenter.ClientInstance.NetTalks;

            // All applies no filter, while Guild, Whisper and System each keep only their own talk
            // type, so Field and Channel talks appear only under All.
            switch (tab)
            {
                case eNormalWindowTab.All:
                    break;
                case eNormalWindowTab.Guild:
                    talks = talks.Where(m => m.TalkType == eTalkType.Guild);
                    break;
                case eNormalWindowTab.Whisper:
                    talks = talks.Where(m => m.TalkType == eTalkType.Whisper);
                    break;
                case eNormalWindowTab.System:
                    talks = talks.Where(m => m.TalkType == eTalkType.System);
                    break;
            }
            
            // This limit matches the 30-row cap in AddTalk.
            var netTalks = talks.Take(30);
            AddTalks(netTalks, NormalWindow.ListViewRoot, NormalWindow.ListViewPrefab);
        }

        public void OnClick_NormalWindowTab(int tab)
        {
            ChangeNormalWindowTab((eNormalWindowTab)tab);
        }

        public void ChangeNormalWindowTab(eNormalWindowTab tab)
        {
            _normalWindowTab = tab;
            RefreshTalkList();
        }

        public void OnClick_CloseNormalMode()
        {
            ChangeSubWindow(eSubWindow.Minimum);
        }

        public void OnClick_OpenInputPopup()
        {
            NormalWindow.InputPopup.SetActive(true);
        }

        /// <summary>
        /// OpenEmoticonPopup sets this to Emoticon, and closing the popup resets it to the enum's
        /// default value.
        /// </summary>
        private eTalkMessageType _currentMessageType;
        /// <summary>
        /// Sends the typed text, then clears the input and hides the popup. The All tab sends as
        /// Field, and each other tab sends as its own type.
        /// </summary>
        public void OnInputField_Normal_Message()
        {
            // Field is also the fallback for a tab value the switch does not list.
            eTalkType talkType = eTalkType.Field;
            switch (_normalWindowTab)
            {
                case eNormalWindowTab.All:
                    talkType = eTalkType.Field;
                    break;
                case eNormalWindowTab.Guild:
                    talkType = eTalkType.Guild;
                    break;
                case eNormalWindowTab.Whisper:
                    talkType = eTalkType.Whisper;
                    break;
                case eNormalWindowTab.System:
                    talkType = eTalkType.System;
                    break;
            }
            JGameNetClient.SendTalk(talkType, _currentMessageType, NormalWindow.InputMessage.text);
            NormalWindow.InputMessage.text = "";
            NormalWindow.InputPopup.SetActive(false);
        }

        public void OpenEmoticonPopup()
        {
            EmoticonPopup.Root.SetActive(true);
            _currentMessageType = eTalkMessageType.Emoticon;
        }

        public void OnClick_CloseEmoticonPopup()
        {
            EmoticonPopup.Root.SetActive(false);
            _currentMessageType = default(eTalkMessageType);
        }
        
        public void AddTalk(JNetData_Talk netTalk, Transform listViewRoot, GameObject listViewPrefab)
        {
            // Limits the list to 30 rows: at 30 or more children the first child, the oldest one
            // added, is destroyed before the new row is appended at the end.
            if (listViewRoot.childCount >= 30)
            {
                Destroy(listViewRoot.GetChild(0).gameObject);
            }
            var itemAuction = AddListItem<DfListItem_Talk>(listViewPrefab, listViewRoot);
            itemAuction.Initialize(netTalk);
        }
        
        public void AddTalks(IEnumerable<JNetData_Talk> netTalks, Transform listViewRoot, GameObject listViewPrefab)
        {
            // Every existing row is cleared first, so each call is a full rebuild from netTalks.
            JUtil.DestroyAllChildren(listViewRoot);

            foreach (var netTalk in netTalks)
            {
                AddTalk(netTalk, listViewRoot, listViewPrefab);
            }
        }

        /// <summary>
        /// Builds rich-text strings for a chat entry. The name color depends on the user type, and
        /// the chat type can then override only the message color. For example, an Admin whisper
        /// gets a yellow ffff00 name and an ff00c3 message; icon stays empty, so nothing follows
        /// the name.
        /// </summary>
        public static void MakeUIText(JNetData_Chat net_talk, out string talk_user_name, out string talk_msg)
        {
            string icon = "";

            string col_from = toColor(50, 226, 179);
            string col_msg = toColor(255, 255, 255);
            if (net_talk.ChatUserType == eChatUserType.Admin)
            {
                col_msg = col_from = toColor(255, 255, 0);
            }
            else if (net_talk.ChatUserType == eChatUserType.System)
            {
                col_msg = col_from = toColor(151, 30, 233);
            }

            // This runs after the user-type check, so the System and Whisper message colors win
            // over the Admin and System colors; the name keeps its user-type color.
            if (net_talk.ChatType == (int)eChatType.System)
            {
                col_msg = toColor(40, 255, 0);
            }
            else if (net_talk.ChatType == (int)eChatType.Whisper)
            {
                col_msg = toColor(255, 0, 195);
            }

            talk_user_name = "<b>" + col_from + net_talk.Name + "</color></b>" + icon;
            talk_msg = col_msg + net_talk.ChatMessage + "</color>";
        }

        static private string toColor(int r, int g, int b)
        {
            // x2 writes each channel as two lowercase hex digits, so (50, 226, 179) gives
            // "<color=#32e2b3>".
            return string.Format("<color=#{0}{1}{2}>", r.ToString("x2"), g.ToString("x2"), b.ToString("x2"));
        }
    }
}
