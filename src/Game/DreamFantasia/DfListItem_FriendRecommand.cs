/*
 * Shows one friend-search result as a row with a request button. Sending a request hides the
 * button and has the friend window rebuild its request and search lists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityObject = UnityEngine.Object;


namespace Zensator.Game.DreamFantasia
{
    public class DfListItem_FriendRecommand : JListItem_base
    {
        public Text             UserName;
        public Image            Picture;
        public GameObject       ButtonRequest;

        private JNetData_Friend _netdata;

        public void Initialize(JNetData_Friend netdata)
        {
            _netdata = netdata;
            UserName.text = netdata.FriendNickname;
            Picture.sprite = DfAssetManager.GetPreloadIcon(netdata.FriendAvatarKey);
        }
        public void OnClick_ShowInfo()
        {
        }
        /// <summary>
        /// The button is hidden and both lists are rebuilt only after the server call returns; the
        /// returned text is only logged.
        /// </summary>
        public async void OnClick_RequestFriend()
        {
            var msg = await JGameNetClient.RequestFriend(_netdata.FriendID);
            Debug.Log("RequestFriend:" + msg);
            ButtonRequest.SetActive(false);

            DfWindow_Friend.Instance.RefreshRequestFriends();
            DfWindow_Friend.Instance.RefreshFindingFriends();
        }
    }
}
