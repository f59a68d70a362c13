/*
 * An inspector-serializable group of three text labels, plus a window class that holds a static
 * Instance field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	[System.Serializable]
	public class ItemStatLabel
	{
		public Text _total;
		public Text _bonus;
		public Text _change_stat;
	}

	public class JWindowPopupInven_ItemStat : JWindow_base
	{
		public static JWindowPopupInven_ItemStat Instance;
	}
}
