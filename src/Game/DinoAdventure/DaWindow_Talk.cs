/*
 * Chat window with a minimum view and a normal view. ChangeSubWindow shows one view's root and
 * rebuilds its list, and the normal view also filters talks by tab. OnEnable opens the minimum
 * view and listens for incoming talks. Each incoming talk puts a bubble over the sender's avatar
 * if that avatar is in the field, then rebuilds the visible list. Sending uses the normal-view tab
 * and the message type set by the emoticon popup. MakeUIText separately turns chat data into
 * colored rich-text strings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaWindow_Talk : JWindow_base
    {
        public static DaWindow_Talk Instance;
        /// <summary>
        /// Max counts the entries and sizes SubWindowRoots; it is not a view of its own.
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
            Max
        }

        /// <summary>
        /// Indexed by eSubWindow, with one root per view in enum order.
        /// </summary>
        public GameObject[] SubWindowRoots = new GameObject[(int) eSubWindow.Max];

        [System.Serializable]
        public class NMinimumWindow
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }
        public NMinimumWindow MinimumWindow = new NMinimumWindow();

        [System.Serializable]
        public class NNormalWindow
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;

            public GameObject InputPopup;
            public InputField InputMessage;
        }
        public NNormalWindow NormalWindow = new NNormalWindow();


        [System.Serializable]
        public class NEmoticonPopup
        {
            public GameObject Root;
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }
        public NEmoticonPopup EmoticonPopup = new NEmoticonPopup();





        private eSubWindow _currentWindow;
        public eSubWindow CurrentTab { get { return _currentWindow; } }

        /// <summary>
        /// Stays at All, the enum default, until a tab is picked.
        /// </summary>
        private eNormalWindowTab _normalWindowTab;
        public GameObject HudTalkBubble;


        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void OnEnable()
        {
            // Runs before the handler is registered, so the first list is built from the talks
            // already held.
            ChangeSubWindow(eSubWindow.Minimum);
            RegisterGlobalEvent<JNetData_Talk>("OnNetEvent_Talk", (netdata) => 
            {
                var avatar = JFieldScene.ClientInstance.FindAvatar(netdata.SenderAvatarID);
                // A talk whose sender is not found in the field gets no bubble but still reaches
                // the list below.
                if (null != avatar)
                {
                    (JEntitySingleton<JHeadUpDisplayManager>.Instance.MakeHud(HudTalkBubble, avatar.transform, 2, JGameClientRoot.Instance.HudSetting.HudRoot) as DaHud_TalkBubble)
                        .Initialize(netdata);
                }


                // Rebuilds whichever list is showing, so the new talk appears in it.
                RefreshTalkList();
            }, eEntityEventAutoRemove.Disable);
        }

        #region UnityEvent

        public void OnClick_SubWindow(int tab)
        {
            // The int from the UI event is cast directly, so 0 means Minimum and 1 means Normal.
            ChangeSubWindow((eSubWindow) tab);
        }
        #endregion

        public void ChangeSubWindow(eSubWindow tab)
        {
            _currentWindow = tab;

            // Every root is visited and all except the chosen one are hidden. Passing Max hides
            // them all.
            for(var i = 0; i < SubWindowRoots.Length; ++i)
            {
                SubWindowRoots[i].SetActive(i == (int)tab);
            }

            RefreshTalkList();
        }

        public void RefreshTalkList()
        {
            // Only the Minimum and Normal views have lists; any other value does nothing.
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
            // Keeps field, channel and whisper talks, then takes the first 30 in NetTalks order.
            var netdata = JNetDataCenter.ClientInstance.NetTalks.Where((m) => m.TalkType == eTalkType.Field || m.TalkType == eTalkType.Channel || m.TalkType == eTalkType.Whisper).Take(30);
            AddTalks(netdata, MinimumWindow.ListViewRoot, MinimumWindow.ListViewPrefab);
        }

        #region UnityEvent
        public void OnClick_NormalMode()
        {
            ChangeSubWindow(eSubWindow.Normal);
        }

        public void OnClick_OpenEmoticonPopup()
        {
            OpenEmoticonPopup();
        }

        #endregion

        public void RefreshNormalWindow(eNormalWindowTab tab)
        {
            // The All tab keeps every talk, and each other tab keeps one talk type. At most 30
            // talks are shown.
            IEnumerable<JNetData_Talk> netdata = JNetDataCenter.ClientInstance.NetTalks;


            switch (tab)
            {
                case eNormalWindowTab.Whisper:
                    netdata = netdata.Where(m => m.TalkType == eTalkType.Whisper);
                    break;

                case eNormalWindowTab.Guild:
                    netdata = netdata.Where(m => m.TalkType == eTalkType.Guild);
                    break;

                case eNormalWindowTab.System:
                    netdata = netdata.Where(m => m.TalkType == eTalkType.System);
                    break;

                default:
                    break;
            }

            AddTalks(netdata.Take(30), NormalWindow.ListViewRoot, NormalWindow.ListViewPrefab);
        }

        #region UnityEvent  
        public void OnClick_NormalWindowTab(int tab)
        {
            ChangeNormalWindowTab((eNormalWindowTab) tab);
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
        /// Maps the current normal tab to the talk type that is sent; All sends as Field. The
        /// message type is set by OpenEmoticonPopup and returns to its default when that popup closes.
        /// </summary>
        public void OnInputField_Normal_Message()
        {
            var curTab = eTalkType.Field;
            switch (_normalWindowTab)
            {
                case eNormalWindowTab.All:
                    curTab = eTalkType.Field;
                    break;
                case eNormalWindowTab.Guild:
                    curTab = eTalkType.Guild;
                    break;
                case eNormalWindowTab.Whisper:
                    curTab = eTalkType.Whisper;
                    break;
                case eNormalWindowTab.System:
                    curTab = eTalkType.System;
                    break;
            }

            // After sending, the input text is cleared and the input popup is hidden.
            JGameNetClient.SendTalk(curTab,_currentMessageType, NormalWindow.InputMessage.text);
            NormalWindow.InputMessage.text ="";
            NormalWindow.InputPopup.SetActive(false);
        }
        #endregion

        private eTalkMessageType _currentMessageType;
        public void OpenEmoticonPopup()
        {
            EmoticonPopup.Root.SetActive(true);
            _currentMessageType = eTalkMessageType.Emoticon;
        }

        #region UnityEvent
        public void OnClick_CloseEmoticonPopup()
        {
            EmoticonPopup.Root.SetActive(false);
            _currentMessageType = default(eTalkMessageType);
        }
        #endregion


        /// <summary>
        /// Caps the rows under the root at 30. At 30 or more, the first child (index 0) is
        /// destroyed before the new row is appended at the end.
        /// </summary>
        public void AddTalk(JNetData_Talk netTalk, Transform listViewRoot, GameObject listViewPrefab)
        {
            // For Performance
            if(listViewRoot.childCount >= 30)
                GameObject.Destroy(listViewRoot.GetChild(0).gameObject);

            var item = AddListItem<DaListItem_Talk>(listViewPrefab, listViewRoot);
            item.Initialize(netTalk);
        }

        public void AddTalks(IEnumerable<JNetData_Talk> netTalks, Transform listViewRoot, GameObject listViewPrefab)
        {
             // Rebuilds the list from scratch each time: all rows under the root are cleared, then
             // one row is added per talk.
             JUtil.DestroyAllChildren(listViewRoot);

             foreach(var talk in netTalks)
             {
                 AddTalk(talk, listViewRoot, listViewPrefab);
             }
        }
        //==========================================================
        public static void MakeUIText(JNetData_Chat net_talk, out string talk_user_name, out string talk_msg)
        {
            const string temp_img = "";

            // The default name tag is toColor(50, 226, 179), which gives "<color=#32e2b3>". The
            // default message tag is toColor(255, 255, 255).
            var color_name = toColor(50, 226, 179);
            var color_msg = toColor(255, 255, 255);

            // The user type sets the name and message colors together. Admin and System each
            // replace both defaults.
            if (net_talk.ChatUserType is eChatUserType.Admin)
            {
                color_name = color_msg = toColor(255, 255, 0);
            }
            else if (net_talk.ChatUserType is eChatUserType.System)
            {
                color_name = color_msg = toColor(151, 30, 233);
            }

            // ChatType is checked after the user type and changes only the message color. An Admin
            // talk with ChatType 4 keeps the admin name color but gets the ChatType 4 message
            // color.
            if (net_talk.ChatType is 4)
            {
                color_msg = toColor(40, 255, 0);
            }
            else if (net_talk.ChatType is 3)
            {
                color_msg = toColor(255, 0, 195);
            }

            // Each color tag is closed with </color>, and the name is also wrapped in bold.
            talk_user_name = "<b>" + color_name + net_talk.Name + "</color></b>" + temp_img;
            talk_msg = color_msg + net_talk.ChatMessage + "</color>";
        }
        //==========================================================
        static string toColor( int r, int g, int b)
        {
            // Each channel is written as two lowercase hex digits, so toColor(255, 0, 195) gives
            // "<color=#ff00c3>". Values are expected to be 0 to 255, since larger ones print more
            // than two digits.
            return string.Format("<color=#{0}{1}{2}>", r.ToString("x2"), g.ToString("x2"), b.ToString("x2"));
        }
        //==========================================================
    }
}
