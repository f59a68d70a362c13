/*
 * Declares two window classes with no code; only the disassemble window has a static Instance
 * field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JWindowPopupInven_DiceMaker : JWindow_base
	{
	}

	public class JWindowPopupInven_Disassemble : JWindow_base
	{
		public static JWindowPopupInven_Disassemble Instance;
	}
}
