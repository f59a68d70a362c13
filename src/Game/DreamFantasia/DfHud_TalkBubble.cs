/*
 * Shows one talk message above its owner as a head-up display and destroys its own game object
 * three seconds after Initialize.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfHud_TalkBubble : JHeadUpDisplay
    {
        public Text Message;
        
        private JNetData_Talk _netdata;
        public JNetData_Talk NetData { get { return _netdata; } }

        public void Initialize(JNetData_Talk netdata)
        {
            _netdata = netdata;
            Message.text = netdata.Message;

            // The three-second timer starts here, not when the object is created.
            Destroy(gameObject, 3f);
        }
    }
}
