/*
 * Shows one pending friend request, either received by this user or sent by this user, and handles
 * accepting, rejecting and removing it. Initialize picks which side of the record to show from the
 * receive flag and shows the two answer buttons only for received requests. Each handler calls the
 * server with the record's UserFriendID, then reloads lists on the shared friend window. It also
 * shows a message box with the server's message when that is non-empty, or a fixed notice
 * otherwise.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
namespace Zensator.Game.MetaCampus
{
    public class McListItem_FriendRequest : JListItem_base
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
        public GameObject[] Buttons = new GameObject[2];
        //################################################################################
        // Properties
        //################################################################################
        //################################################################################
        // Functions
        //################################################################################
        public Text UserName;
        public Image Picture;

        private JNetData_Friend _netdata;

        /// <summary>
        /// True when this item shows a request received by this user; stored from Initialize.
        /// </summary>
        private bool _receiveMessage;
        //--------------------------------------------------------------------------------
        public void Initialize(JNetData_Friend netdata, bool receive)
        {
            _netdata = netdata;
            _receiveMessage = receive;

            // receive true shows the record's User nickname and avatar key; false shows the Friend
            // nickname and avatar key. For example, a request this user sent shows FriendNickname.
            UserName.text = receive ? netdata.UserNickname : netdata.FriendNickname;
            Picture.sprite = McAssetManager.GetPreloadIcon(receive ? netdata.UserAvatarKey : netdata.FriendAvatarKey);

            // Both buttons follow the flag, so a request this user sent shows neither of them.
            Buttons[0].SetActive(_receiveMessage);
            Buttons[1].SetActive(_receiveMessage);
        }
        //--------------------------------------------------------------------------------
        public void OnClick_ShowInfo()
        {
        }
        //--------------------------------------------------------------------------------
        public async void OnClick_AcceptFriend()
        {
            // The answer is sent by UserFriendID. The friend list and request list are both
            // refreshed afterwards; a failed answer shows the server's error instead.
            string message = await JGameNetClient.ResponseFriend(_netdata.UserFriendID, true);

            Debug.Log("AcceptFriend:" + message);
            // UserName.text is the name set in Initialize, so the success notice names whichever
            // side of the record is displayed.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, message.IsEmpty() ? UserName.text + "와 친구가 되었습니다." : message, null);

            McWindow_Friend.Instance.RefreshMyFriends();
            McWindow_Friend.Instance.RefreshRequestFriends();
        }
        //--------------------------------------------------------------------------------
        public void OnClick_RejectFriend()
        {
            // The rejection runs inside the message box callback; answering NO leaves the request.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, UserName.text + "의 초대를 거절 하시겠습니까?", async (r) =>
            {
                if (r == eMessageBoxButton.NO)
                    return;

                // Runs only after YES; UserFriendID is the same key the accept call uses to
                // identify the request.
                string message = await JGameNetClient.ResponseFriend(_netdata.UserFriendID, false);

            // Only reached when the server call returns; the message is logged before being shown.
            Debug.Log("RejectFriend:" + message);
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, message.IsEmpty() ? UserName.text + "의 친구 신청을 거절하였습니다." : message, null);

                McWindow_Friend.Instance.RefreshMyFriends();
                McWindow_Friend.Instance.RefreshRequestFriends();
            });
        }
        //--------------------------------------------------------------------------------
        public void OnClick_RemoveFriend()
        {
            // The removal runs inside the message box callback, unless NO is answered. Both lists are
            // refreshed before the OK box appears, which shows the server's error if the removal failed.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, _netdata.FriendNickname + "친구를 삭제 하시겠습니까?", async (r) =>
            {
                if (r == eMessageBoxButton.NO)
                    return;

                // RemoveFriend is keyed by the same UserFriendID as the accept and reject calls,
                // while the confirm prompt above reads FriendNickname straight from the record.
                string message = await JGameNetClient.RemoveFriend(_netdata.UserFriendID);

                Debug.Log("RemoveFriend:" + message);
                McWindow_Friend.Instance.RefreshMyFriends();
                McWindow_Friend.Instance.RefreshRequestFriends();
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, message.IsEmpty() ? "친구가 삭제 되었습니다." : message, null);
            });
        }
        //################################################################################
    }
}
