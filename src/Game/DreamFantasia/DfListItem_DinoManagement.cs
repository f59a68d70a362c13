/*
 * Shows one creature in the management list with its name and icon. It shows a lock when the
 * player has no server data for the creature, and a marker when the creature is in the player's
 * guard formation. One static LastSelected reference is shared by all entries, so only one
 * selection box is visible at a time. The management window reads and rewrites LastSelected when
 * it steps between entries.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
	public class DfListItem_DinoManagement : JListItem_base
	{
		/// <summary>
		/// Shared across all entries and written by both the entry's click handlers and
		/// DfWindow_DinoManagement's next/previous navigation.
		/// </summary>
		public static DfListItem_DinoManagement LastSelected;

		public GameObject LockPicture;
		public Image Picture;
		public Text DinoName;
		public GameObject SelectionBox;
		public GameObject UserFormation;

		private int _listIndex;
		private JDataInfo_Avatar _dataInfo;
		private JNetData_AvatarDetail _netdata;

		public JNetData_AvatarDetail NetData { get { return _netdata; } }
		public int ListIndex { get { return _listIndex; } }

		public async void Initialize(int listIndex, JDataInfo_Avatar di_dinosaur, JNetData_AvatarDetail netdata)
		{
			_listIndex = listIndex;
			_dataInfo = di_dinosaur;
			_netdata = netdata;

			SelectionBox.SetActive(false);
			DinoName.text = _dataInfo.DisplayName;
			Picture.sprite = await JAssetManager.LoadAsync<Sprite>(_dataInfo.Icon);

			// A null netdata means the player does not own this creature, so the entry is locked
			// and OnClick_ShowInfo only shows a message box.
			if (netdata == null) {
				LockPicture.SetActive(true);
				UserFormation.SetActive(false);
			}
			else {
				LockPicture.SetActive(false);
				UserFormation.SetActive(JNetDataCenter.ClientInstance.IsSelectedMyGuardAvatar(netdata.AvatarID));
			}
		}

		public void OnClick_ListItem()
		{
			if (LastSelected != null) {
				LastSelected.SelectionBox.SetActive(false);
			}
			LastSelected = this;
			LastSelected.SelectionBox.SetActive(true);
		}

		public void OnClick_ShowInfo()
		{
			if (_netdata == null) {
				JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "공룡 조각이 부족합니다.");
				return;
			}

			OnClick_ListItem();
			DfWindow_DinoManagement.Instance.ShowDinoInfo(_netdata);
		}
	}
}
