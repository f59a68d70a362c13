/*
 * Declares a serializable group of three stat labels and an item info popup window that exposes a
 * static Instance.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    [System.Serializable]
    public class MdcItemStatLabel
    {
        public Text _total;
        public Text _bonus;
        public Text _change_stat;
    }


    public class JWindowPopup_ItemInfo : JWindow_base
    {
        public static JWindowPopup_ItemInfo Instance;
    }
}
