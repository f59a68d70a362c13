/*
 * Lobby window that lists the server's rooms and lets the player create, join or remove one. It
 * asks for the first page of rooms when enabled and again every five seconds, stores the answer on
 * the client app instance, and selects the first room when none is selected. When joining, it
 * shows the server's "noroom" and "alread_start" answers in a message box and otherwise opens the
 * room window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator
{
	public class JWindow_GameRoomList : JWindow_base
	{
		public GameObject _listitem_RoomPrefab;
		public Transform  _listitem_RoomRoot;
		public InputField _inputRoomName;
		public Dropdown   _dropdownMapName;
		private float _updateTimer = 0f;

		public void OnEnable()
		{
			// Clearing the selection here lets the next refresh pick the first listed room.
			JAppInstance.ClientInstance.SelectedNetRoom = null;

			_inputRoomName.text = "Room";

			OnClick_RefreshRoomList();
		}

		public void Update()
		{
			// _updateTimer starts at zero, so the first refresh from Update comes once five
			// seconds of game time have passed. Each refresh then resets the timer to the current
			// time.
			if (Time.time - _updateTimer > 5f)
			{
				_updateTimer = Time.time;
				OnClick_RefreshRoomList();
			}
		}

		public async void OnClick_RefreshRoomList()
		{
			// The page is always 0, so only the first ten rooms appear.
			var room_page = 0;

			var instance = JAppInstance.ClientInstance;
			var rooms = await JGameRoomManager.Instance.RpcRequest("RpcCS_RoomList", room_page).WaitReturn<List<JNetData_GameRoomBase>>();
			instance.NetRooms = rooms;

			if (null == JAppInstance.ClientInstance.SelectedNetRoom && JAppInstance.ClientInstance.NetRooms.Count > 0)
			{
				JAppInstance.ClientInstance.SelectedNetRoom = JAppInstance.ClientInstance.NetRooms[0];
			}

			UpdateRoomListUI();
		}

		public async void OnClick_MakeRoom()
		{
			var room_name = _inputRoomName.text;
			var map_name = _dropdownMapName.options[_dropdownMapName.value].text;

			var instance = JAppInstance.ClientInstance;
			var result_room = await JGameRoomManager.Instance.RpcRequest("RpcCS_AddRoom", room_name, map_name).WaitReturn<JNetData_GameRoomBase>();
			// The new room becomes the selection, and a non-null answer triggers a refresh so that
			// the room appears in the list.
			instance.SelectedNetRoom = result_room;

			if (JAppInstance.ClientInstance.SelectedNetRoom != null)
			{
				OnClick_RefreshRoomList();
			}
		}

		public async void OnClick_JoinRoom()
		{
			var selcted_room = JAppInstance.ClientInstance.SelectedNetRoom;
			if (null == selcted_room)
			{
				return;
			}

			var room_guid = JAppInstance.ClientInstance.SelectedNetRoom.Guid;

			var result = await JGameRoomManager.Instance.RpcRequest("RpcCS_JoinRoom", room_guid).WaitReturn<string>();
			if (result == "noroom")
			{
				JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "There is not exist the room-" + room_guid, null);
				return;
			}
			else if (result == "alread_start")
			{
				JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "The room is already started." + room_guid, null);
				return;
			}

			// Any answer other than those two is taken as success.
			JSingleton<JWindowManager>.Instance.OpenWindow<JWindow_GameRoom>(true);
			CloseWindow();
		}

		public async void OnClick_RemoveRoom()
		{
			var selcted_room = JAppInstance.ClientInstance.SelectedNetRoom;
			if (null == selcted_room)
			{
				return;
			}

			bool result = await JGameRoomManager.Instance.RpcRequest("RpcCS_RemoveRoom", JAppInstance.ClientInstance.SelectedNetRoom.Guid).WaitReturn<bool>();
			if (result)
			{
				OnClick_RefreshRoomList();
			}
		}

		public void UpdateRoomListUI()
		{
			ClearListItem(_listitem_RoomRoot);
			foreach (var room in JAppInstance.ClientInstance.NetRooms)
			{
				var item = AddListItem<JListItem_GameRoom>(_listitem_RoomPrefab, _listitem_RoomRoot, true);

				// 목록 셋팅
				item.SetData(room);
			}
		}
	}
}
