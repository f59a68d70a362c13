/*
 * Binds one friend record to a list row. Initialize keeps the record and fills in the avatar and
 * nickname, and the row's buttons call the three click handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityObject = UnityEngine.Object;


namespace Zensator.Game.DreamFantasia
{
    public class DfListItem_Friend : JListItem_base
    {
        public Image            Picture;
        public Text             TextNickname;

        private JNetData_Friend _netdata;

        public void Initialize(JNetData_Friend netdata)
        {
            _netdata = netdata;

            // The friend's avatar key is the one used
            // here.
            var tempSpr = DfAssetManager.GetPreloadIcon( netdata.FriendAvatarKey);
            // When no icon is found, the prefab's current sprite stays in place rather than being
            // cleared.
            if ( tempSpr != null )
                Picture.sprite = tempSpr;

            TextNickname.text = netdata.FriendNickname;
        }
        public void OnClick_ShowInfo()
        {
        }
        public void OnClick_Message()
        {
            Debug.Log("OnClick_Message");
        }
        public void OnClick_Gift()
        {
            Debug.Log("OnClick_Gift");
        }
    }
}
