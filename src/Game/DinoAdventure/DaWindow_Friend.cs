/*
 * Friend menu window with three tabs: the friend list, friend chat, and a page for pending
 * requests and name search. OnTab shows the one tab root whose index matches the enum. It then
 * rebuilds that tab's lists from JNetDataCenter.ClientInstance, mainly its NetFriends and NetTalks
 * collections. List items call back through the static Instance, set in Awake, to redraw lists
 * after friend actions, so they reach whichever window ran Awake last.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    //친구메뉴
    public class DaWindow_Friend : JWindow_base
    {
        /// <summary>
        /// Values double as indexes into TabRoots, so their order must match the tab roots assigned
        /// in the inspector; Max sizes that array.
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



        [System.Serializable]
        public class NMyFriend
        {
            public Transform        ListViewRoot;
            public GameObject       ListViewPrefab;
        }

        [System.Serializable]
        public class NFriendTalk
        {
            public Transform        ListViewRoot;
            public GameObject       ListViewPrefab;
            public InputField       InputField_Talk;
        }

        [System.Serializable]
        public class NMakeFriends
        {
            public Transform        ListViewRoot_Request;
            public Transform        ListViewRoot_Finding;
            public GameObject       ListViewPrefab_Request;
            public GameObject       ListViewPrefab_Finding;
            public InputField       InputField_Name;
        }




        public static               DaWindow_Friend Instance;

        public GameObject[]         TabRoots = new GameObject[(int)eTab.Max];
        public NMyFriend            MyFriend = new NMyFriend();
        public NFriendTalk          FriendTalk = new NFriendTalk();
        public NMakeFriends         MakeFriends = new NMakeFriends();

        private eTab                _currentTab;
        public eTab                 CurrentTab => _currentTab;








        //-----------------------
        //---- 메서드 
        //-----------------------

        #region Method

        public override void        Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void                 OnEnable()
        {
            OnTab((int)eTab.MyFriends);
            OnTab((int)eTab.MyFriends);
        }



        /// <summary>
        /// The int overload lets UI events pass the tab index; the int is cast straight to eTab.
        /// </summary>
        public void                 OnTab(int tab)
        {
            OnTab((eTab)tab);
        }



        public void                 OnTab(eTab tab)
        {
            _currentTab = tab;
            // Afterwards only the root at the tab's index is active. A value at or beyond
            // TabRoots.Length leaves every root hidden.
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
                
                case eTab.MakeFriends:
                    // Builds the request list from local data and starts a search with whatever
                    // name is currently in the input field.
                    RefreshRequestFriends();
                    OnClick_FindFriends();
                break;
            }
        }





        /// 내 친구 새로 고침
        public async void               RefreshMyFriends()
        {
            var userID = JNetDataCenter.ClientInstance.UserID;
            // 데이터를 갱신합니다.
            await JGameNetClient.GetFriends();

            // Only records whose UserID is the current user and whose State is Friend become rows.
            var netFriends = JNetDataCenter.ClientInstance.NetFriends.Where(nf => nf.UserID == userID && nf.State == eUserFriendState.Friend);
            Transform parent = MyFriend.ListViewRoot;
            // Old rows are destroyed only after the await, so the previous list stays visible
            // while the server call is pending.
            JUtil.DestroyAllChildren(parent);
            foreach (var netf in netFriends)
            {
                var item = AddListItem<DaListItem_Friend>(MyFriend.ListViewPrefab, parent);
                item.Initialize(netf);
            }
        }



        public void                     ClearFriendTalks()
        {
            Transform parent = FriendTalk.ListViewRoot;
            JUtil.DestroyAllChildren(parent);
        }



        // 대화를 리프레쉬 합니다.
        public void                     RefreshFriendTalks()
        {
            ClearFriendTalks();
            // 내폰의 대화목록을 출력해야 합니다.
            var netTalks = JNetDataCenter.ClientInstance.NetTalks.Where(m => m.TalkType == eTalkType.Friend);
            // Shows at most the first 30 friend-type talks in NetTalks order; for example, 45
            // stored talks give 30 rows.
            foreach (var netTalk in netTalks.Take(30))
            {
                AddFriendTalk(netTalk);
            }
        }



        // 리스트에 표시하기 
        public void                     AddFriendTalk(JNetData_Talk netdata)        
        {
            Transform parent = FriendTalk.ListViewRoot;
            var item = AddListItem<DaListItem_FriendTalk>(FriendTalk.ListViewPrefab, parent);
            item.Initialize(netdata);
        }



        // 대화
        public void                     OnInputField_FriendTalk() 
        {   
            // 로컬 대화 목록에 댓글을 추가합니다.
            var netTalks = JNetDataCenter.ClientInstance.NetTalks;
            // The talk is built from the logged-in user's ID, name and avatar, appended to the
            // shared NetTalks list and shown at once. The input is then cleared so the next
            // message starts empty.
            var n = new JNetData_Talk();
            n.SenderID      = JNetDataCenter.ClientInstance.UserID;
            n.SenderName    = JNetDataCenter.ClientInstance.NetUser.Name;
            n.SenderAvatarKey = JNetDataCenter.ClientInstance.MyAvatarKey;
            n.Message       = FriendTalk.InputField_Talk.text;
            n.TalkType      = eTalkType.Friend;
            n.MessageType   = eTalkMessageType.Text;

            netTalks.Add(n);

            AddFriendTalk(n);

            FriendTalk.InputField_Talk.text = "";
        }



        // 신청한 친구가 아닌 신청 받은 친구 요청을 확인합니다.
        public void                     RefreshRequestFriends()
        {
            var userID = JNetDataCenter.ClientInstance.UserID;
            // Received requests are records whose FriendID is the current user; sent ones are
            // those whose UserID is. Both go into one list, received first. The bool passed to
            // Initialize shows the answer buttons only on received rows.
            var netRecvRequest = JNetDataCenter.ClientInstance.NetFriends.Where(nf => nf.FriendID == userID && nf.State ==  eUserFriendState.Request);
            var netSendRequest = JNetDataCenter.ClientInstance.NetFriends.Where(nf => nf.UserID == userID && nf.State == eUserFriendState.Request);

            Transform parent = MakeFriends.ListViewRoot_Request;
            JUtil.DestroyAllChildren(parent);

            foreach (var netf in netRecvRequest)
            {
                var item = AddListItem<DaListItem_FriendRequest>(MakeFriends.ListViewPrefab_Request, parent);
                item.Initialize(netf, true);
            }

            foreach (var netf in netSendRequest)
            {
                var item = AddListItem<DaListItem_FriendRequest>(MakeFriends.ListViewPrefab_Request, parent);
                item.Initialize(netf, false);
            }
        }




        /// <summary>
        /// Result of the latest search, replaced by each OnClick_FindFriends call; it is empty
        /// until the first search completes.
        /// </summary>
        List<JNetData_Friend>   _netFindingFriends = new List<JNetData_Friend>();

        /// 친구 찾은것을 새로고침
        public void                     RefreshFindingFriends()
        {
            Transform parent = MakeFriends.ListViewRoot_Finding;
            JUtil.DestroyAllChildren(parent);

            var netFriends = JNetDataCenter.ClientInstance.NetFriends;
            foreach (var netAdd in _netFindingFriends)
            {
                // A result is skipped when any NetFriends record, whatever its State, has the same
                // FriendID.
                if (netFriends.Any(m => m.FriendID == netAdd.FriendID) == true)
                    continue;

                var item = AddListItem<DaListItem_FriendRecommand>(MakeFriends.ListViewPrefab_Finding, parent);
                item.Initialize(netAdd);
            }
        }



        /// 친구 찾기 버튼
        public async void               OnClick_FindFriends()
        {
            // The whole result list is replaced by the server reply for the current name text,
            // then redrawn.
            _netFindingFriends = await JGameNetClient.FindFriends(MakeFriends.InputField_Name.text);
            RefreshFindingFriends();
        }

        public void                     OnInputField_FindFriend()
        {
            // Submitting the name field runs the same search as the button.
            OnClick_FindFriends();
        }





        public static void              Send_friend_add_ok(long friend_guid, string friend_nickName)
        {
        }




        public static void              Send_friend_add_req(long friend_guid, string friend_nickName, 
                                                 System.Action<string> fun_complete = null)
        {
        }

        #endregion
    }
}
