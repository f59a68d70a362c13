/*
 * A selectable room entry whose title reads "[RoomName](MapName)-RoomState". The static Selected
 * keeps a single marked item across all instances.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JListItem_LobbyRoom : JListItem_base
    {
        public static JListItem_LobbyRoom Selected;

        public Text Text_Title;
        public GameObject SelectedMark;

        public JNetData_GameRoomBase NetData { get; set; }

        internal void SetData(JNetData_GameRoomBase netdata)
        {
            NetData = netdata;
            Text_Title.text = $"[{netdata.RoomName}]({netdata.MapName})-{netdata.RoomState}";

        }

        /// <summary>
        /// Unmarks the previous item, records this room in SelectedNetRoom for other lobby code to
        /// read, then becomes the new Selected.
        /// </summary>
        public void OnClick_ListItem()
        {
            if (Selected != null)
            {
                Selected.SelectedMark.SetActive(false);
            }
            JAppInstance.ClientInstance.SelectedNetRoom = NetData;
            SelectedMark.SetActive(true);
            Selected = this;
        }
    }
}
