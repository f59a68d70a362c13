/*
 * Search-result entry for a user who can be sent a friend request. Clicking add moves the user
 * from the shared all-users list into the request list, flagged as sent, and raises the request
 * event. It then destroys this entry and asks the friend window to refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeListItem_FriendFind : JListItem_base
    {
        public DeNetData_User NetData { get; set; }
        public Image CharacterImage;
        public Text NameText;
        public Text LevelText;
        public Image BackgroundImage;

        public void RefreshData(DeNetData_User netData)
        {
            NetData = netData;
            NameText.text = netData.Name;
            LevelText.text = "Lv " + netData.Level;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void OnClick_AddFriendReq()
        {
            if (NetData == null)
                return;
            // Requests stop at 20 entries in the request list, counting sent and received
            // together.
            if (20 <= DeClientInstance.NetFriendInfo.FriendRequestList.NetUsers.Count)
                return;

            DeClientInstance.AllNetUser.Remove(NetData);
            DeClientInstance.NetFriendInfo.FriendRequestList.NetUsers.Add((NetData, true));
            JEventHandler.ExecuteEvent("OnNetEvent_FriendRequest", NetData);

            DestroyImmediate(gameObject);

            DeWindow_Friend.Instance.OnUpdate();
        }
    }
}
