/*
 * Window class whose only member is a static Instance field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JWindow_Skill_old : JWindow_base
	{
		public static JWindow_Skill_old Instance;

	}
}
