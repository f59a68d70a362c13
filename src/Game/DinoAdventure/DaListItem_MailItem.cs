/*
 * Shows one mail that carries items, with its sender and message. Clicking receive asks the server
 * to deliver the mail's items, then removes the mail from the local NetMails list and destroys
 * this row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    /// 메일 아이템 리스트
    public class DaListItem_MailItem : JListItem_base
    {
        public Text                 SenderNamer;
        public Text                 Message;

        private JNetData_Mail       _netdata;


        public JNetData_Mail        NetData => _netdata;

        public void                 Initialize(JNetData_Mail netdata)
        {
            _netdata            = netdata;

            SenderNamer.text    = netdata.SenderName;
            Message.text        = netdata.Message;
        }


        /// 클릭
        public async void           OnClick_ReceiveItem()
        {
            await JGameNetClient.ReceiveMailItem(_netdata.MailID);
            // This runs only after the server call returns, so the row stays on screen while the
            // call is pending.
            JNetDataCenter.ClientInstance.NetMails.Remove(_netdata);
            Destroy();
        }
    }
}
