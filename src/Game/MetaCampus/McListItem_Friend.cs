/*
 * Shows one entry of a friend list. Initialize is called with the friend's record, keeps it, and
 * fills the nickname text and avatar picture; the click handlers after it only write to the log or
 * do nothing.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
namespace Zensator.Game.MetaCampus
{
    public class McListItem_Friend : JListItem_base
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
        public Image Picture;
        public Text TextNickname;

        //--------------------------------------------------------------------------------
        private JNetData_Friend _netdata;
        //--------------------------------------------------------------------------------
        public void Initialize(JNetData_Friend netdata)
        {
            _netdata = netdata;

            // The icon is taken from the icons the asset manager has already preloaded, looked up
            // by the friend's avatar key.
            var sprite = McAssetManager.GetPreloadIcon(netdata.FriendAvatarKey);
            // When no preloaded icon is found, the sprite already set on the prefab stays in place
            // instead of being replaced with null.
            if (sprite != null)
            {
                Picture.sprite = sprite;
            }
            TextNickname.text = netdata.FriendNickname;
        }
        //--------------------------------------------------------------------------------
        public void OnClick_ShowInfo()
        {
        }

        //--------------------------------------------------------------------------------
        public void OnClick_Message()
        {
            // Writes a log line only; no message is sent from here.
            Debug.Log("OnClick_Message");
        }
        //--------------------------------------------------------------------------------
        public void OnClick_Gift()
        {
            // Writes a log line only; no gift is sent from here.
            Debug.Log("OnClick_Gift");
        }
        //################################################################################
    }
}
