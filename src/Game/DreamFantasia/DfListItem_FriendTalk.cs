/*
 * Shows one friend chat line, laid out on the left for other people or on the "mine" side for the
 * current user, by comparing the sender ID with the current user's ID. Both name texts and both
 * pictures are filled each time, but only the pair that matches the sender is made active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityObject = UnityEngine.Object;


namespace Zensator.Game.DreamFantasia
{
    public class DfListItem_FriendTalk : JListItem_base
    {
        public Image LeftPicture;
        public Image MyPicture;
        public Text LeftName;
        public Text MyName;
        public Text Message;

        JNetData_Talk _netdata;
        bool _isMyTalk;

        public void Initialize(JNetData_Talk netdata)
        {
            _netdata = netdata;
            // Only the ID decides ownership; the name and avatar on the mine side come from the
            // client's own data, not from the talk record.
            _isMyTalk = netdata.SenderID == JNetDataCenter.ClientInstance.UserID;

            LeftPicture.gameObject.SetActive(!_isMyTalk);
            LeftName.gameObject.SetActive(!_isMyTalk);

            MyPicture.gameObject.SetActive(_isMyTalk);
            MyName.gameObject.SetActive(_isMyTalk);

            LeftName.text = netdata.SenderName;
            MyName.text = JNetDataCenter.ClientInstance.UserName;

            Message.text = netdata.Message;

            LeftPicture.sprite = DfAssetManager.GetPreloadIcon( netdata.SenderAvatarKey);
            MyPicture.sprite = DfAssetManager.GetPreloadIcon(JNetDataCenter.ClientInstance.MyAvatarKey);
        }
        public void OnClick_ShowInfo()
        {
        }
    }
}
