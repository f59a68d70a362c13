/*
 * Shows one pending friend request, either received from another user or sent by the current user,
 * chosen by the flag passed to Initialize. Accept and reject both call ResponseFriend on the
 * record's UserFriendID. Reject and remove first ask for confirmation in a yes/no box. Each action
 * then reports its result in an OK box and has the friend window rebuild its friends and request
 * lists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    /// 친구 요청 리스트
    public class DaListItem_FriendRequest : JListItem_base
    {
        public Text                 UserName;
        public Image                Picture;
        public GameObject[]         Buttons = new GameObject[2];

        private JNetData_Friend     _netdata;
        /// <summary>
        /// Set once in Initialize; true means the current user is the receiver of this request.
        /// </summary>
        private bool                _receiveMessage;

        public void                     Initialize(JNetData_Friend netdata, bool receive)
        {
            _netdata            = netdata;
            _receiveMessage     = receive;
            // A received request shows the requester's UserNickname, and a sent one shows the
            // FriendNickname of the user it was sent to.
            UserName.text       = receive ? netdata.UserNickname : netdata.FriendNickname;
            Picture.sprite      = DaAssetManager.GetPreloadIcon(netdata.FriendAvatarKey);
            // Both answer buttons appear only on received requests, so a sent request can't be
            // accepted or rejected from this row.
            Buttons[0].SetActive(_receiveMessage);
            Buttons[1].SetActive(_receiveMessage);
        }


        public void                     OnClick_ShowInfo()
        {
            
        }

        public async void               OnClick_AcceptFriend()
        {
            // The success message shows only if the call succeeded; otherwise the server's error shows.
            var error = await JGameNetClient.ResponseFriend(_netdata.UserFriendID, true);
            Debug.Log("AcceptFriend:" + error);

            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, error.IsEmpty() ? UserName.text + "와 친구가 되었습니다." : error, null);
            // RefreshMyFriends is async void and returns at its first await. So
            // RefreshRequestFriends runs before GetFriends finishes and reads NetFriends as it is
            // at that moment.
            DaWindow_Friend.Instance.RefreshMyFriends();
            DaWindow_Friend.Instance.RefreshRequestFriends();
        }



        public void                     OnClick_RejectFriend()
        {
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, UserName.text + "의 초대를 거절 하시겠습니까?", async r =>
            {
                // Any answer other than NO goes on to send the rejection.
                if (r == eMessageBoxButton.NO)
                    return;

                var error = await JGameNetClient.ResponseFriend(_netdata.UserFriendID, false);
                Debug.Log("RejectFriend:" + error);

                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, error.IsEmpty() ? UserName.text + "의 친구 신청을 거절하였습니다." : error, null);
                DaWindow_Friend.Instance.RefreshMyFriends();
                DaWindow_Friend.Instance.RefreshRequestFriends();
            });
        }


        public void                     OnClick_RemoveFriend()
        {
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, _netdata.FriendNickname + "친구를 삭제 하시겠습니까?", async r =>
            {
                if (r == eMessageBoxButton.NO)
                    return;

                // The deleted message shows only if the call succeeded; otherwise the server's error shows.
                var error = await JGameNetClient.RemoveFriend(_netdata.UserFriendID);
                Debug.Log("RemoveFriend:" + error);
                DaWindow_Friend.Instance.RefreshMyFriends();
                DaWindow_Friend.Instance.RefreshRequestFriends();

                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, error.IsEmpty() ? "친구가 삭제 되었습니다." : error, null);
            });
        }
    }
}
