/*
 * Friend window with three tabs. OnTab activates the matching root in TabRoots and rebuilds that
 * tab's list from JNetDataCenter.ClientInstance data, after a server call where one is made. The
 * friends tab fetches the friend list and shows accepted friends. The talk tab shows friend chat
 * messages and appends typed ones locally. The make-friends tab shows pending requests in both
 * directions plus search results for the name field. Every list is emptied with
 * JUtil.DestroyAllChildren before rows are added.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
    public class McWindow_Friend : JWindow_base
    {
        #region 표시_내그
        /// <summary>
        /// Values index TabRoots directly, so the entries before Max must follow the order of the
        /// roots assigned in the inspector.
        /// </summary>
        public enum eTab
        {
            MyFriends,
            FriendTalk,
            MakeFriends,
            Max,
        }

        //--------------------------------------------------------------
        // 
        //  CTab_MyFriends
        // 
        //--------------------------------------------------------------
        [System.Serializable]
        public class NMyFriend
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }

        //--------------------------------------------------------------
        // 
        //  CTab_Talk
        // 
        //--------------------------------------------------------------
        [System.Serializable]
        public class NFriendTalk
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;

            public InputField InputField_Talk;
        }

        //--------------------------------------------------------------
        // 
        //  CTab_MakeFriends
        // 
        //--------------------------------------------------------------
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

        #endregion // 표시_내그

        #region ex_변수
        /// <summary>
        /// Static handle set in Awake; any later instance's Awake overwrites it.
        /// </summary>
        public static McWindow_Friend    Instance;
        private eTab                    _currentTab = eTab.MyFriends;
        public eTab                     CurrentTab      { get { return _currentTab; } }
        public enum                     eListView
        {
            MyFriends,              // 내 친구
            Chat,                   // 대화
            MyRequest,              // 내 요청
            Recommend,              // 추천 친구
            Max,
        }

        /// <summary>
        /// Holds one root per eTab value. OnTab walks the whole array, so every slot must be
        /// assigned or SetActive throws.
        /// </summary>
        public GameObject[] TabRoots = new GameObject[3];
        /// <summary>
        /// Last search result from the server, kept so RefreshFindingFriends can redraw without a
        /// new request.
        /// </summary>
        private List<JNetData_Friend> _netFindingFriends = new List<JNetData_Friend>();
        #endregion // ex_변수

        #region 표시_인콘
        public NMyFriend                MyFriend        = new NMyFriend();
        public NFriendTalk              FriendTalk      = new NFriendTalk();
        public NMakeFriends             MakeFriends     = new NMakeFriends();
        #endregion // 표시_인콘

        #region 내장_함수
        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }

        public void OnEnable()
        {
            OnTab( (int)eTab.MyFriends );
            OnTab( (int)eTab.MyFriends );
        }
        #endregion // 내장_함수


        /// <summary>
        /// Int overload for UI button events, which can pass an int argument but not this enum. The
        /// value is cast without a range check.
        /// </summary>
        public void OnTab(int tab)
        {
            OnTab( (eTab)tab );
        }

        public void OnTab( eTab tab )
        {
            _currentTab = tab;

            // A valid tab leaves exactly one root active. For eTab.Max no index matches, so every
            // root is hidden and the switch refreshes nothing.
            for (int i=0; i<TabRoots.Length; ++i)
                TabRoots[i].SetActive(i == (int)tab);

            switch (_currentTab)
            {
            case eTab.MyFriends:
                RefreshMyFriends();

                break;

            case eTab.FriendTalk:
                RefreshFriendTalks();
                break;

            case eTab.MakeFriends:
                // Requests are drawn from the cached NetFriends without a fetch. A search then
                // runs with whatever text is currently in the name field.
                RefreshRequestFriends();
                OnClick_FindFriends();
                break;
            }
        }

        //--------------------------------------------------------------
        // 
        //  CTab_MyFriends
        // 
        //--------------------------------------------------------------
        public async void RefreshMyFriends()
        {
            long userID = JNetDataCenter.ClientInstance.UserID;
            // This awaited call refreshes NetFriends, so the filter below reads the updated cache.
            await JGameNetClient.GetFriends();  //    JNetDataCenter.ClientInstance.NetFriends
            // Keeps only rows owned by this user that are in Friend state. The query is deferred
            // and runs in the foreach, after the old rows are destroyed.
            var friends1 = JNetDataCenter.ClientInstance.NetFriends.Where(
                nf => nf.UserID == userID && nf.State == eUserFriendState.Friend);

            var CRoot = MyFriend.ListViewRoot;
            JUtil.DestroyAllChildren(CRoot, false);

            foreach (var ff in friends1)
                AddListItem<McListItem_Friend>(MyFriend.ListViewPrefab, CRoot).Initialize( ff );
        }

        //--------------------------------------------------------------
        // 
        //  CTab_Talk
        // 
        //--------------------------------------------------------------
        public void ClearFriendTalks()
        {
            var CRoot = FriendTalk.ListViewRoot;
            JUtil.DestroyAllChildren(CRoot, false);
        }

        public void RefreshFriendTalks()
        {
            ClearFriendTalks();

            // Take(30) keeps the first 30 friend-type talks in NetTalks order; later ones are not
            // listed.
            var talks = JNetDataCenter.ClientInstance.NetTalks
                .Where(m => m.TalkType == eTalkType.Friend).Take(30);
            foreach (var tt in talks)
            {
                AddFriendTalk(tt);
            }
        }

        public void AddFriendTalk( JNetData_Talk netdata )
        {
            AddListItem<McListItem_FriendTalk>(FriendTalk.ListViewPrefab, FriendTalk.ListViewRoot).Initialize(netdata);
        }

        /// <summary>
        /// Builds a talk from the current user and the field text, appends it to the shared
        /// NetTalks cache and to the list, then clears the field. No network call is made here.
        /// </summary>
        public void OnInputField_FriendTalk()
        {
            var talks = JNetDataCenter.ClientInstance.NetTalks;

            var netTalk = new JNetData_Talk()
            {
                SenderID        = JNetDataCenter.ClientInstance.UserID,
                SenderName      = JNetDataCenter.ClientInstance.NetUser.Name,
                SenderAvatarKey = JNetDataCenter.ClientInstance.MyAvatarKey,
                Message         = FriendTalk.InputField_Talk.text,
                TalkType        = eTalkType.Friend,
                MessageType     = eTalkMessageType.Text
            };

            talks.Add( netTalk );
            AddFriendTalk( netTalk );

            FriendTalk.InputField_Talk.text = "";
        }

        //--------------------------------------------------------------
        // 
        //  CTab_MakeFriends
        // 
        //--------------------------------------------------------------
        public void RefreshRequestFriends()
        {
            long userID = JNetDataCenter.ClientInstance.UserID;
            // Requests where this user is the FriendID are incoming and get flag true. Requests
            // this user owns (UserID) are outgoing and get flag false. Incoming rows are added
            // first.
            var fromFriends = JNetDataCenter.ClientInstance.NetFriends.Where(
                nf => nf.FriendID == userID && nf.State == eUserFriendState.Request);

            var toFriends = JNetDataCenter.ClientInstance.NetFriends.Where(
                nf => nf.UserID == userID && nf.State == eUserFriendState.Request);

            var CRoot = MakeFriends.ListViewRoot_Request;
            JUtil.DestroyAllChildren(CRoot, false);

            foreach (var ff in fromFriends)
                AddListItem<McListItem_FriendRequest>(MakeFriends.ListViewPrefab_Request, CRoot).Initialize( ff, true );

            foreach (var ff in toFriends)
                AddListItem<McListItem_FriendRequest>(MakeFriends.ListViewPrefab_Request, CRoot).Initialize( ff, false );
        }


        public void RefreshFindingFriends()
        { 
            var CRoot = MakeFriends.ListViewRoot_Finding;
            JUtil.DestroyAllChildren(CRoot, false);

            var friends = JNetDataCenter.ClientInstance.NetFriends;

            // The message follows the raw result count. If every result is skipped below, the
            // message stays hidden over an empty list.
            MakeFriends.NotFoundMessage.SetActive( _netFindingFriends.Count == 0 );
            foreach (var f in _netFindingFriends)
            {
                // A result is skipped when any cached NetFriends row, in any state, has the same
                // FriendID.
                if (friends.Any (m => m.FriendID == f.FriendID))
                    continue;

                AddListItem<McListItem_FriendRecommand>(MakeFriends.ListViewPrefab_Finding, CRoot).Initialize( f );
            }
        }

        public async void OnClick_FindFriends()
        {
            // The previous result list is replaced by the awaited search, and
            // RefreshFindingFriends then redraws from it.
            _netFindingFriends = await JGameNetClient.FindFriends( MakeFriends.InputField_Name.text );
            RefreshFindingFriends();
        }

        /// <summary>
        /// Input-field handler that runs the same search as the button.
        /// </summary>
        public void OnInputField_FindFriend()
        {
            OnClick_FindFriends();            
        }



        // --------------------------------------------------------------------

        //요청 승낙, 거절, 요청.
        public static void Send_friend_add_ok( long friend_guid, string friend_nickName )
        {
        }
        public static void Send_friend_add_req( long friend_guid, string friend_nickName, System.Action<string> fun_complete = null )
        {
        }
    }

}
