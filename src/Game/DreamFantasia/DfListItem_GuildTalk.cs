/*
 * A list row for one guild chat entry. Initialize keeps the talk data and copies its sender name,
 * receiver name and message into the text fields. The profile click only writes a log line.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfListItem_GuildTalk : JListItem_base
    {
        public Image SenderPicture;
        public Image ReceiverPicture;
        public Text SenderName;
        public Text ReceiverName;
        public Text Message;

        private JNetData_Talk _netdata;

        public void Initialize(JNetData_Talk netdata)
        {
            _netdata = netdata;

            SenderName.text = netdata.SenderName;
            ReceiverName.text = netdata.ReceiverName;
            Message.text = netdata.Message;
        }

        public void OnClick_Profile()
        {
            Debug.Log("OnClick_Profile");
        }
    }
}
