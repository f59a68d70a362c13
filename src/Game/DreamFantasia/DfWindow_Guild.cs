/*
 * A guild window with three tabs. Each time the window is enabled it switches to the info tab.
 * OnTab activates only the matching entry in TabRoots and rebuilds that tab from the client's
 * network data center. The info tab shows the guild's name, intro, rank and member count and adds
 * one row per member. The talk tab adds one DfListItem_GuildTalk row per guild-type talk. The two
 * buttons send the input field text as a guild talk or as a guild notice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_Guild : JWindow_base
    {
        public static DfWindow_Guild Instance;

        /////////////////
        // Serialize Fields
        /////////////////////////////////////////////
        public GameObject[] TabRoots = new GameObject[(int)eTab.Max];
        public NGuildInfo GuildInfo = new NGuildInfo();
        public NGuildTalk GuildTalk = new NGuildTalk();
        public NGuildRaid GuildRaid = new NGuildRaid();

        /////////////////
        // Main 정의
        /////////////////////////////////////////////
        public enum eTab
        {
            GuildInfo,
            GuildTalk,
            GuildRaid,
            Max
        }

        [System.Serializable]
        public class NGuildInfo
        {
            public Text Name;
            public Text Intro;
            public Text Rank;
            public Text MemberCount;
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }

        [System.Serializable]
        public class NGuildTalk
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
            public InputField InputMessage;
        }

        [System.Serializable]
        public class NGuildRaid
        {
            /// <summary>
            /// The raid tab has four fixed target name and image slots.
            /// </summary>
            public Text[] TargetNames = new Text[4];
            public Image[] TargetImages = new Image[4];
        }

        // Variables
        private eTab _currentTab = eTab.GuildInfo;

        // Getter / Setter
        public eTab CurrentTab { get { return _currentTab; } }

        /////////////////
        // 유니티 이벤트
        /////////////////////////////////////////////
        public override void Awake()
        {
            base.Awake();
            // Instance points at the window whose Awake ran most recently.
            Instance = this;
        }

        public void OnEnable()
        {
            // The window reopens on the info tab each time it is enabled, so the last chosen tab
            // is not kept.
            OnTab((int)eTab.GuildInfo);
        }

        /////////////////
        // public 메서드
        /////////////////////////////////////////////
        public void OnTab(int tab)
        {
            // The integer overload is cast without a range check. For example, 1 selects
            // GuildTalk. A value of 3 (Max) or more deactivates every root and refreshes nothing.
            OnTab((eTab)tab);
        }

        public void OnTab(eTab tab)
        {
            _currentTab = tab;
            for (int i = 0; i < TabRoots.Length; i++)
            {
                // Exactly the root whose index equals the tab is active, and every other root is
                // hidden.
                TabRoots[i].SetActive(i == (int)tab);
            }

            switch (_currentTab)
            {
                case eTab.GuildInfo:
                    RefreshGuildInfo();
                    break;
                case eTab.GuildTalk:
                    RefreshGuildTalk();
                    break;
                case eTab.GuildRaid:
                    RefreshGuildRaid();
                    break;
            }
        }

        public void RefreshGuildInfo()
        {
            JNetData_Guild myGuild = JNetDataCenter.ClientInstance.NetMyGuild;

            GuildInfo.Name.text = myGuild.Name;
            GuildInfo.Intro.text = myGuild.Intro;
            GuildInfo.Rank.text = string.Format("{0}", myGuild.GuildRank);
            // The member count is the length of the Members list, which is the same list the rows
            // are built from below.
            GuildInfo.MemberCount.text = string.Format("{0}", myGuild.Members.Count);

            Transform listRoot = GuildInfo.ListViewRoot;
            // Old rows are destroyed before new ones are added, so refreshing a tab again does not
            // duplicate rows.
            JUtil.DestroyAllChildren(listRoot, false);
            foreach (var netdata in myGuild.Members)
            {
                var listItem = AddListItem<DfListItem_GuildMember>(GuildInfo.ListViewPrefab, listRoot);
                listItem.Initialize(netdata);
            }
        }

        public void RefreshGuildTalk()
        {
            // The filter keeps only Guild talks, in their order in NetTalks. It is evaluated when
            // the loop below runs.
            var talks = JNetDataCenter.ClientInstance.NetTalks.Where(nt => { return nt.TalkType == eTalkType.Guild; });

            Transform listRoot = GuildTalk.ListViewRoot;
            JUtil.DestroyAllChildren(listRoot, false);
            foreach (var netdata in talks)
            {
                var listItem = AddListItem<DfListItem_GuildTalk>(GuildTalk.ListViewPrefab, listRoot);
                listItem.Initialize(netdata);
            }
        }

        public void OnClick_GuildTalk()
        {
            // Sends the current input text as a plain text guild talk.
            JGameNetClient.SendTalk(eTalkType.Guild, eTalkMessageType.Text, GuildTalk.InputMessage.text);
        }

        public void OnClick_GuildNotice()
        {
            // Uses the same input field as the talk button, but sends its text as the guild
            // notice.
            JGameNetClient.GuildNotice(GuildTalk.InputMessage.text);
        }

        public void RefreshGuildRaid()
        {
            var myGuild = JNetDataCenter.ClientInstance.NetMyGuild;
        }
    }
}
