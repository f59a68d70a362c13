/*
 * Second inventory window class that adds nothing to the base window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Zensator.Game.JOne
{
	public class JWindow_Inventory2 : JWindow_base
	{
	}
}
