/*
 * Guild skill popup window whose only member is a static Instance field.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Zensator.Game.JOne
{
	public class JWindowPopup_GuildSkill : JWindow_base
	{
		public static JWindowPopup_GuildSkill Instance;
	}
}
