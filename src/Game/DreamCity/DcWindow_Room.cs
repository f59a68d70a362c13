/*
 * Lobby window for DreamCity rooms: it lists the game rooms and the users of the current room, and
 * lets the player pick, create, join, leave and start a room. DcClientInstance.NetMyGameRoom is
 * the shared state. Clicking a room entry sets it, join and user refresh read its ID, and each
 * user refresh replaces it with a freshly fetched copy. The room list rebuilds every five seconds
 * from Update. The user list rebuilds on enable and whenever the server sends a room enter or
 * leave notice. A start click only starts the game after a successful join has set GameReady.
 */
using DG.Tweening;
using UnityEngine;
using System.IO;
using Zensator.Network;
using TMPro;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;

namespace Zensator.Game.DreamCity
{
    /// <summary>
    /// An entry of the room list; clicking it makes its room the one the window joins.
    /// </summary>
    public class DcListItem_Room : JListItem_base
    {
        /// <summary>
        /// Shared by all room entries, so that only one selection mark is shown at a time.
        /// </summary>
        public static DcListItem_Room Selected;
        public Text Title;
        public GameObject SelectedMark;
        public DcNetData_GameRoom NetData { get; set; }

        internal void SetData(DcNetData_GameRoom netdata)
        {
            NetData = netdata;
            // For example, room 7 on map "Desert" in state Waiting shows as "[7](Desert)-Waiting".
            Title.text = $"[{netdata.GameRoomID}]({netdata.MapName})-{netdata.RoomState}";
        }

        public void OnClick()
        {
            if (Selected != null)
            {
                Selected.SelectedMark.SetActive(false);
            }

            // The selection is stored globally, so OnClick_JoinRoom joins whichever room was
            // clicked last.
            DcClientInstance.NetMyGameRoom = NetData;
            SelectedMark.SetActive(true);
            Selected = this;
        }
    }
    /// <summary>
    /// An entry of the user list. Selecting it only moves the mark and changes no client state.
    /// </summary>
    public class DcListItem_RoomUser : JListItem_base
    {
        public static DcListItem_RoomUser Selected;
        public Text Title;
        public GameObject SelectedMark;
        public DcNetData_GameRoomUser NetData { get; set; }

        internal void SetData(DcNetData_GameRoomUser netdata)
        {
            NetData = netdata;
            Title.text = $"{netdata.UserName}";
        }

        public void OnClick()
        {
            if (Selected != null)
            {
                Selected.SelectedMark.SetActive(false);
            }

            SelectedMark.SetActive(true);
            Selected = this;
        }
    }

    public class DcWindow_Room : JWindow_base
    {
        public GameObject ListItem_UserPrefab;
        public Transform Listitem_UserRoot;
        public GameObject ButtonStart;

        public Text TextRoomName;
        public Text TextMapName;
        public GameObject SingleMode;
        public GameObject MultiMode;
        public GameObject UserImage_Single;
        public GameObject UserImage_Multi;
        public GameObject UI_Left;
        /// <summary>
        /// False is single mode and true is multi mode. OnEnable resets it and
        /// OnClick_GameModeChange flips it.
        /// </summary>
        bool ModeChange = false;
        /// <summary>
        /// Time.time of the last room-list refresh, which starts at 0.
        /// </summary>
        private float _updateTimer;

        public GameObject Popup_RoomGenerate;
        public GameObject ListItem_RoomPrefab;
        public GameObject Popup_Warning;
        public Transform ListItem_RoomRoot;
        public GameObject Join;
        public GameObject RoomGenerate;
        public GameObject GameStart;
        /// <summary>
        /// Set only by a successful OnClick_JoinRoom. It gates the actual start in
        /// OnClick_StartGame.
        /// </summary>
        public bool GameReady = false;
        public void OnEnable()
        {
            var netRoom = DcClientInstance.NetMyGameRoom;
            // With no current room the window keeps its previous panel state and registers no
            // handlers, though Update still refreshes the room list.
            if (netRoom == null)
            {
                return;
            }

            TextRoomName.text = netRoom.RoomName;
            TextMapName.text = netRoom.MapName;

            UI_Left.SetActive(true);
            SingleMode.SetActive(true);
            MultiMode.SetActive(false);
            UserImage_Single.SetActive(true);
            UserImage_Multi.SetActive(false);
            Popup_RoomGenerate.SetActive(false);
            Popup_Warning.SetActive(false);
            GameStart.SetActive(false);
            RoomGenerate.SetActive(true);
            ModeChange = false;
            GameReady = false;
            OnClick_RefreshUserList();
            // Handlers are registered on every enable and read DcClientInstance.NetMyGameRoom when
            // a notice arrives.
            registerMessageHandlers();
        }

        public void Update()
        {
            // With a 5-second gap, a refresh at Time.time 12.3 means the next one comes on the
            // first frame after 17.3.
            if (Time.time - _updateTimer > 5f)
            {
                _updateTimer = Time.time;
                OnClick_RefreshRoomList();
            }
        }
        
        /// <summary>
        /// Asks the server for the current room by its ID, stores the answer as the current room,
        /// then rebuilds the user list from it.
        /// </summary>
        public async void OnClick_RefreshUserList()
        {
            if (DcClientInstance.NetMyGameRoom == null)
            {
                return;
            }

            //같은 객체를 유지하며 정보가 바뀌므로 clone 객체를 다시 받아와야함.
            DcClientInstance.NetMyGameRoom = await DcNetClient.GetGameRoomDetailAsync(DcClientInstance.NetMyGameRoom.GameRoomID);
            UpdateRoomUserListUI();
        }

