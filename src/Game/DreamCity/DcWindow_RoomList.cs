/*
 * Lobby window for browsing, creating, joining and removing game rooms. On enable it drops the
 * current room selection and shows the remove button only to admins. It then fetches the room
 * list, which Update fetches again about every five seconds. Each action awaits a DcNetClient
 * request and then refreshes or redraws the list built from DcClientInstance.NetRooms.
 */
using Zensator;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace Zensator.Game.DreamCity
{
    // Token: 0x0200009C RID: 156
    public class DcWindow_RoomList : JWindow_base
    {
        // Token: 0x040002FB RID: 763
        public GameObject ListItem_RoomPrefab;

        // Token: 0x040002FC RID: 764
        public Transform ListItem_RoomRoot;

        // Token: 0x040002FD RID: 765
        public GameObject Button_Remove;

        // Token: 0x040002FE RID: 766
        public InputField Input_RoomName;

        // Token: 0x040002FF RID: 767
        public Dropdown Dropdown_MapName;

        // Token: 0x04000300 RID: 768
        private float _updateTimer;

        // Token: 0x060005CC RID: 1484 RVA: 0x000029BB File Offset: 0x00000BBB
        public void OnEnable()
        {
            // Clearing the selection means join and remove do nothing until a room is chosen
            // again.
            DcClientInstance.NetMyGameRoom = null;
            this.Input_RoomName.text = "Room";
            // Only the Admin authority sees the remove button.
            bool active = DcClientInstance.UserAuthority == eNetClientAuthority.Admin;
            this.Button_Remove.SetActive(active);
            this.OnClick_RefreshRoomList();
        }

        // Token: 0x060005CD RID: 1485 RVA: 0x000029F0 File Offset: 0x00000BF0
        public void Update()
        {
            // _updateTimer starts at 0, so the first automatic refresh runs once Time.time passes
            // 5 s. After that, each refresh runs once more than 5 s have passed since the last
            // one.
            if (Time.time - this._updateTimer <= 5f)
            {
                return;
            }
            this._updateTimer = Time.time;
            this.OnClick_RefreshRoomList();
        }
        public async void OnClick_RefreshRoomList()
        {
            await DcNetClient.GetRoomListAsync();
            // The list is redrawn only after the request completes, from the client's stored room
            // list.
            this.UpdateRoomListUI();
        }
        public async void OnClick_MakeRoom()
        {
            string gameRoomName = this.Input_RoomName.text;
            // The map name is the text of the option currently selected in the dropdown.
            string fieldName = this.Dropdown_MapName.options[this.Dropdown_MapName.value].text;
            await DcNetClient.NewRoomAsync(gameRoomName, fieldName);
            this.OnClick_RefreshRoomList();
        }
        public async void OnClick_JoinRoom()
        {
            DcNetData_GameRoom joinGameRoom = DcClientInstance.NetMyGameRoom;
            if (joinGameRoom == null)
            {
                return;
            }
            // The server's reply string decides the result. "NoRoom" and "AlreadStarted" show a
            // message and keep this window. Any other reply opens the room window and closes this
            // one.
            string ret = await DcNetClient.EnterGameRoomAsync(joinGameRoom.GameRoomID);
            if (ret == "NoRoom")
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "There is not exist the room-", null);
                return;
            }
            if (ret == "AlreadStarted")
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "The room is already started.", null);
                return;
            }
            DcClientInstance.Scene_Lobby.Setting.Window_Room.SetActive(true);
            base.CloseWindow();
        }

        public async void OnClick_RemoveRoom()
        {
            DcNetData_GameRoom netMyGameRoom = DcClientInstance.NetMyGameRoom;
            if (netMyGameRoom == null)
            {
                return;
            }
            // The list is refreshed after removal so the deleted room disappears.
            await DcNetClient.RemoveRoomAsync(netMyGameRoom.GameRoomID);
            this.OnClick_RefreshRoomList();
        }
         
        public void UpdateRoomListUI()
        {
            // The old items are cleared first, so each redraw shows exactly one item per room,
            // with no duplicates.
            JWindow_base.ClearListItem(this.ListItem_RoomRoot);
            var gameRooms = DcClientInstance.NetRooms;

            foreach (DcNetData_GameRoom gameRoom in gameRooms)
            {
                JWindow_base.AddListItem<DcListItem_Room>(this.ListItem_RoomPrefab, this.ListItem_RoomRoot, true)
                    .SetData(gameRoom);
            }
        }
    }

}
