/*
 * Shows one talk message in a head-up display element and destroys its GameObject three seconds
 * after Initialize sets the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
	public class McHud_TalkBubble : JHeadUpDisplay
	{
		public Text	Message;

		JNetData_Talk _netdata;
		public JNetData_Talk NetData { get { return _netdata; } }

		public void Initialize(JNetData_Talk netdata)
		{
			_netdata = netdata;
			Message.text = netdata.Message;

			// 몇초후에 사라지자.
			Destroy(gameObject, 3.0f);
		}
	}
}
