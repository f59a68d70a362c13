/*
 * Shows one mail that carries items in the receive page's item list. Claiming calls the server for
 * that mail, then removes it from the shared mail list and destroys the row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityObject = UnityEngine.Object;


namespace Zensator.Game.DreamFantasia
{
    public class DfListItem_MailItem : JListItem_base
    {
        public Text             SenderNamer;
        public Text             Message;

        private JNetData_Mail   _netdata;

        public JNetData_Mail NetData => _netdata;
        public void Initialize(JNetData_Mail netdata)
        {
            _netdata = netdata;

            SenderNamer.text = netdata.SenderName;
            Message.text = netdata.Message;
        }
        public async void OnClick_ReceiveItem()
        {
            // If this awaited call throws, the lines after it do not run, so the record and the
            // row stay.
            await JGameNetClient.ReceiveMailItem(_netdata.MailID);

            JNetDataCenter.ClientInstance.NetMails.Remove(_netdata);
            Destroy();
        }
    }
}
