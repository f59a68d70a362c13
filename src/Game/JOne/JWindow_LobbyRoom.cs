/*
 * Room waiting window. On enable it shows the current room's name and map, reloads the user list
 * from the web API and announces the user over SignalR; on disable it drops its group-message
 * handler. Button handlers post leave and start requests and broadcast matching SignalR group
 * messages. OnSignalR_GroupMessage reacts to game start, users entering or leaving, and chat.
 * JAppInstance.ClientInstance.MyNetGameRoom is the shared state: refreshes replace its Users list,
 * enter and leave messages edit it, and the user list UI is rebuilt from it each time.
 */
using Zensator.Network;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JWindow_LobbyRoom : JWindow_base
    {
        [System.Serializable]
        public class NUserListSetting
        {
            public GameObject ListItemPrefab;
            public Transform ListItemRoot;
        }

        [System.Serializable]
        public class NRoomInfoSetting
        {
            public GameObject Button_Start;
            public Text Text_RoomName;
            public Text Text_MapName;
        }

        [System.Serializable]
        public class NRoomChatting
        {
            public InputField Input_Chat;
            public GameObject ChatListItemPrefab;
            public Transform ChatListItemRoot;
        }

        public NUserListSetting UserListSetting = new NUserListSetting();
        public NRoomInfoSetting RoomInfoSetting = new NRoomInfoSetting();
        public NRoomChatting RoomChatting = new NRoomChatting();

        public void OnEnable()
        {
            // Registered here and unregistered in OnDisable, so group messages reach this window
            // only while it is enabled.
            JEventHandler.RegisterEvent<string, string, string>(@"OnSignalR_GroupMessage", OnSignalR_GroupMessage);

            var myNetRoom = JAppInstance.ClientInstance.MyNetGameRoom;
            // A room must already be set when this window opens, because the lines after read it
            // directly.
            JDebug.Assert(myNetRoom != null, "");

            RoomInfoSetting.Text_RoomName.text = myNetRoom.RoomName;
            RoomInfoSetting.Text_MapName.text = myNetRoom.MapName;
            // Clears chat left from an earlier visit; the user list is refreshed from the server
            // instead.
            ClearListItem(RoomChatting.ChatListItemRoot);
            OnClick_RefreshUserList();

            //--------------------------
            if (JGameClientRoot.Instance.ContentServerSetting.UsingSignalR == true)
            {
                // Other room members add this user when they receive Room_UserEnter; the payload
                // is this client's room-user data as JSON.
                JGameClientRoot.Instance.SignalRHubCenter.RpcSend(@"CSGroupMessage",
                    @"Room_UserEnter",
                    JUtil.ToJson(JAppInstance.ClientInstance.MyNetGameRoomUser));
            }
        }
        public override void OnDisable()
        {
            base.OnDisable();
            JEventHandler.UnregisterEvent<string, string, string>(@"OnSignalR_GroupMessage", OnSignalR_GroupMessage);
        }

        /// <summary>
        /// 룸 유저정보
        /// </summary>
        public async void OnClick_RefreshUserList()
        {
            var myNetRoom = JAppInstance.ClientInstance.MyNetGameRoom;

            (var error, var users) = await JBestWebRequest.SendWebMessage<List<JNetData_GameRoomUser>>(eWebRequestMethod.Get,
                                                                          @"GameRoom/UserList", 
                                                                          myNetRoom.Guid.ToString());
            // Any non-empty error keeps the previous Users list and UI and shows a message.
            if (error != "")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "[ERROR] UserList");
                return;
            }

            // The server's list replaces Users completely, then the UI is rebuilt from it.
            JAppInstance.ClientInstance.MyNetGameRoom.Users = users;
            UpdateRoomUserListUI();
        }

        public async void OnClick_LeaveRoom()
        {
            var myNetRoom = JAppInstance.ClientInstance.MyNetGameRoom;
            var error = await JBestWebRequest.PostWebMessage(@"GameRoom/Leave",
                                                                    new { myNetRoom.Guid });
            // On an error nothing happens and the window stays open; only a successful leave
            // broadcasts and switches windows.
            if (error == "")
            {
                if (JGameClientRoot.Instance.ContentServerSetting.UsingSignalR == true)
                {
                    // The leave payload is the user ID as text, which receivers parse with
                    // long.TryParse in OnSignalR_GroupMessage.
                    var send_msg = JAppInstance.ClientInstance.NetUser.UserID.ToString();
                    JGameClientRoot.Instance.SignalRHubCenter.RpcSend(@"CSGroupMessage", @"Room_UserLeave", send_msg);
                }
                JSingleton<JWindowManager>.Instance.OpenWindow<JWindow_LobbyRoomList>();
                this.CloseWindow();
            }
        }
        public async void OnClick_StartRoom()
        {
            var myNetRoom = JAppInstance.ClientInstance.MyNetGameRoom;
            // The returned room data is discarded; only the error string decides whether GameStart
            // is broadcast.
            var (err, _) = await JBestWebRequest.PostWebMessage<JNetData_GameRoom>(@"GameRoom/StartRoom", new { myNetRoom.Guid });
            if (err != "")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "[ERROR] StartRoom");
                return;
            }

            if (JGameClientRoot.Instance.ContentServerSetting.UsingSignalR == true)
            {
                // Field entry happens where a GameStart group message is handled, in
                // OnSignalR_GroupMessage.
                JGameClientRoot.Instance
                    .SignalRHubCenter.RpcSend(@"CSGroupMessage", @"GameStart", "");
            }
        }

        public void UpdateRoomUserListUI()
        {
            var room = JAppInstance.ClientInstance.MyNetGameRoom;
            // Without a room, the list is left as it is rather than cleared.
            if (room == null) { return; };
            ClearListItem(UserListSetting.ListItemRoot);
            {
                foreach (var user in room.Users)
                {
                    var item = AddListItem<JListItem_LobbyRoomUser>(UserListSetting.ListItemPrefab,
                                                                    UserListSetting.ListItemRoot);
                    item.SetData(user);
                }
            }
        }

        /// <summary>
        /// Sends nothing when no SignalR hub is set. Otherwise it wraps the text as a normal chat
        /// under the user's nickname and sends it as JSON under msgType.
        /// </summary>
        public void SendChatMessage(string msgType, string message)
        {
            var signalR = JGameClientRoot.Instance.SignalRHubCenter;
            if (signalR != null)
            {
                var user = JAppInstance.ClientInstance.NetUser;
                var chat = new JNetData_Chat()
                {
                    ChatType = eChatType.Normal,
                    ChatMessage = message,
                    ChatUserType = eChatUserType.Normal,
                    Name = user.Nickname
                };
                signalR.RpcSend(@"CSGroupMessage", msgType, JUtil.ToJson(chat));
            }
        }

        public void OnInput_ChatMessage()
        {
            // The text is sent as it is, even when empty; the field is then cleared and refocused
            // for the next line.
            SendChatMessage(@"ChatNormal", RoomChatting.Input_Chat.text);
            RoomChatting.Input_Chat.text = "";
            RoomChatting.Input_Chat.ActivateInputField();
        }
        public void OnSignalR_GroupMessage(string sender, string msgType, string message)
        {
            // Message types other than the four handled below are only logged.
            Debug.Log($"[OnSignalR_RecvMessage]{sender}-{msgType}-{message}");
            // Copies the room's server IP and port into NetSetting before both windows close and
            // field entry starts with the room's map name.
            if (msgType == @"GameStart")
            {
                var myNetRoom = JAppInstance.ClientInstance.MyNetGameRoom;
                JGameClientRoot.Instance.NetSetting.FieldServerIP = myNetRoom.ServerInfo.ServerIp;
                JGameClientRoot.Instance.NetSetting.FieldServerPort = myNetRoom.ServerInfo.ServerPort;
                JLogger.WriteFormat("[StartRoom]IP:{0}:{1}", myNetRoom.ServerInfo.ServerIp, myNetRoom.ServerInfo.ServerPort);
                JWindow_LobbyMain.Instance.CloseWindow();
                this.CloseWindow();
                JGameNetClient.EnterFieldAsync(myNetRoom.MapName).WrapErrors();
            }
            else if (msgType == @"Room_UserEnter")
            {
                var user = JUtil.FromJson<JNetData_GameRoomUser>(message);
                // Skips this client's own announcement so it isn't listed twice.
                if (user.UserGuid == JAppInstance.ClientInstance.MyUserGuid) { return; };
                JAppInstance.ClientInstance.MyNetGameRoom.Users.Add(user);
                UpdateRoomUserListUI();
            }
            else if (msgType == @"Room_UserLeave")
            {
                // If parsing fails, leaveUserGuid is 0, so only users whose UserGuid is 0 are
                // removed.
                long.TryParse(message, out long leaveUserGuid);
                JAppInstance.ClientInstance.MyNetGameRoom.Users.RemoveAll(u => u.UserGuid == leaveUserGuid);
                UpdateRoomUserListUI();
            }
            else if (msgType == @"ChatNormal")
            {
                var net_chat = JUtil.FromJson<JNetData_Chat>(message);
                AddChat(net_chat);
            }
        }

        public void AddChat(JNetData_Chat net_talk)
        {
            // Every message is added once; Group and Whisper messages are added a second time with
            // their own type.
            addChat_impl(net_talk, (int)eChatType.All);

            if ((net_talk.ChatType == eChatType.Group)
                ||
                (net_talk.ChatType == eChatType.Whisper))
            {
                addChat_impl(net_talk, (int)net_talk.ChatType);
            }
        }
        /// <summary>
        /// talk_type is not read here, so every call adds to the same ChatListItemRoot.
        /// </summary>
        private void addChat_impl(JNetData_Chat netChat, int talk_type)
        {
            var itemRoot = RoomChatting.ChatListItemRoot;
            // With 30 or more children, the oldest (index 0) is destroyed before one is added.
            // Unity's Destroy takes effect at the end of the frame, so childCount still counts the
            // destroyed child until then.
            if (itemRoot.childCount >= 30)
            {
                Destroy(itemRoot.GetChild(0).gameObject);
            }
            var item = AddListItem<JListItem_LobbyChat>(RoomChatting.ChatListItemPrefab,
                                                            RoomChatting.ChatListItemRoot);
            item.SetData(netChat);
        }
    }
}
