/*
 * A list row that shows a talk message's sender and text. Initialize must run before NetData
 * returns the stored message, and a click only logs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
	public class McListItem_Talk : JListItem_base
	{
		public Text Speaker;
		public Text Message;

		JNetData_Talk _netdata;
		public JNetData_Talk NetData { get { return _netdata; } }

		public void Initialize(JNetData_Talk netdata)
		{
			_netdata = netdata;
			Speaker.text = netdata.SenderName;
			Message.text = netdata.Message;
		}

		public void OnClick_ListItem()
		{
			Debug.Log("OnClick_ListItem");
		}
	}
}
