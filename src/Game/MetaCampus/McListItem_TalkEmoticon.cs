/*
 * A list row holding an emoticon Image whose click writes a debug log line.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
	public class McListItem_TalkEmoticon : JListItem_base
	{
		public Image Icon;

		public void Initialize(string iconName)
		{
		}

		public void OnClick_ListItem()
		{
			Debug.Log("OnClick_ListItem");
		}
	}
}
