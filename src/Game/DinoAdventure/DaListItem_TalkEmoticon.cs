/*
 * List row for a talk emoticon that holds an Icon image. Initialize takes an icon name, and a
 * click on the row is only logged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaListItem_TalkEmoticon : JListItem_base
    {
        public Image Icon;

        public void Initialize(string iconName)
        {
        }

        #region UnityEvent

        public void OnClick_ListItem()
        {
            Debug.Log("OnClick_ListItem");
        }

        #endregion
    }
}
