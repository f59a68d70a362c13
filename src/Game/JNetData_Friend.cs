/*
 * One friendship row between a user and a friend, with both avatar keys and nicknames, its state
 * and join date; Online defaults to false.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_Friend : JNetData
    {
        public long UserFriendID = 0;
        public long UserID = 0;
        public long FriendID = 0;
        public int UserAvatarKey = 0;
        public int FriendAvatarKey = 0;
        public eUserFriendState State = eUserFriendState.NONE;
        public string UserNickname;
        public string FriendNickname;
        public DateTime JoinDate;

        public bool Online = false;
    }
}
