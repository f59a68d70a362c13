// The host's part for the lobby client (EngineLobby): the player at the screen. It logs in, opens the game-room list
// and presses the lobby windows' buttons in turn, as a player would, printing what the windows show after each press;
// then it quits. Input stands in for nothing here: the windows' OnClick handlers are what their buttons call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zensator;

namespace Start
{
    public class LobbyWalk : MonoBehaviour
    {
        public JClientRoot Root;
        public string LoginId = "player1";
        public float StepSeconds = 15f;

        /// <summary>
        /// What the windows showed after each press, in order.
        /// </summary>
        public readonly List<string> Screens = new List<string>();
        public bool Done;
        public bool GameStarted;

        IEnumerator Start()
        {
            JEventHandler.RegisterEvent("OnStartScene", (Action)(() => GameStarted = true));

            var login = Root.LoginAsync(LoginId, "secret");
            yield return Until("login", () => login.IsCompleted);
            if (login.Result != "")
            {
                yield return Stop("login failed: " + login.Result);
            }
            Show("logged in as " + Root.MyUser.NetData.LoginID);

            // The room list asks the server for its rooms when it opens.
            var rooms = JAppInstance.ClientInstance.NetRooms;
            JSingleton<JWindowManager>.Instance.OpenWindow<JWindow_GameRoomList>(true);
            yield return Until("the room list", () => Window<JWindow_GameRoomList>() != null && JAppInstance.ClientInstance.NetRooms != rooms);
            ShowRoomList();

            yield return MakeRoom("Room A", 0);
            yield return MakeRoom("Room B", 1);

            // Join the first room, then leave it.
            RoomItem("Room A").OnClick();
            Window<JWindow_GameRoomList>().OnClick_JoinRoom();
            yield return UntilInRoom("Room A");
            rooms = JAppInstance.ClientInstance.NetRooms;
            Window<JWindow_GameRoom>().OnClick_LeaveRoom();
            yield return Until("the room list after leaving", () => Window<JWindow_GameRoom>() == null && Window<JWindow_GameRoomList>() != null
                && JAppInstance.ClientInstance.NetRooms != rooms);
            ShowRoomList();

            // Remove the first room; joining it, still selected, is refused.
            RoomItem("Room A").OnClick();
            Window<JWindow_GameRoomList>().OnClick_RemoveRoom();
            yield return Until("Room A removed", () => RoomItem("Room A") == null && RoomItem("Room B") != null);
            ShowRoomList();
            Window<JWindow_GameRoomList>().OnClick_JoinRoom();
            yield return Until("an answer to joining the removed room", () => Window<JWindow_MessageBox>() != null);
            Show("refused: " + Window<JWindow_MessageBox>().MessageText.text);
            Window<JWindow_MessageBox>().OnClick_OK();

            // Join the other room and start the game.
            RoomItem("Room B").OnClick();
            Window<JWindow_GameRoomList>().OnClick_JoinRoom();
            yield return UntilInRoom("Room B");
            Window<JWindow_GameRoom>().OnClick_StartRoom();
            yield return Until("the game to start", () => GameStarted && Window<JWindow_GameRoom>() == null);
            Show("the game starts in " + JAppInstance.ClientInstance.MyGameRoom.NetRoom.RoomName);

            // Back in the lobby: the started room cannot be joined.
            rooms = JAppInstance.ClientInstance.NetRooms;
            JSingleton<JWindowManager>.Instance.OpenWindow<JWindow_GameRoomList>(true);
            yield return Until("the room list after the start", () => Window<JWindow_GameRoomList>() != null && JAppInstance.ClientInstance.NetRooms != rooms);
            ShowRoomList();
            RoomItem("Room B").OnClick();
            Window<JWindow_GameRoomList>().OnClick_JoinRoom();
            yield return Until("an answer to joining the started room", () => Window<JWindow_MessageBox>() != null);
            Show("refused: " + Window<JWindow_MessageBox>().MessageText.text);
            Window<JWindow_MessageBox>().OnClick_OK();

            yield return Stop(null);
        }

        IEnumerator MakeRoom(string name, int map)
        {
            var list = Window<JWindow_GameRoomList>();
            list._inputRoomName.text = name;
            list._dropdownMapName.value = map;
            list.OnClick_MakeRoom();
            yield return Until("room " + name, () => RoomItem(name) != null);
            ShowRoomList();
        }

        IEnumerator UntilInRoom(string name)
        {
            yield return Until("the room window of " + name, () =>
            {
                var room = Window<JWindow_GameRoom>();
                return room != null && room._textRoomName.text == name && UserItems(room).Any();
            });
            var window = Window<JWindow_GameRoom>();
            Show("room: " + window._textRoomName.text + " (" + window._textMapName.text + ") users: "
                + string.Join(", ", UserItems(window).Select(i => i._title.text)));
        }

        IEnumerator Until(string what, Func<bool> done)
        {
            float deadline = Time.time + StepSeconds;
            while (!done())
            {
                if (Time.time > deadline)
                {
                    yield return Stop("no " + what + " after " + StepSeconds + " s");
                }
                yield return null;
            }
            yield return null;
        }

        IEnumerator Stop(string error)
        {
            if (error != null) Show("ERROR " + error);
            Done = true;
            Application.Quit();
            // Nothing after a stop runs: the walk waits here until the loop ends.
            while (true) yield return null;
        }

        void ShowRoomList()
        {
            var list = Window<JWindow_GameRoomList>();
            Show("rooms: " + string.Join(", ", RoomItems(list).Select(i => i._title.text)));
        }

        void Show(string screen)
        {
            Screens.Add(screen);
            Console.WriteLine("[Lobby] " + screen);
        }

        static T Window<T>() where T : JWindow_base
        {
            return JObjectManager.ObjectList().OfType<T>().FirstOrDefault(w => w != null && w.IsActive);
        }

        static JListItem_GameRoom RoomItem(string name)
        {
            var list = Window<JWindow_GameRoomList>();
            return list == null ? null : RoomItems(list).FirstOrDefault(i => i.NetData.RoomName == name);
        }

        // The items on screen: those of the rooms the window holds now (items a refresh replaced go at the end of the frame).
        static IEnumerable<JListItem_GameRoom> RoomItems(JWindow_GameRoomList list)
        {
            return JWindow_base.GetListItems<JListItem_GameRoom>(list._listitem_RoomRoot)
                .Where(i => i != null && JAppInstance.ClientInstance.NetRooms.Contains(i.NetData));
        }

        static IEnumerable<JListItem_GameRoomUser> UserItems(JWindow_GameRoom room)
        {
            var users = JAppInstance.ClientInstance.MyGameRoom.NetRoom.Users;
            return JWindow_base.GetListItems<JListItem_GameRoomUser>(room._listItem_UserRoot).Where(i => i != null && users.Contains(i.NetData));
        }
    }
}
