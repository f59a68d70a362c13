/*
 * Shows one recommended user with a button that sends a friend request. Initialize keeps the
 * record and fills the name and picture. OnClick_RequestFriend sends the request using the stored
 * friend ID, hides the button, and has the shared friend window reload its request and search
 * lists.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
namespace Zensator.Game.MetaCampus
{
    public class McListItem_FriendRecommand : JListItem_base
    {
        //################################################################################
        // Constants
        //################################################################################
        //################################################################################
        // Classes
        //################################################################################
        //################################################################################
        // Data Members
        //################################################################################
        //################################################################################
        // Properties
        //################################################################################
        //################################################################################
        // Functions
        //################################################################################
        public Text UserName;
        public Image Picture;
        public GameObject ButtonRequest;

        /// <summary>
        /// Set by Initialize; OnClick_RequestFriend reads its FriendID, so Initialize has to run
        /// before the button can be used.
        /// </summary>
        private JNetData_Friend _netdata;
        //--------------------------------------------------------------------------------
        public void Initialize(JNetData_Friend netdata)
        {
            _netdata = netdata;

            UserName.text = netdata.FriendNickname;
            // The sprite is assigned without a null check, so a lookup that returns null clears
            // the picture instead of keeping the prefab's sprite.
            Picture.sprite = McAssetManager.GetPreloadIcon(netdata.FriendAvatarKey);
        }
        //--------------------------------------------------------------------------------
        public void OnClick_ShowInfo()
        {
        }
        //--------------------------------------------------------------------------------
        public async void OnClick_RequestFriend()
        {
            // async void: the click returns at once and the rest runs after the server answers.
            // The returned message is only logged; the button is hidden and the lists are reloaded
            // whatever it says.
            string message = await JGameNetClient.RequestFriend(_netdata.FriendID);

            Debug.Log("RequestFriend:" + message);

            ButtonRequest.SetActive(false);
            // Both lists on the shared McWindow_Friend instance are reloaded so they show the
            // request just sent; this relies on that instance having been set.
            McWindow_Friend.Instance.RefreshRequestFriends();
            McWindow_Friend.Instance.RefreshFindingFriends();
        }
        //################################################################################
    }
}
