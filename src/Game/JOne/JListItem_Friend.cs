/*
 * Friend list entry that declares only a button enum, with Max and All placed after the four
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Zensator.Game.JOne
{
	public class JListItem_Friend : JListItem_base
	{
		public enum eButton
		{
			Add,
			Remove,
			Reject,
			HeroInfo,
			Max,
			All,
		}
	}
}
