/*
 * A selectable entry showing a room user's name. The static Selected is shared by all entries, so
 * only one of them shows its mark at a time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JListItem_LobbyRoomUser : JListItem_base
    {
        public static JListItem_LobbyRoomUser Selected;

        public Text Text_Title;
        public GameObject SelectedMark;

        public JNetData_GameRoomUser NetData { get; set; }

        internal void SetData(JNetData_GameRoomUser netdata)
        {
            NetData = netdata;
            Text_Title.text = $"{netdata.UserName}";

        }

        /// <summary>
        /// Unmarks the previously selected entry first; unlike the room list, it writes nothing
        /// outside the list.
        /// </summary>
        public void OnClick_ListItem()
        {
            if (Selected != null)
            {
                Selected.SelectedMark.SetActive(false);
            }
            SelectedMark.SetActive(true);
            Selected = this;
        }
    }
}
