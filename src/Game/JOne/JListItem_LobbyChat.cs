/*
 * Shows one chat line: SetData keeps the chat data and lets JWindow_Messenger.MakeUIText split it
 * into the speaker and message texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JListItem_LobbyChat : JListItem_base
    {
        public JNetData_Chat NetData;

        public Text Speaker;
        public Text Message;


        public void SetData(JNetData_Chat netdata)
        {
            NetData = netdata;

            JWindow_Messenger.MakeUIText(netdata, out string speaker, out string message);
            Speaker.text = speaker;
            Message.text = message;
        }
    }
}
