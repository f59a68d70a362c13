/*
 * Shows one friend search result with a request button. Clicking the button sends a friend request
 * for the stored record's FriendID. It then has the friend window redraw its request list and its
 * search results.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    /// 친구 추천 리스트
    public class DaListItem_FriendRecommand : JListItem_base
    {
        public Text                 UserName;
        public Image                Picture;
        public GameObject           ButtonRequest;

        private JNetData_Friend     _netdata;


        public void                     Initialize(JNetData_Friend netdata)
        {
            _netdata        = netdata;

            UserName.text   = netdata.FriendNickname;
            Picture.sprite  = DaAssetManager.GetPreloadIcon(netdata.FriendAvatarKey);
        }


        /// 클릭
        public void                     OnClick_ShowInfo()
        {
            
        }

        public async void               OnClick_RequestFriend()
        {
            var error = await JGameNetClient.RequestFriend(_netdata.FriendID);
            Debug.Log("RequestFriend:" + error);
            // The button is hidden after the call whatever error text came back, and that text is
            // only logged.
            ButtonRequest.SetActive(false);

            DaWindow_Friend.Instance.RefreshRequestFriends();
            DaWindow_Friend.Instance.RefreshFindingFriends();
        }
    }
}
