/*
 * Friend list entry that stores a user and shows its name and level text, for example "Lv 7" for
 * level 7.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeListItem_FriendList : JListItem_base
    {
        public DeNetData_User NetData { get; set; }
        public Image CharacterImage;
        public Text NameText;
        public Text LevelText;
        public Image BackgroundImage;

        /// <summary>
        /// Re-entry guard for OnClick_Visit.
        /// </summary>
        private bool _lock = false;

        public void RefreshData(DeNetData_User netData)
        {
            NetData = netData;
            NameText.text = netData.Name;
            LevelText.text = "Lv " + netData.Level;
        }

        public void OnClick_Visit()
        {
            if (_lock)
            {
                return;
            }

            _lock = true;

            _lock = false;
        }
    }
}
