/*
 * Guild window with three tabs: guild info, guild talk and guild raid. Selecting a tab shows only
 * that tab's root object and refreshes its contents from the client's network data center; the
 * info and talk lists are rebuilt from scratch on each refresh. The talk tab's single input field
 * feeds both the guild chat message and the guild notice.
 */
using System.Linq;
using Zensator.Network;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaWindow_Guild : JWindow_base
    {
        /// <summary>
        /// Holds the most recently awakened window.
        /// </summary>
        public static DaWindow_Guild Instance;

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
            public Text[] TargetNames= new Text[4];
            public Image[] TargetImages = new Image[4];
        }
        public enum eTab { GuildInfo, GuildTalk, GuildRaid, Max }
        private eTab _currentTab;
        public eTab CurrentTab { get { return _currentTab; } }
        /// <summary>
        /// Indexed by eTab, with one root per tab; Max only sizes the array.
        /// </summary>
        public GameObject[] TabRoots = new GameObject[(int)eTab.Max];
        public NGuildInfo GuildInfo = new NGuildInfo();
        public NGuildTalk GuildTalk = new NGuildTalk();
        public NGuildRaid GuildRaid = new NGuildRaid();
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }
        public void OnEnable()
        {
            // Every enable resets the window to the info tab.
            OnTab(0);
        }
        public void OnTab(int tab)
        {
            // The cast has no range check: OnTab(3) hides every root and refreshes nothing,
            // because no case matches.
            OnTab((eTab)tab);
        }
        public void OnTab(eTab tab)
        {
            _currentTab = tab;
            for (int i = 0; i < TabRoots.Length;i++)
            {
                TabRoots[i].SetActive(i == (int)tab);
            }
            switch (_currentTab)
            {
                case eTab.GuildInfo: RefreshGuildInfo(); break;
                case eTab.GuildTalk: RefreshGuildTalk(); break;
                case eTab.GuildRaid: RefreshGuildRaid(); break;
            }
        }
        public void RefreshGuildInfo()
        {
            var guild = JNetDataCenter.ClientInstance.NetMyGuild;
            GuildInfo.Name.text = guild.Name;
            GuildInfo.Intro.text = guild.Intro;
            // Rank and member count are shown as plain numbers.
            GuildInfo.Rank.text = string.Format("{0}", guild.GuildRank);
            GuildInfo.MemberCount.text = string.Format("{0}", guild.Members.Count);

            var root = GuildInfo.ListViewRoot;
            // Old rows are destroyed first, so repeated refreshes don't duplicate members; one row
            // is added per member.
            JUtil.DestroyAllChildren(root);

            foreach (var i in guild.Members)
            {
                var item = AddListItem<DaListItem_GuildMember>(GuildInfo.ListViewPrefab, root);
                item.Initialize(i);
            }
        }
        public void RefreshGuildTalk()
        {
            // Only guild-type talks are listed, in the order NetTalks yields them.
            var talks = JNetDataCenter.ClientInstance.NetTalks.Where(nt => nt.TalkType == eTalkType.Guild);
            Transform root = GuildTalk.ListViewRoot;
            JUtil.DestroyAllChildren(root);

            foreach (var i in talks)
            {
                var item = AddListItem<DaListItem_GuildTalk>(GuildTalk.ListViewPrefab, root);
                item.Initialize(i);
            }
        }
        public void OnClick_GuildTalk()
        {
            // The input text is sent as is, and the field is not cleared afterwards.
            JGameNetClient.SendTalk(eTalkType.Guild, eTalkMessageType.Text, GuildTalk.InputMessage.text);
        }
        public void OnClick_GuildNotice()
        {
            // This uses the same input field as the chat message.
            JGameNetClient.GuildNotice(GuildTalk.InputMessage.text);
        }
        public void RefreshGuildRaid()
        {
            var guild = JNetDataCenter.ClientInstance.NetMyGuild;
        }
    }
}
