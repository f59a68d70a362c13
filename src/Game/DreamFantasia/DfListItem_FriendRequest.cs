/*
 * Shows one pending friend request, either received or sent, and lets the user answer it.
 * Initialize picks which side of the record to show: the requesting user's name and avatar for a
 * received request, or the target's for a sent one, and it shows the two answer buttons only for
 * received requests. Accept, reject and remove each call the server with the record's
 * UserFriendID. Each then shows a message box with either a default text or the server's non-empty
 * reply and asks the friend window to rebuild its friend and request lists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityObject = UnityEngine.Object;


namespace Zensator.Game.DreamFantasia
{
    public class DfListItem_FriendRequest : JListItem_base
    {
        public Text         UserName;
        public Image        Picture;

        /// <summary>
        /// Index 0 and 1 are both toggled by the receive flag, so the array needs at least two
        /// entries set in the inspector.
        /// </summary>
        public GameObject[] Buttons = new GameObject[2];

        private JNetData_Friend _netdata;
        private bool _receiveMessage;

        public void Initialize(JNetData_Friend netdata, bool receive)
        {
            _netdata = netdata;
            _receiveMessage = receive;
            UserName.text = receive ? netdata.UserNickname : netdata.FriendNickname;
            Picture.sprite = DfAssetManager.GetPreloadIcon(receive ? netdata.UserAvatarKey : netdata.FriendAvatarKey);
            
            Buttons[0].SetActive(_receiveMessage);
            Buttons[1].SetActive(_receiveMessage);
        }
        public void OnClick_ShowInfo()
        {
        }
        /// <summary>
        /// Accepting needs no confirmation. Both lists are rebuilt because the entry moves from
        /// requests to friends; a failed answer shows the server's error.
        /// </summary>
        public async void OnClick_AcceptFriend()
        {
            var msg = await JGameNetClient.ResponseFriend(_netdata.UserFriendID, true);
            Debug.Log("AcceptFriend:" + msg);
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, msg.IsEmpty() ? $"{UserName.text}와 친구가 되었습니다." : msg);

            DfWindow_Friend.Instance.RefreshMyFriends();
            DfWindow_Friend.Instance.RefreshRequestFriends();
        }
        public void OnClick_RejectFriend()
        {
            // Rejecting asks for confirmation first; a NO answer returns before any server call,
            // so the request stays as it was.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, $"{UserName.text}의 초대를 거절 하시겠습니까?", async (r) =>
            {
                if (r == eMessageBoxButton.NO)
                    return;

                // This is the same call as accepting, but with false; an empty reply is taken as
                // success and shows the default text.
                var msg = await JGameNetClient.ResponseFriend(_netdata.UserFriendID, false);
                Debug.Log("RejectFriend:" + msg);
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, msg.IsEmpty() ? $"{UserName.text}의 친구 신청을 거절하였습니다." : msg);

                DfWindow_Friend.Instance.RefreshMyFriends();
                DfWindow_Friend.Instance.RefreshRequestFriends();
            });
        }
        public void OnClick_RemoveFriend()
        {
            // The prompt uses FriendNickname whichever side of the record the row shows.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, $"{_netdata.FriendNickname}친구를 삭제 하시겠습니까?", async (r) =>
            {
                if (r == eMessageBoxButton.NO)
                    return;

                var msg = await JGameNetClient.RemoveFriend(_netdata.UserFriendID);
                Debug.Log("RemoveFriend:" + msg);

                // The lists are refreshed before the confirmation box appears, which shows the server's
                // error if the removal failed.
                DfWindow_Friend.Instance.RefreshMyFriends();
                DfWindow_Friend.Instance.RefreshRequestFriends();

                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, msg.IsEmpty() ? "친구가 삭제 되었습니다." : msg);
            });
        }
    }
}
