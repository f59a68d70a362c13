/*
 * Plain component that holds one text label for quest notification content.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JWindowPopup_QuestNoti : MonoBehaviour
	{
		public Text		_contentsLabel;
	}
}
