/*
 * Lobby window that lists game rooms from the web server and lets the user create, remove and join
 * them. The list is fetched on enable and then every five seconds from Update. Each fetch is
 * stored in the client instance's NetRooms and rebuilt as list items. Create and join both pass
 * their server reply to OnJoinRoom, which turns error strings into message boxes and, on success,
 * opens the room window.
 */
namespace Zensator.Game.JOne
{
	using Zensator.Network;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class JWindow_LobbyRoomList : JWindow_base
	{
		//////////////////////////////////
		//SubClass Setting
		[Serializable]
		public class NRoomListSetting
		{
			public GameObject	RoomListItemPrefab;
			public Transform	RoomListItemRoot;
		}
		[Serializable]
		public class NNewRoomSetting
		{
			public InputField	Input_RoomName;
			public Dropdown		Dropdown_MapName;
		}
		//////////////////////////////////////////////////////
		//Variables
		public NRoomListSetting RoomListSetting = new NRoomListSetting();
		public NNewRoomSetting NewRoomSetting = new NNewRoomSetting();
		//
		float _updateRefreshTimer = 0.0f;

		//////////////////////////////////////////////////////
		//Unity Functions
		public void OnEnable()
		{
			// Clearing the selection here means the list built right after enabling restores no
			// earlier highlight.
			JAppInstance.ClientInstance.SelectedNetRoom = null;
			NewRoomSetting.Input_RoomName.text = "TestRoom";

			//
			OnClick_RefreshRoomList();
		}
		public void Update()
		{
			//갱신.
			float refreshTime = 5.0f;
			// The timer starts at 0 and is not reset in OnEnable, so once more than five seconds
			// of game time have passed, the first Update also refreshes.
			if( (Time.time - _updateRefreshTimer) > refreshTime)
			{
				_updateRefreshTimer = Time.time;

				OnClick_RefreshRoomList();
			}
		}

		//////////////////////////////////////////////////////
		//Custom Function
		public async void OnClick_RefreshRoomList()
		{
			// The offset is fixed at 0 and sent as the request parameter.
			int offset = 0;
			var result = await JBestWebRequest.SendWebMessage<List<JNetData_GameRoomBase>>(eWebRequestMethod.Get, "GameRoomList/List", offset.ToString());
			// A non-empty first tuple element is error text; on error the stored list and the UI
			// stay as they were.
			if(result.Item1 != "") //error
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, $"[ERROR] GameRoomList", null);
				return;
			}

			//
			JAppInstance.ClientInstance.NetRooms = result.Item2;
			
			//
			UpdateRoomListUI();
		}
		public async void OnClick_MakeRoom()
		{
			var netRoom = new JNetData_GameRoomBase();
			netRoom.RoomName = NewRoomSetting.Input_RoomName.text;
			netRoom.MapName = NewRoomSetting.Dropdown_MapName.GetTextValue();

			// The create reply goes through the same checks as a join, so on success the new
			// room's window opens at once.
			OnJoinRoom(await JBestWebRequest.PostWebMessage<JNetData_GameRoom>("GameRoomList/Make",netRoom));
		}
		public async void OnClick_RemoveRoom()
		{
			long guid = JAppInstance.ClientInstance.SelectedNetRoom.Guid;
			var result = await JBestWebRequest.SendWebMessage(eWebRequestMethod.Delete, "GameRoomList/Remove", guid.ToString());
			// An empty reply means success; the list is then rebuilt from the cached NetRooms
			// without fetching it again.
			if(result != "") //error
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, $"[ERROR][LobbyRoomList]RemoveRoom", null);
				return;
			}

			//
			UpdateRoomListUI();
		}
		public async void OnClick_JoinRoom()
		{
			if(JAppInstance.ClientInstance.SelectedNetRoom == null)
			{
				//Select Error;
				return;
			}

			////////////////////////
			var roomGuid = JAppInstance.ClientInstance.SelectedNetRoom.Guid;

			// The guid is wrapped in an anonymous object, so the posted body carries a field named
			// roomGuid.
			OnJoinRoom(await JBestWebRequest.PostWebMessage<JNetData_GameRoom>("GameRoomList/JoinRoom",new { roomGuid }));
		}
		public void OnJoinRoom(System.ValueTuple<string,JNetData_GameRoom> result)
		{
			var serverResult = result.Item1;
			// The replies "noroom" and "alread_start" get their own messages; any other non-empty
			// reply shows a generic join error.
			if(serverResult == "noroom") //failed
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, $"[Error] There is not exist the room-", null);
				return;
			}
			if(serverResult == "alread_start") //failed
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, $"[Error] The room is already started.", null);
				return;
			}
			if(serverResult != "") //error
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, $"[Error] JoinRoom:", null);
				return;
			}

			//
			if(JGameClientRoot.Instance.ContentServerSetting.UsingGameRoomList)
			{	
				// With the room list setting on, the client joins the hub group named by the
				// room's Guid before storing the room.
				JGameClientRoot.Instance.SignalRHubCenter.AddToGroup(result.Item2.Guid.ToString());
			}

			
			//
			JNetData_GameRoom netGameRoom = result.Item2;
			JAppInstance.ClientInstance.MyNetGameRoom = netGameRoom;

			//
			JSingleton<JWindowManager>.Instance.OpenWindow<JWindow_LobbyRoom>();
			CloseWindow();
		}

		//////////////////////////////////////////////////////
		//Inner Function
		public void UpdateRoomListUI()
		{
			JNetData_GameRoomBase selectedNetRoom = JAppInstance.ClientInstance.SelectedNetRoom;
			// A Guid of 0 stands for no selection when matching list items.
			long selectedRoomGuid = selectedNetRoom != null ? selectedNetRoom.Guid : 0;

			//
			JWindow_base.ClearListItem(RoomListSetting.RoomListItemRoot);

			//
			JAppInstance.ClientInstance.NetRooms.ForEach(netRoom=>
			{
				var itemScript = JWindow_base.AddListItem<JListItem_LobbyRoom>(RoomListSetting.RoomListItemPrefab, RoomListSetting.RoomListItemRoot);
				itemScript.SetData(netRoom);

				if(selectedRoomGuid == netRoom.Guid)
				{
					// Clicking the rebuilt item whose Guid matches the earlier selection selects
					// it again after the list was cleared.
					itemScript.OnClick_ListItem();
				}
			});
		}
	}
}
