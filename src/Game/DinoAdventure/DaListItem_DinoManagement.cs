/*
 * A row in the dinosaur management list, showing one dinosaur as either locked or owned.
 * DaWindow_DinoManagement.AddDinoList creates each row and passes its list position, its data
 * entry and the player's owned record, which is null when the dinosaur is not owned. A static
 * LastSelected reference is shared by all rows, so only one selection box is lit at a time. The
 * window's next and previous buttons also read that reference and the row's ListIndex to step
 * through the list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaListItem_DinoManagement : JListItem_base
    {
        public GameObject LockPicture;
        public Image Picture;
        public Text DinoName;
        public GameObject SelectionBox;
        public GameObject UserFormation;

        /// <summary>
        /// The position given by RefreshDinoList. The window's next and previous buttons use it as
        /// the child index to start their search from.
        /// </summary>
        private int _listIndex;
        private JDataInfo_Avatar _dataInfo;
        private JNetData_AvatarDetail _netdata;
        
        public JNetData_AvatarDetail NetData { get { return _netdata; } }
        public int ListIndex { get { return _listIndex; } }

        /// <summary>
        /// Shared by every row. It is null until the first click, and the window's next and
        /// previous buttons move it to the row they find.
        /// </summary>
        public static DaListItem_DinoManagement LastSelected;

        public async void Initialize(int listIndex, JDataInfo_Avatar di_dinosaur, JNetData_AvatarDetail netdata)
        {
            _listIndex = listIndex;
            _dataInfo = di_dinosaur;
            _netdata = netdata;
            SelectionBox.SetActive(false);

            DinoName.text = _dataInfo.DisplayName;

            Picture.sprite = await JAssetManager.LoadAsync<Sprite>(_dataInfo.Icon);

            // A null owned record means the player does not have this dinosaur yet. The row then
            // shows the lock and never shows the formation marker.
            if (netdata == null)
            {
                LockPicture.SetActive(true);
                UserFormation.SetActive(false);
            }
            else
            {
                LockPicture.SetActive(false);

                // The formation marker shows only while this avatar's ID is one of the player's
                // guard slots.
                UserFormation.SetActive(JNetDataCenter.ClientInstance.IsSelectedMyGuardAvatar(netdata.AvatarID));
            }
        }

        public void OnClick_ListItem()
        {
            // The previous row's box is turned off first, so only the row just clicked stays
            // highlighted.
            if (DaListItem_DinoManagement.LastSelected != null)
                DaListItem_DinoManagement.LastSelected.SelectionBox.SetActive(false);

            DaListItem_DinoManagement.LastSelected = this;
            DaListItem_DinoManagement.LastSelected.SelectionBox.SetActive(true);
        }
        public void OnClick_ShowInfo()
        {
            // Locked rows open no info view. They show a message box and stop before any selection
            // changes.
            if (_netdata == null)
            {
                JWindowManager.Instance.ShowMessageBox(eMessageBoxType.OK, "공룡 조각이 부족합니다.");
                return;
            }

            // The row is selected before the tab switch, so LastSelected points at this row when
            // next or previous is pressed on the info tab.
            OnClick_ListItem();
            DaWindow_DinoManagement.Instance.ShowDinoInfo(_netdata);
        }
    }
}
