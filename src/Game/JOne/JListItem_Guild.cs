/*
 * Guild list entry that adds nothing to the list item base.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JListItem_Guild : JListItem_base
	{
	}

}