        public async void OnClick_StartGame()
        {
            // The window closes before the start request is awaited.
            if (GameReady == true)
            {
                CloseWindow();
                await DcNetClient.StartDreamCityAsync();
            }

            // This check runs after the start branch as well: multi mode opens the room-creation
            // popup and single mode opens the warning popup.
            if (ModeChange == true)
            {
                Popup_RoomGenerate.SetActive(true);
            }
            else
            {
                Popup_Warning.SetActive(true);
            }

        }


        public async void OnClick_LeaveRoom()
        {
            if (DcClientInstance.NetMyGameRoom == null)
            {
                return;
            }

            await DcNetClient.LeaveGameRoomAsync(DcClientInstance.NetMyGameRoom.GameRoomID);
            // The lobby's room list window opens again after the server has handled the leave.
            DcClientInstance.Scene_Lobby.Setting.Window_RoomList.SetActive(true);
            CloseWindow();


        }

        /// <summary>
        /// Clears the user rows, then adds one row per user of the current room, in list order.
        /// </summary>
        public void UpdateRoomUserListUI()
        {
            var showRoom = DcClientInstance.NetMyGameRoom;
            long showRoomId = showRoom != null ? showRoom.GameRoomID : 0;
            
            ClearListItem(Listitem_UserRoot);
            foreach (var u in showRoom.Users)
            {
                AddListItem<DcListItem_RoomUser>(ListItem_UserPrefab, Listitem_UserRoot).SetData(u);
            }

        }
        private void registerMessageHandlers()
        {
            //방에 입장 노티듣기(다른 유저가 방 입장 했을때 자신의 리스트에 출력되는 메세지)
            DcNetClient.RegisterSimpleMessageHandler("FS2Noti_RoomEnter", delegate (JNetPeer peer, BinaryReader reader)
            {
                var netUser = reader.Deserialize<DcNetData_GameRoomUser>();
                DcClientInstance.NetMyGameRoom.AddUser(netUser);
                // The local add is followed by a full refetch, so the list ends up showing the
                // server's copy.
                OnClick_RefreshUserList();
            });

            DcNetClient.RegisterSimpleMessageHandler("FS2Noti_RoomLeave", delegate (JNetPeer peer, BinaryReader reader)
            {
                // The leave notice carries only the leaving user's 64-bit ID.
                var userGuid = reader.ReadInt64();
                DcClientInstance.NetMyGameRoom.RemoveUser(userGuid);
                OnClick_RefreshUserList();
            });
        }
        /// <summary>
        /// Toggles the mode. Multi mode swaps in the multi panels and hides the left panel; single
        /// mode restores them.
        /// </summary>
        public void OnClick_GameModeChange()
        {
            //multi -> single
            if (ModeChange == true)
            {
                ModeChange = false;
            }
            //single -> multi
            else if (ModeChange == false)
            {
                ModeChange = true;
            }

            if (ModeChange == true)
            {
                SingleMode.SetActive(false);
                MultiMode.SetActive(true);
                UserImage_Single.SetActive(false);
                UserImage_Multi.SetActive(true);
                UI_Left.SetActive(false);
                return;
            }
            SingleMode.SetActive(true);
            MultiMode.SetActive(false);
            UserImage_Single.SetActive(true);
            UserImage_Multi.SetActive(false);
            UI_Left.SetActive(true);
        }
        public async void OnClick_RoomGenrate()
        {
            // The room is created with fixed name and map arguments, then the list is refreshed so
            // it appears.
            await DcNetClient.NewRoomAsync("Room1", "Default");
            OnClick_RefreshRoomList();
        }
        public async void OnClick_RefreshRoomList()
        {
            await DcNetClient.GetRoomListAsync();
            // Rebuilds the list from DcClientInstance.NetRooms once the request has finished.
            UpdateRoomListUI();
        }

        public void UpdateRoomListUI()
        {
            var showRoom = DcClientInstance.NetMyGameRoom;
            long showRoomId = showRoom != null ? showRoom.GameRoomID : 0;
            
            ClearListItem(ListItem_RoomRoot);
            foreach (var room in DcClientInstance.NetRooms)
            {
                AddListItem<DcListItem_Room>(ListItem_RoomPrefab, ListItem_RoomRoot).SetData(room);
            }

        }

        public void OnClick_RoomGenBack()
        {
            Popup_RoomGenerate.SetActive(false);//rename창 끄기
        }
        public async void OnClick_JoinRoom()
        {
            // This is the room last chosen in the room list, or the current room if none was
            // clicked.
            DcNetData_GameRoom selectRoom = DcClientInstance.NetMyGameRoom;
            if (selectRoom == null)
            {
                return;
            }

            string message = await DcNetClient.EnterGameRoomAsync(selectRoom.GameRoomID);
            // The server reply is a status text; any text other than these two counts as a
            // successful join.
            if (message == "NoRoom")
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "There is not exist the room-", null);
                return;
            }
            else if (message == "AlreadStarted")
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "The room is already started.", null);
                return;
            }

            Popup_RoomGenerate.SetActive(false);
            RoomGenerate.SetActive(false);
            GameStart.SetActive(true);
            // The join swaps the create button for the start button, and the next start click
            // actually starts the game.
            GameReady = true;
        }

        public void OnClick_Warning()
        {
            Popup_Warning.SetActive(false);
        }
    }

}
