/*
 * Shows one room user's name as a row. A static field tracks the single selected row, and a click
 * moves the selection mark to this row; nothing else is published.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator
{
    public class JListItem_GameRoomUser : JListItem_base
    {
        public static JListItem_GameRoomUser Selected;

        public Text _title;
        public JNetData_GameRoomUser NetData { get; set; }

        public GameObject _selectedMark;

        internal void SetData(JNetData_GameRoomUser netdata)
        {
            NetData = netdata;
            _title.text = $"{netdata.UserName}";
        }

        public void OnClick()
        {
            if (Selected != null) { Selected._selectedMark.SetActive(false); }
            _selectedMark.SetActive(true);

            Selected = this;
        }
    }
}
