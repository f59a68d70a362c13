/*
 * List row for a mail that carries items. It shows the sender name and message. Its claim button
 * awaits the server receipt of the items, then drops the mail from the shared NetMails cache and
 * destroys the row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{

    public class McListItem_MailItem : JListItem_base
    {
        #region 표시_인콘
        public Text SenderNamer;
        public Text Message;
        #endregion // 표시_인콘


        #region 표시_내부
        private JNetData_Mail _netdata;
        public JNetData_Mail NetData { get { return _netdata;                   } }
        #endregion // 표시_내부

        #region 내장_함수
        public void Initialize( JNetData_Mail netdata )
        {
            _netdata = netdata;

            SenderNamer.text    = netdata.SenderName;
            Message.text        = netdata.Message;
        }

        public async void OnClick_ReceiveItem()
        {
            // If this awaited call throws, the mail stays cached and the row stays on screen.
            await JGameNetClient.ReceiveMailItem(_netdata.MailID);
            JNetDataCenter.ClientInstance.NetMails.Remove(_netdata);
            Destroy();
        }

        #endregion // 내장_함수

    }


}
