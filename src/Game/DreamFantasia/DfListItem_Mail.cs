/*
 * Shows one mail in the received or sent list and routes clicks to the mail box window. The
 * receive flag given to Initialize decides whether OpenReceiveMail or OpenSendMail fills the
 * reader pane. The row passes itself, so the window reads the record through NetData. Removing
 * asks for confirmation, deletes the mail on the server, then drops the record from the shared
 * mail list and destroys the row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityObject = UnityEngine.Object;


namespace Zensator.Game.DreamFantasia
{
    public class DfListItem_Mail : JListItem_base
    {
        public Image            SenderImage;
        public Text             SenderNamer;
        public Text             Message;
        public GameObject       ReadIcon;

        private JNetData_Mail   _netdata;
        private bool            _receiveMail;

        public JNetData_Mail NetData => _netdata;

        public void Initialize( bool receiveMail, JNetData_Mail netdata)
        {
            _receiveMail = receiveMail;
            _netdata = netdata;

            // The avatar key is first looked up in game data, and the row uses that entry's Icon;
            // when no entry is found, the prefab's image stays.
            var diAvatar = JGameDataInfoManager.FindAvatar(receiveMail?netdata.SenderAvatarKey:netdata.SenderAvatarKey);
            if(diAvatar!=null)
            {
                SenderImage.sprite = DfAssetManager.GetPreloadIcon(diAvatar.Icon);
            }

            SenderNamer.text = $"{netdata.SenderName}: ";
            Message.text = netdata.Message;
            ReadIcon.SetActive(netdata.State==eMailState.Read);
        }
        public void OnClick_ListItem()
        {
            if(_receiveMail)
            {
                DfWindow_MailBox.Instance.OpenReceiveMail(this);
            }
            else
            {
                DfWindow_MailBox.Instance.OpenSendMail(this);
            }
        }
        public void OnClick_Remove()
        {
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, "선택한 메일을 삭제 하시겠습니까?", async (r) =>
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
