/*
 * Quest window whose only member is a static Instance field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JWindow_Quest : JWindow_base
	{
		public static JWindow_Quest Instance;
	}
}
