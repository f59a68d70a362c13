/*
 * Entry for a pending friend request, either sent by the player or received. RefreshData first
 * shows only the button groups that match RequestType, then fills in the user. Accept, refuse and
 * cancel each raise their network event and remove the (user, sent) pair from the shared request
 * list. Accept adds the user to the friend list, while refuse and cancel return them to the
 * all-users list. Each then destroys the entry and refreshes the friend window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeListItem_FriendRequest : JListItem_base
    {
        public enum eReqType
        {
            Send,
            Recv,
            None,
        }

        public DeNetData_User NetData { get; set; }
        /// <summary>
        /// Must be set before RefreshData. With None, neither switch branch runs and both group
        /// sets keep whatever state they had.
        /// </summary>
        public eReqType RequestType { get; set; } = eReqType.None;
        public Image CharacterImage;
        public Text NameText;
        public Text LevelText;
        public Image BackgroundImage;
        public GameObject[] SendGroups;
        public GameObject[] RecvGroups;

        public void RefreshData(DeNetData_User netData)
        {
            switch (RequestType)
            {
                case eReqType.Send:
                    foreach (var t in RecvGroups)
                    {
                        t.SetActive(false);
                    }

                    foreach (var t in SendGroups)
                    {
                        t.SetActive(true);
                    }

                    break;

                case eReqType.Recv:
                    foreach (var t in SendGroups)
                    {
                        t.SetActive(false);
                    }

                    foreach (var t in RecvGroups)
                    {
                        t.SetActive(true);
                    }

                    break;
            }

            NetData = netData;
            NameText.text = netData.Name;
            LevelText.text = "Lv " + netData.Level;
        }

        public void OnClick_Accept()
        {
            JEventHandler.ExecuteEvent("OnNetEvent_FriendAccept", NetData);
            // The tuple's second value is true for sent requests, matching how a request is added
            // from the search list. Removal therefore only finds the pair when RequestType matches
            // how the request was stored.
            DeClientInstance.NetFriendInfo.FriendRequestList.NetUsers.Remove((NetData, RequestType == eReqType.Send));
            DeClientInstance.NetFriendInfo.FriendList.NetUsers.Add(NetData);

            DestroyImmediate(gameObject);

            DeWindow_Friend.Instance.OnUpdate();
        }

        public void OnClick_Refuse()
        {
            JEventHandler.ExecuteEvent("OnNetEvent_FriendRefuse", NetData);
            DeClientInstance.NetFriendInfo.FriendRequestList.NetUsers.Remove((NetData, RequestType == eReqType.Send));
            DeClientInstance.AllNetUser.Add(NetData);

            DestroyImmediate(gameObject);

            DeWindow_Friend.Instance.OnUpdate();
        }

        public void OnClick_RequestCancle()
        {
            JEventHandler.ExecuteEvent("OnNetEvent_FriendRequestCancel", NetData);
            DeClientInstance.NetFriendInfo.FriendRequestList.NetUsers.Remove((NetData, RequestType == eReqType.Send));
            DeClientInstance.AllNetUser.Add(NetData);

            DestroyImmediate(gameObject);

            DeWindow_Friend.Instance.OnUpdate();
        }
    }
}
