/*
 * Shows one chat message, laid out on the left for other senders or on the local user's side for
 * the local user's own messages. Initialize compares the sender ID with the logged-in user's ID to
 * pick the side and shows only that side's picture and name. It fills the texts and icons of both
 * sides; the message text is shared by both layouts.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
namespace Zensator.Game.MetaCampus
{
    public class McListItem_FriendTalk : JListItem_base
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
        public Image LeftPicture;
        public Image MyPicture;

        public Text LeftName;
        public Text MyName;
        public Text Message;

        private JNetData_Talk _netdata;
        /// <summary>
        /// True when SenderID equals the logged-in user's ID.
        /// </summary>
        private bool _isMyTalk;
        //--------------------------------------------------------------------------------
        public void Initialize(JNetData_Talk netdata)
        {
            _netdata = netdata;
            _isMyTalk = netdata.SenderID == JNetDataCenter.ClientInstance.UserID;

            // Exactly one side is active: the left pair for another sender, the local pair for the
            // user's own message.
            LeftPicture.gameObject.SetActive(!_isMyTalk);
            LeftName.gameObject.SetActive(!_isMyTalk);

            MyPicture.gameObject.SetActive(_isMyTalk);
            MyName.gameObject.SetActive(_isMyTalk);

            // Both names and both icons are filled whether or not their side is visible; the local
            // side always takes its name and avatar key from the client data, not from the
            // message.
            LeftName.text = netdata.SenderName;
            MyName.text = JNetDataCenter.ClientInstance.UserName;
            Message.text = netdata.Message;


            LeftPicture.sprite = McAssetManager.GetPreloadIcon(netdata.SenderAvatarKey);
            MyPicture.sprite = McAssetManager.GetPreloadIcon(JNetDataCenter.ClientInstance.MyAvatarKey);

        }
        //--------------------------------------------------------------------------------
        public void OnClick_ShowInfo()
        {
        }
        //################################################################################
    }
}
