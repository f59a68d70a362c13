/*
 * Upgrade popup window whose only member is a static Instance field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JWindowPopupInven_Upgrade : JWindow_base
	{
		public static JWindowPopupInven_Upgrade Instance;
	}
}
