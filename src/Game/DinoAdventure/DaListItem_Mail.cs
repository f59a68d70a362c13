/*
 * Shows one mail row in either the received or the sent mailbox, depending on the flag given to
 * Initialize. Clicking the row hands this item to the mailbox window's matching detail view. The
 * remove button asks for yes/no confirmation, deletes the mail on the server, then drops it from
 * the local NetMails list and destroys the row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    /// 메일 리스트
    public class DaListItem_Mail : JListItem_base
    {
        public Image                SenderImage;
        public Text                 SenderNamer;
        public Text                 Message;
        public GameObject           ReadIcon;

        private JNetData_Mail       _netdata;
        private bool                _receiveMail;

        public JNetData_Mail        NetData => _netdata;





        public void                 Initialize(bool receiveMail, JNetData_Mail netdata)
        {
            _receiveMail        = receiveMail;
            _netdata            = netdata;
            var diAvatar        = JGameDataInfoManager.FindAvatar(receiveMail ? netdata.SenderAvatarKey : netdata.SenderAvatarKey);
            // The icon is set only when the avatar key resolves to avatar data; otherwise the
            // prefab sprite stays.
            if (diAvatar != null)
            {
                SenderImage.sprite = DaAssetManager.GetPreloadIcon(diAvatar.Icon);
            }

            // A colon and a space are appended so the message reads after the name; for example,
            // sender Rex gives "Rex: ".
            SenderNamer.text    = $"{netdata.SenderName}: ";
            Message.text        = netdata.Message;
            // The read marker reflects the mail state at build time. A later OpenReceiveMail
            // changes the state but not this icon until the list is rebuilt.
            ReadIcon.SetActive(netdata.State == eMailState.Read);
        }



        /// 클릭
        public void                 OnClick_ListItem()
        {
            if (_receiveMail == true)
            {
                DaWindow_MailBox.Instance.OpenReceiveMail(this);
            }
            else
            {
                DaWindow_MailBox.Instance.OpenSendMail(this);
            }
        }

        /// 삭제
        public void                 OnClick_Remove()
        {
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, "선택한 메일을 삭제 하시겠습니까?", async r =>
            {
                if (r == eMessageBoxButton.NO)
                    return;

                await JGameNetClient.RemoveMail(_netdata.MailID);
                JNetDataCenter.ClientInstance.NetMails.Remove(_netdata);
                Destroy();
            });
        }
    }
}
