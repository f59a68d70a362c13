/*
 * Serializable data records for users, friends, posts, worlds, resources and field units, all
 * deriving from JNetData through DeNetData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    [Serializable]
    public class DeNetData : JNetData
    {

    }

    [Serializable]
    public class DeNetData_User : DeNetData
    {
        public long UserID;
        public eLoginType LoginType;
        public string Name;
        public string EMail;
        public string LoginID;
        public string Password;
        public string Password2;
        public string Nickname;
        public DateTime SignUpDate;
        public DateTime LastLoginDate;
        public string AuthorizeTokenValue;
        public long LastGameRoomID; //서비스 게임룸(던전서버)
        public long LastSelectedHeroGuid;
        public long SchoolClassID = 0;
		/// <summary>
		/// Guid reads and writes UserID, so both always hold the same value.
		/// </summary>
		public override long Guid { get { return UserID; } set { UserID = value; } }

        public int Level;
        public int CurExp;
        public int GoalExp;
    }

    [Serializable]
    public class DeNetData_FriendInfo : DeNetData
    {
        /// <summary>
        /// Both lists are created with the record, so they are not null unless they are replaced.
        /// </summary>
        public DeNetData_FriendList FriendList = new DeNetData_FriendList();
        public DeNetData_FriendRequestList FriendRequestList = new DeNetData_FriendRequestList();
    }

    [Serializable]
    public class DeNetData_FriendList : DeNetData
    {
        public List<DeNetData_User> NetUsers = new (); // 친구들
    }

    [Serializable]
    public class DeNetData_FriendRequestList : DeNetData
    {
        /// <summary>
        /// Each entry pairs a user with a flag; InitVirtualDatas fills it with a random true or
        /// false.
        /// </summary>
        public List<(DeNetData_User user, bool isClientRequest)> NetUsers = new (); // 친구요청중(수락여부)
    }

    [Serializable]
    public class DeNetData_Post : DeNetData
    {
        public int SendUserID;
        public int RecvUserID;
        public string UserName;
        public string Subject;
        public string Contents;
        public DateTime SendDate;
        public DateTime ReadDate;
        public int[] GiftItemKeys;
    }

    [Serializable]
    public class DeNetData_DinoWorld : DeNetData
    {
        public long DinoWorldID;
        public long GameRoomID;
        public string DreamCityName;
    }

    [Serializable]
    public class DeNetData_Resources : DeNetData
    {
        public int Energy;
        public int Water;
        public int Plant;
        public int Animal;
    }

    [Serializable]
    public class DeNetData_FieldUnit : DeNetData
    {
        /// <summary>
        /// Only yaw is stored: setting Euler(10, 90, 0) keeps RotationY at 90, and reading it back
        /// gives Euler(0, 90, 0), so pitch and roll are lost.
        /// </summary>
        public Quaternion Rotation
        {
            get { return Quaternion.Euler(0f, RotationY, 0f); }
            set { RotationY = value.eulerAngles.y; }
        }

        public long FieldUnitID;
        public long NetworkOwnerID;
        public string Name = "Name";
        public Vector3 Position;
        public float RotationY;
        public long GameRoomID;
    }

    [Serializable]
    public class DeNetData_Avatar : DeNetData_FieldUnit
    {
        /// <summary>
        /// Defaults used when a record is created without explicit values: health and maximum
        /// health of 100, move speed 3 and rotation speed 30.
        /// </summary>
        public float HP = 100f;
        public float MaxHP = 100f;
        public float MoveSpeed = 3f;
        public float RotSpeed = 30f;
    }
}
