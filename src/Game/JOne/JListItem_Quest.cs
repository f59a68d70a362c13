/*
 * Component with a single static field of its own type, shared by all instances.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JListItem_Quest : MonoBehaviour
	{
		public static JListItem_Quest _selected_item;
	}
}
