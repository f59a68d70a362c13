/*
 * Shows one chat line in the friend talk list. Messages from other senders are laid out on the
 * left, and the current user's own messages on the own side.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Zensator.Game.DinoAdventure
{
    /// 친구 대화 리스트
    public class DaListItem_FriendTalk : JListItem_base
    {
        public Image                LeftPicture;
        public Image                MyPicture;
        public Text                 LeftName;
        public Text                 MyName;
        public Text                 Message;

        private JNetData_Talk       _netdata;
        private bool                _isMyTalk;


        /// 대화로 초기화 합니다.
        public void                     Initialize(JNetData_Talk netdata)
        {
            _netdata = netdata;

            // Ownership comes from comparing SenderID with the logged-in user's ID. For example, a
            // talk built by OnInputField_FriendTalk carries the user's own ID and lands on the
            // MyPicture/MyName side.
            _isMyTalk = netdata.SenderID == JNetDataCenter.ClientInstance.UserID;
            LeftPicture.gameObject.SetActive(_isMyTalk == false);
            LeftName.gameObject.SetActive(_isMyTalk == false);
            MyPicture.gameObject.SetActive(_isMyTalk == true);
            MyName.gameObject.SetActive(_isMyTalk == true);

            // Both names and both pictures are filled in every time; only the active pair is
            // visible.
            LeftName.text       = netdata.SenderName;
            MyName.text         = JNetDataCenter.ClientInstance.UserName;
            Message.text        = netdata.Message;
            LeftPicture.sprite  = DaAssetManager.GetPreloadIcon(netdata.SenderAvatarKey);
            MyPicture.sprite    = DaAssetManager.GetPreloadIcon(JNetDataCenter.ClientInstance.MyAvatarKey);
        }

        /// 클릭
        public void                 OnClick_ShowInfo()
        {
            
        }
    }
}
