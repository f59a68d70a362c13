/*
 * Shows one room as a "[name](map)-state" row. A static field tracks the single selected row. A
 * click hides the old row's mark, shows its own and stores the room as the app's SelectedNetRoom.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator
{
    public class JListItem_GameRoom : JListItem_base
    {
        public static JListItem_GameRoom Selected;

        public Text _title;
        public JNetData_GameRoomBase NetData { get; set; }

        public GameObject _selectedMark;

        internal void SetData(JNetData_GameRoomBase netdata)
        {
            NetData = netdata;
            _title.text = $"[{netdata.RoomName}]({netdata.MapName})-{netdata.RoomState}";
        }

        public void OnClick()
        {
            if (Selected != null) { Selected._selectedMark.SetActive(false); }
            _selectedMark.SetActive(true);

            Selected = this;
            JAppInstance.ClientInstance.SelectedNetRoom = NetData;
        }
    }
}
