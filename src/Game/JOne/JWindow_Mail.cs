/*
 * Mail window whose only member is a static Instance field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JWindow_Mail : JWindow_base
	{
		public static JWindow_Mail Instance;
	}
}
