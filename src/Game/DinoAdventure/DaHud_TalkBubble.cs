/*
 * Shows a talk message as a bubble above an avatar. Initialize keeps the talk data, copies its
 * text into Message and schedules the bubble's GameObject for destruction three seconds later.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaHud_TalkBubble : 
        JHeadUpDisplay
    {
        public Text Message;

        private JNetData_Talk _netdata;
        public JNetData_Talk NetData
        {
            get { return _netdata; }
        }

        public void Initialize(JNetData_Talk netdata)
        {
            _netdata = netdata;
            Message.text = netdata.Message;

            GameObject.Destroy(this.gameObject, 3);
        }
    }
}
