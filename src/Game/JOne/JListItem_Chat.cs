/*
 * Chat list entry that derives from the list item base and adds no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JListItem_Chat : JListItem_base
	{

	}
}
