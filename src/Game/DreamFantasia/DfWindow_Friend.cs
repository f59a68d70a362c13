/*
 * A friend window with three tabs: the user's friends, friend chat, and making friends (incoming
 * and outgoing requests plus a name search). OnTab shows only the chosen tab's root and rebuilds
 * that tab's lists from JNetDataCenter.ClientInstance, which holds the friend records and chat
 * lines shared with the list rows. Rows reach the window through the static Instance to rebuild
 * lists after they change a friendship on the server. Search results are kept in a private list,
 * so the search view can be redrawn without another query.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityObject = UnityEngine.Object;


namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_Friend : JWindow_base
    {
        static public DfWindow_Friend Instance;

        /// <summary>
        /// These values index TabRoots, so their order must match the tab roots assigned in the
        /// inspector; Max sizes the array.
        /// </summary>
        public enum eTab
        {
            MyFriends,
            FriendTalk,
            MakeFriends,

            Max
        }
        public enum eListView
        {
            MyFriends,
            Chat,
            MyRequest,
            Recommend,

            Max      
        }
        public GameObject[] TabRoots = new GameObject[(int)eTab.Max];

        [System.Serializable]
        public class NMyFriend
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }
        public NMyFriend MyFriend = new NMyFriend();

        [System.Serializable]
        public class NFriendTalk
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
            public InputField InputField_Talk;
        }
        public NFriendTalk FriendTalk = new NFriendTalk();

        [System.Serializable]
        public class NMakeFriends
        {
            public Transform ListViewRoot_Request;
            public Transform ListViewRoot_Finding;
            public GameObject ListViewPrefab_Request;
            public GameObject ListViewPrefab_Finding;
            public InputField InputField_Name;
            public GameObject NotFoundMessage;
        }
        public NMakeFriends MakeFriends = new NMakeFriends();

        private eTab _currentTab;
        public eTab CurrentTab => _currentTab;

        /// <summary>
        /// Holds the latest search results; each search replaces the whole list, and each redraw
        /// filters it.
        /// </summary>
        List<JNetData_Friend> _netFindingFriends = new List<JNetData_Friend>();

        #region JWindow_base
        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }
        /// <summary>
        /// Each time the window is enabled, it returns to the friends tab.
        /// </summary>
        public void OnEnable()
        {
            OnTab(eTab.MyFriends);
            OnTab(eTab.MyFriends);
        }
        #endregion

        #region JUIComponent_Friend
        /// <summary>
        /// An integer overload for UI events, which pass the tab as an int: 0 is friends, 1 is chat
        /// and 2 is making friends.
        /// </summary>
        public void OnTab(int tab)
        {
            OnTab((eTab)tab);
        }
        public void OnTab(eTab tab)
        {
            _currentTab = tab;

            // Each root is active only when its index equals the tab, so only the chosen tab's
            // root stays shown.
            for (int i = 0; i < TabRoots.Length; i++)
            {
                TabRoots[i].SetActive(i == (int)tab);
            }

            switch (_currentTab)
            {
                case eTab.MyFriends:
                    RefreshMyFriends();
                    break;
                case eTab.FriendTalk:
                    RefreshFriendTalks();
                    break;
                // The making-friends tab redraws requests from cached data and starts a new search
                // with whatever is in the name field.
                case eTab.MakeFriends:
                    RefreshRequestFriends();
                    OnClick_FindFriends();
                    break;
            }
        }
        /// <summary>
        /// Fetches friends from the server first, then keeps only records owned by this user that
        /// are in the Friend state. Clearing happens after the await, so the old rows stay until
        /// the reply arrives.
        /// </summary>
        public async void RefreshMyFriends()
        {
            var myUserID = JNetDataCenter.ClientInstance.UserID;

            await JGameNetClient.GetFriends();

            var listNetFriends = JNetDataCenter.ClientInstance.NetFriends.Where(nf => nf.UserID == myUserID && nf.State == eUserFriendState.Friend);

            var viewRoot = MyFriend.ListViewRoot;

            JUtil.DestroyAllChildren(viewRoot);

            foreach (var nf in listNetFriends)
            {
                var itemFriend = AddListItem<DfListItem_Friend>(MyFriend.ListViewPrefab, viewRoot);
                itemFriend.Initialize(nf);
            }
        }
        public void ClearFriendTalks()
        {
            JUtil.DestroyAllChildren(FriendTalk.ListViewRoot);
        }
        public void RefreshFriendTalks()
        {
            ClearFriendTalks();

            // Take(30) keeps the first 30 friend chat lines in list order; any later lines are
            // left out of the rebuilt view.
            var netTalks = JNetDataCenter.ClientInstance.NetTalks.Where(m => m.TalkType == eTalkType.Friend).Take(30);
            foreach (var t in netTalks)
            {
                AddFriendTalk(t);
            }
        }
        public void AddFriendTalk(JNetData_Talk netdata)
        {
            var item = AddListItem<DfListItem_FriendTalk>(FriendTalk.ListViewPrefab, FriendTalk.ListViewRoot);
            item.Initialize(netdata);
        }

        /// <summary>
        /// Appends the typed text as a local chat record from this user, shows it immediately and
        /// then clears the field; an empty field still produces a line.
        /// </summary>
        public void OnInputField_FriendTalk()
        {
            var listTalk = JNetDataCenter.ClientInstance.NetTalks;

            var netTalk = new JNetData_Talk()
            {
                SenderID = JNetDataCenter.ClientInstance.UserID,
                SenderName = JNetDataCenter.ClientInstance.NetUser.Name,
                SenderAvatarKey = JNetDataCenter.ClientInstance.MyAvatarKey,

                Message = FriendTalk.InputField_Talk.text,
                TalkType = eTalkType.Friend,
                MessageType = eTalkMessageType.Text,
            };

            listTalk.Add(netTalk);
            AddFriendTalk(netTalk);

            FriendTalk.InputField_Talk.text = "";
        }

        /// <summary>
        /// Uses the cached friend list with no server call. Records whose FriendID is this user are
        /// incoming and get answer buttons; records whose UserID is this user are outgoing.
        /// Incoming rows are added first, so they sit above outgoing ones.
        /// </summary>
        public void RefreshRequestFriends()
        {
            var userID = JNetDataCenter.ClientInstance.UserID;
            var receiveNetFriends = JNetDataCenter.ClientInstance.NetFriends.Where(nf => nf.FriendID == userID && nf.State == eUserFriendState.Request);
            var sendNetFriends = JNetDataCenter.ClientInstance.NetFriends.Where(nf => nf.UserID == userID && nf.State == eUserFriendState.Request);

            var viewRoot = MakeFriends.ListViewRoot_Request;

            JUtil.DestroyAllChildren(viewRoot);

            foreach (var nf in receiveNetFriends)
            {
                var itemFriend = AddListItem<DfListItem_FriendRequest>(MakeFriends.ListViewPrefab_Request, viewRoot);
                itemFriend.Initialize(nf,true);
            }
            foreach (var nf in sendNetFriends)
            {
                var itemFriend = AddListItem<DfListItem_FriendRequest>(MakeFriends.ListViewPrefab_Request, viewRoot);
                itemFriend.Initialize(nf, false);
            }
        }
        public void RefreshFindingFriends()
        {
            var viewRoot = MakeFriends.ListViewRoot_Finding;

            JUtil.DestroyAllChildren(viewRoot);

            var netFriends = JNetDataCenter.ClientInstance.NetFriends;

            MakeFriends.NotFoundMessage.SetActive(_netFindingFriends.Count == 0);

            foreach (var netdata in _netFindingFriends)
            {
                // A result is skipped when any cached friend record has the same FriendID,
                // whatever its state; for example, a user you have already sent a request to stops
                // appearing.
                if (netFriends.Any(m => m.FriendID == netdata.FriendID))
                    continue;

                var item = AddListItem<DfListItem_FriendRecommand>(MakeFriends.ListViewPrefab_Finding, viewRoot);
                item.Initialize(netdata);
            }
        }
        /// <summary>
        /// Searches by the text in the name field and redraws after the reply; the new results
        /// replace the previous list.
        /// </summary>
        public async void OnClick_FindFriends()
        {
            _netFindingFriends = await JGameNetClient.FindFriends(MakeFriends.InputField_Name.text);

            RefreshFindingFriends();
        }
        public void OnInputField_FindFriend()
        {
            OnClick_FindFriends();
        }

        public static void Send_friend_add_ok(long friend_guid, string friend_nickName)
        {
        }
        public static void Send_friend_add_req(long friend_guid, string friend_nickName, System.Action<string> fun_complete = null)
        {
        }
        #endregion
    }
}
