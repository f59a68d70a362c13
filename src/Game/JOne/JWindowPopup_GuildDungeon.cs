/*
 * Guild dungeon popup window that adds nothing to the base window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JWindowPopup_GuildDungeon : JWindow_base
	{
	}
}
