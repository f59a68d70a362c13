/*
 * Shows one guild chat line with the sender name, receiver name and message text taken from the
 * talk record. The two pictures are not set here and keep whatever the prefab holds. The profile
 * click only logs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    /// 길드 대화 리스트
    public class DaListItem_GuildTalk : JListItem_base
    {
        public Image                SenderPicture;
        public Image                ReceiverPicture;
        public Text                 SenderName;
        public Text                 ReceiverName;
        public Text                 Message;

        private JNetData_Talk       _netdata;


        public void                     Initialize(JNetData_Talk netdata)
        {
            _netdata            = netdata;

            SenderName.text     = netdata.SenderName;
            ReceiverName.text   = netdata.ReceiverName;
            Message.text        = netdata.Message;
        }

        public void                     OnClick_Profile()
        {
            Debug.Log("OnClick_Profile");
        }
    }
}
