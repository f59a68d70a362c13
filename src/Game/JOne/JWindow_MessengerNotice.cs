/*
 * Messenger notice window with a static Instance field; its Awake only calls the base.
 */
using UnityEngine;

namespace Zensator.Game.JOne
{
	public class JWindow_MessengerNotice : JWindow_base
	{
		public static JWindow_MessengerNotice Instance;

		public override void Awake()
		{
			base.Awake();
		}
	}
}
