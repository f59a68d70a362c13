using UnityEngine;
using UnityEngine.UI;
using Zensator.Net.Protocol;
using Zensator.Net.Protocol.ContentServer.Mail;

namespace Zensator.Game.JOne
{
	public class JWindow_Mail : JWindow_base
	{
		/// <summary>
		/// Mail window; declares only a static Instance.
		/// </summary>
		public static JWindow_Mail Instance;
	}
}
