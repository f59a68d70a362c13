/*
 * Runs the chat window, switching between a minimum and a normal sub-window, rebuilding the
 * visible talk list from the client's stored talks, and sending typed messages. When a talk
 * arrives, it puts a talk bubble over the sender's avatar if that avatar is in the field, then
 * rebuilds whichever list is shown. The normal view filters by tab, and the chosen tab also sets
 * the talk type of outgoing messages. The emoticon popup switches the message type until it
 * closes. Lists are rebuilt from at most 30 talks, and MakeUIText builds colored rich-text name
 * and message strings from chat data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Zensator.Game.MetaCampus
{
    public class McWindow_Talk : JWindow_base
    {
        /// <summary>
        /// Max is not a window; it sizes SubWindowRoots.
        /// </summary>
        public enum eSubWindow
        {
            Minimum,
            Normal,
            Max,
        }

        public enum eNormalWindowTab
        {
            All,
            Whisper,
            Guild,
            System,
            Max,
        }

        public static McWindow_Talk Instance;
        /// <summary>
        /// Decides which list RefreshTalkList rebuilds; it is set only through ChangeSubWindow.
        /// </summary>
        private eSubWindow _currentWindow;
        /// <summary>
        /// Kept across sub-window changes, so reopening the normal view returns to the last tab; it
        /// also picks the outgoing talk type.
        /// </summary>
        private eNormalWindowTab _normalWindowTab;
        public GameObject HudTalkBubble;

        public eSubWindow CurrentTab => _currentWindow;
        [Header("Setting")]
        private eTalkMessageType _currentMessageType;

        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }

        public void OnEnable()
        {
            // Each enable starts in the minimum view.
            ChangeSubWindow(eSubWindow.Minimum);

            RegisterGlobalEvent<JNetData_Talk>("OnNetEvent_Talk",
                (JNetData_Talk netdata) =>
                {
                    var avatar = JFieldScene.ClientInstance.FindAvatar(netdata.SenderAvatarID);
                    // A talk whose sender is not found in the field gets no bubble but still
                    // reaches the list.
                    if (avatar != null)
                    {
                        (JEntitySingleton<JHeadUpDisplayManager>.Instance.MakeHud(HudTalkBubble, avatar.transform, 2.0f, JGameClientRoot.Instance.HudSetting.HudRoot)
                            as McHud_TalkBubble)
                            .Initialize(netdata);
                    }
                    // The whole list is rebuilt for each talk instead of appending one row.
                    RefreshTalkList();
                }
                , eEntityEventAutoRemove.Disable
            );
        }

        public void OnClick_SubWindow(int tab)
        {
            // The UI passes the enum's integer value, so 1 selects Normal.
            ChangeSubWindow((eSubWindow) tab);
        }

        public void ChangeSubWindow(eSubWindow tab)
        {
            _currentWindow = tab;

            // Only the root at the chosen index stays active; with Max, no root is active.
            for (int n = 0; n < SubWindowRoots.Length; ++n)
            {
                var root = SubWindowRoots[n];
                root.SetActive(n == (int) tab);
            }

            RefreshTalkList();
        }

        public void RefreshTalkList()
        {
            // Max matches no case, so nothing is rebuilt.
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
            // Keeps field, channel and whisper talks and takes the first 30 in NetTalks order.
            var linqTalks = JNetDataCenter.ClientInstance.NetTalks
                .Where((JNetData_Talk m) =>
                {
                    return m.TalkType == eTalkType.Field || m.TalkType == eTalkType.Channel || m.TalkType == eTalkType.Whisper;
                })
                .Take(30);

            AddTalks(linqTalks, MinimumWindow.ListViewRoot, MinimumWindow.ListViewPrefab);
        }

        #region OnClick
        public void OnClick_NormalMode()
        {
            ChangeSubWindow(eSubWindow.Normal);
        }
        #endregion

        #region OnClick
        public void OnClick_OpenEmoticonPopup()
        {
            OpenEmoticonPopup();
        }
        #endregion

        public void RefreshNormalWindow(eNormalWindowTab tab)
        {
            IEnumerable<JNetData_Talk> linqTalks = JNetDataCenter.ClientInstance.NetTalks;

            // All, like any value without a case such as Max, keeps the unfiltered list.
            switch(tab)
            {
                case eNormalWindowTab.Guild:
                    linqTalks = linqTalks.Where((JNetData_Talk m) => { return m.TalkType == eTalkType.Guild; });
                    break;
                case eNormalWindowTab.Whisper:
                    linqTalks = linqTalks.Where((JNetData_Talk m) => { return m.TalkType == eTalkType.Whisper; });
                    break;
                case eNormalWindowTab.System:
                    linqTalks = linqTalks.Where((JNetData_Talk m) => { return m.TalkType == eTalkType.System; });
                    break;

                case eNormalWindowTab.All:
                    break;
            }

            AddTalks(linqTalks.Take(30), NormalWindow.ListViewRoot, NormalWindow.ListViewPrefab);
        }

        public void OnClick_NormalWindowTab(int tab)
        {
            ChangeNormalWindowTab((eNormalWindowTab) tab);
        }

        public void ChangeNormalWindowTab(eNormalWindowTab tab)
        {
            // The new tab appears only while the normal view is current; otherwise RefreshTalkList
            // rebuilds the minimum list.
            _normalWindowTab = tab;
            RefreshTalkList();
        }

        public void OnClick_CloseNormalMode()
        {
            ChangeSubWindow(eSubWindow.Minimum);
        }

        #region OnClick
        public void OnClick_OpenInputPopup()
        {
            NormalWindow.InputPopup.SetActive(true);
        }
        #endregion

        #region OnInputField
        public void OnInputField_Normal_Message()
        {
            // Starts as Field, so a tab with no case, such as Max, sends a field talk.
            eTalkType eTalkType = eTalkType.Field;

            switch (_normalWindowTab)
            {
                case eNormalWindowTab.All:
                    eTalkType = eTalkType.Field;
                    break;
                case eNormalWindowTab.Guild:
                    eTalkType = eTalkType.Guild;
                    break;
                case eNormalWindowTab.Whisper:
                    eTalkType = eTalkType.Whisper;
                    break;
                case eNormalWindowTab.System:
                    eTalkType = eTalkType.System;
                    break;

            }
            // _currentMessageType is set to Emoticon when the emoticon popup opens and is reset
            // to its default when the popup closes.
            JGameNetClient.SendTalk(eTalkType, _currentMessageType, NormalWindow.InputMessage.text);
            // The input is cleared and hidden right after the send call, with no wait for a reply.
            NormalWindow.InputMessage.text = "";
            NormalWindow.InputPopup.SetActive(false);
        }
        #endregion

        #region OnClick
        public void OpenEmoticonPopup()
        {
            EmoticonPopup.Root.SetActive(true);
            // Every message sent while the popup is open carries the emoticon message type.
            _currentMessageType = eTalkMessageType.Emoticon;
        }
        #endregion

        #region OnClick
        public void OnClick_CloseEmoticonPopup()
        {
            EmoticonPopup.Root.SetActive(false);
            _currentMessageType = default(eTalkMessageType);
        }
        #endregion

        public void AddTalk(JNetData_Talk netTalk, Transform listViewRoot, GameObject listViewPrefab)
        {
            // Keeps a list at 30 rows by destroying the first, oldest child before adding a new
            // one.
            if (listViewRoot.childCount >= 30)
            {
                var listItem = listViewRoot.GetChild(0);
                GameObject.Destroy(listItem.gameObject);
            }

            AddListItem<McListItem_Talk>(listViewPrefab, listViewRoot)
                .Initialize(netTalk);
        }

        public void AddTalks(IEnumerable<JNetData_Talk> netTalks, Transform listViewRoot, GameObject listViewPrefab)
        {
            // Clears existing rows first, so the list shows only the given talks.
            JUtil.DestroyAllChildren(listViewRoot);

            // 아놔 Linq에 Take를 넣어두었는데 Foreach가 30개로 잡힌다. 
            foreach (var netTalk in netTalks)
            {
                AddTalk(netTalk, listViewRoot, listViewPrefab);
            }
        }

        public static void MakeUIText(JNetData_Chat net_talk, out string talk_user_name, out string talk_msg)
        {
            string talk_user_badge = "";
            // By default the name uses toColor(50, 226, 179), which gives "<color=#32e2b3>", and
            // the message is white.
            string talk_user_type_color = toColor(50, 226, 179);
            string talk_msg_type_color = toColor(255, 255, 255);

            // Admin and System users get one color for both name and message.
            if (net_talk.ChatUserType == eChatUserType.Admin)
            {
                talk_msg_type_color = talk_user_type_color = toColor(255, 255, 0);
            }
            else if (net_talk.ChatUserType == eChatUserType.System)
            {
                talk_msg_type_color = talk_user_type_color = toColor(151, 30, 233);
            }

            // Checked after the user type, so shout and notice colors replace the message color
            // even for admins while the name color stays.
            if (net_talk.ChatType == eChatTalkType.Shout)
            {
                talk_msg_type_color = toColor(40, 255, 0);
            }
            else if (net_talk.ChatType == eChatTalkType.Notice)
            {
                talk_msg_type_color = toColor(255, 0, 195);
            }

            // The name is bold, closed with </color>, and followed by the badge, which is empty
            // here.
            talk_user_name = "<b>" + talk_user_type_color + net_talk.Name + "</color></b>" + talk_user_badge;
            talk_msg = talk_msg_type_color + net_talk.ChatMessage + "</color>";
        }

        private static string toColor(int r, int g, int b)
        {
            // Each channel is written as two lowercase hex digits, so (255, 0, 195) gives
            // "<color=#ff00c3>"; a value above 255 gives three digits.
            return string.Format("<color=#{0}{1}{2}>", r.ToString("x2"), g.ToString("x2"), b.ToString("x2"));
        }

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

        /// <summary>
        /// One root per sub-window, indexed by eSubWindow.
        /// </summary>
        public GameObject[] SubWindowRoots = new GameObject[(int)eSubWindow.Max];
        public NMinimumWindow MinimumWindow = new NMinimumWindow();
        public NNormalWindow NormalWindow = new NNormalWindow();
        public NEmoticonPopup EmoticonPopup = new NEmoticonPopup();
    }
}
