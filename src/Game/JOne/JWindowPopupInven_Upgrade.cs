using UnityEngine;
using UnityEngine.UI;
using Zensator.Net.Protocol.ContentServer.Item;
using Zensator.GameMasterParams;

namespace Zensator.Game.JOne
{
	/// <summary>
	/// Upgrade popup; declares only a static Instance.
	/// </summary>
	public class JWindowPopupInven_Upgrade : JWindow_base
	{
		public static JWindowPopupInven_Upgrade Instance;
	}
}
