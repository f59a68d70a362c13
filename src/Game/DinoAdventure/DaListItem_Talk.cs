/*
 * Shows one chat line. Initialize keeps the talk data, which NetData exposes, and writes the
 * sender name and message into the two labels. A click on the row is only logged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaListItem_Talk : JListItem_base
    {
        public Text Speaker;
        public Text Message;

        private JNetData_Talk _netdata;
        public JNetData_Talk NetData
        {
            get { return _netdata; }
        }

        public void Initialize(JNetData_Talk netdata)
        {
            _netdata = netdata;
            Speaker.text = netdata.SenderName;
            Message.text = netdata.Message;
        }

        #region UnityEvent

        public void OnClick_ListItem()
        {
            Debug.Log("OnClick_ListItem");
        }

        #endregion
    }
}
