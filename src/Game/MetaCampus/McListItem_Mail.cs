/*
 * One row in a mailbox list. Initialize stores the mail data and a received/sent flag, then fills
 * the sender icon, name and message, and shows the read icon only for mails in Read state.
 * Clicking the row passes it to McWindow_MailBox.Instance, which must already exist, and the flag
 * picks the received or sent detail view. The remove button asks for YES/NO confirmation first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{

    public class McListItem_Mail : JListItem_base
    {
        public Image        SenderImage;
        public Text         SenderNamer;
        public Text         Message;
        public GameObject   ReadIcon;

        private JNetData_Mail _netdata;
        private bool _receiveMail;
        public JNetData_Mail    NetData          { get { return _netdata;                   } }

        public void Initialize( bool receiveMail, JNetData_Mail netdata )
        {
            _receiveMail = receiveMail;
            _netdata = netdata;

            var avatarInfo = JGameDataInfoManager.FindAvatar(receiveMail ? netdata.SenderAvatarKey : netdata.SenderAvatarKey );
            // When no avatar info is found, the sprite is left untouched and keeps whatever the
            // prefab already had.
            if (avatarInfo != null)
            {
                SenderImage.sprite  = McAssetManager.GetPreloadIcon(avatarInfo.Icon);
            }
            SenderNamer.text    = string.Format("{0}: ", netdata.SenderName);
            Message.text        = netdata.Message;
            ReadIcon.SetActive( netdata.State == eMailState.Read );
        }

        public void OnClick_ListItem()
        {
            if (_receiveMail)
                McWindow_MailBox.Instance.OpenReceiveMail(this);
            else
                McWindow_MailBox.Instance.OpenSendMail(this);
        }

        public void OnClick_Remove()
        {
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO,
                "선택한 메일을 삭제 하시겠습니까?", async (r) =>
                {
                    if (r == eMessageBoxButton.NO)
                        return;

                    // The server removal is awaited first. If it throws, the local NetMails entry
                    // and this row are both kept.
                    await JGameNetClient.RemoveMail(_netdata.MailID);
                    JNetDataCenter.ClientInstance.NetMails.Remove(_netdata);
                    Destroy();
                });
        }

    }

}
