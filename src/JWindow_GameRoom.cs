/*
 * Shows the room the client has joined. On enable it fills in the room and map names, asks the
 * server for the room info and rebuilds the user list from the client's current room. Its buttons
 * ask the server to start or leave the room, and a successful leave returns to the room list
 * window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator
{
	public class JWindow_GameRoom : JWindow_base
	{
		public static JWindow_GameRoom     Instance;
		public GameObject _listItem_UserPrefab;
		public Transform  _listItem_UserRoot;
		public GameObject _buttonStart;
		public UnityEngine.UI.Text _textRoomName;
		public UnityEngine.UI.Text _textMapName;

		public void OnEnable()
		{
			Instance = this;

			var gameroom = JAppInstance.ClientInstance.MyGameRoom;
			JDebug.Assert(null != gameroom, "");

			_textRoomName.text = gameroom.NetRoom.RoomName;
			_textMapName.text = gameroom.NetRoom.MapName;

			OnClick_RefreshUserList();
		}

		public async void OnClick_RefreshUserList()
		{
			var instance = JAppInstance.ClientInstance;
			// The answer is stored as the selected room, but the list below is built from
			// MyGameRoom's NetRoom, which the RpcMultiSC_ handlers keep updated.
			var rpc_result = await JAppInstance.ClientInstance.MyGameRoom.RpcRequest("RpcCS_RoomInfo").WaitReturn<JNetData_GameRoomBase>();
			instance.SelectedNetRoom = rpc_result;

			UpdateRoomUserListUI();
		}

		public void OnClick_StartRoom()
		{
			JAppInstance.ClientInstance.MyGameRoom.RpcRequest("RpcCS_RoomStart");
		}

		public async void OnClick_LeaveRoom()
		{
			bool result = await JAppInstance.ClientInstance.MyGameRoom.RpcRequest("RpcCS_RoomLeave").WaitReturn<bool>();
			if (result == true)
			{
				JSingleton<JWindowManager>.Instance.OpenWindow<JWindow_GameRoomList>(true);
				CloseWindow();
			}
		}

		public void UpdateRoomUserListUI()
		{
			var gameroom = JAppInstance.ClientInstance.MyGameRoom;
			if (null == gameroom)
			{
				return;
			}

			ClearListItem(_listItem_UserRoot);
			foreach (var user in gameroom.NetRoom.Users)
			{
				var item = AddListItem<JListItem_GameRoomUser>(_listItem_UserPrefab, _listItem_UserRoot, true);

				// 목록 셋팅
				item.SetData(user);
			}
		}
	}
}
