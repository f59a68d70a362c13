/*
 * Shows one confirmed friend in the friend list. Initialize stores the friend record and sets the
 * nickname, and it sets the picture when a preloaded icon exists for the avatar key. The info,
 * message and gift clicks do nothing beyond logging.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    /// 친구 리스트
    public class DaListItem_Friend : JListItem_base
    {
        public Image                Picture;
        public Text                 TextNickname;
        private JNetData_Friend     _netdata;


        public void                 Initialize(JNetData_Friend netdata)
        {
            _netdata = netdata;
            // The icon uses FriendAvatarKey, as the name uses FriendNickname.
            var key = netdata.FriendAvatarKey;
            Sprite pic = DaAssetManager.GetPreloadIcon(key);
            // A missing preloaded icon leaves the prefab's sprite in place rather than clearing
            // it.
            if (pic != null)
            {
                Picture.sprite = pic;
            }
            TextNickname.text = netdata.FriendNickname;
        }



        /// 클릭
        public void                 OnClick_ShowInfo()
        {           
        }
        public void                 OnClick_Message()
        {
            Debug.Log("OnClick_Message");
        }
        public void                 OnClick_Gift()
        {
            Debug.Log("OnClick_Gift");
        }
    }
}
