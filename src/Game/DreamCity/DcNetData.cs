/*
 * Serializable network records for users, rooms, room members, cities, sim users, plan tile groups
 * and field units, all deriving from JNetData through DcNetData. Room membership is recorded on
 * both sides, in the room's Users list and in each member's GameRoomGuid, and AddUser and
 * RemoveUser update both together.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    [Serializable]
    public class DcNetData : JNetData
    {
    }

    [Serializable]
    public class DcNetData_User : DcNetData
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
        public long LastGameRoomID;
        public long LastSelectedHeroGuid;
        public long SchoolClassID;

        /// <summary>
        /// Guid reads and writes UserID, so both name the same value.
        /// </summary>
        public override long Guid
        {
            get => UserID;
            set => UserID = value;
        }
    }

    [Serializable]
    public class DcNetData_GameRoom : DcNetData
    {
        public long GameRoomID;//DB에서 게임룸테이블에 통째로 등록되어 있는 값
        public long ServerInfoID; //JNetServerInfoEntity에 등록되어 있는 값
        public string RoomName;
        public string MapName; //내갈DreamCity폴더에 저장되어있는 각각의 Map들(mapdata,moddata,plandata)의 createRoomSelectFile에서의 이름
        public List<DcNetData_GameRoomUser> Users = new List<DcNetData_GameRoomUser>();
        public eNetRoomState RoomState;
        public eNetRoomType NetRoomType;

        /// <summary>
        /// Stamps the member with this room's Guid. This class does not override Guid, so the value
        /// comes from the base type rather than from GameRoomID. Duplicate members are not checked.
        /// </summary>
        internal void AddUser(DcNetData_GameRoomUser netUser)
        {
            netUser.GameRoomGuid = Guid;
            Users.Add(netUser);
        }

        /// <summary>
        /// GameRoomGuid is cleared even when the member was not in the list; in that case
        /// List.Remove simply returns false.
        /// </summary>
        internal void RemoveUser(DcNetData_GameRoomUser netUser)
        {
            netUser.GameRoomGuid = 0;
            Users.Remove(netUser);
        }
        /// <summary>
        /// Removes only the first member whose UserGuid matches and does nothing when none matches.
        /// </summary>
        internal void RemoveUser(long userID) 
        {
            var target = Users.FirstOrDefault(u => u.UserGuid == userID);
            if (target != null)
            {
                target.GameRoomGuid = 0;
                Users.Remove(target);
            }
        }

        internal int UserCount => Users.Count;

    }
    [Serializable]
    public class DcNetData_GameRoomUser : DcNetData
    {
        public long UserGuid;
        public long GameRoomGuid;
        public string UserName = "User";
    }

    [Serializable]
    public class DcNetData_DreamCity : DcNetData
    {
        public long DreamCityID;
        public long GameRoomID;
        public string DreamCityName;
    }

    [Serializable]
    public class DcNetData_SimUser : DcNetData
    {
        public long SimUserID;
        public long UserID;
    }

    [Serializable]
    public class DcNetData_PlanTileGroup : DcNetData
    {
        public long PlanTileGroupID;
        public eTileLayer TileLayer;
        public eTileAreaType TileAreaType; 
        public string TileType;
        public Vector2Int StartTilePosition;
        public Vector2Int EndTilePosition;
        public float Budget;
    }

    [Serializable]
    public class DcNetData_FieldUnit : DcNetData
    {
        public long FieldUnitID;
        public long NetworkOwnerID;
        public Vector3 Position;
        public float RotationY;
        public long GameRoomID;
        public string Name = "Name";
        /// <summary>
        /// Only the yaw is stored, so a quaternion with pitch or roll loses them on assignment.
        /// </summary>
        public Quaternion Rotation { get => Quaternion.Euler(0, RotationY, 0); set => RotationY = value.eulerAngles.y; }
    }

    [Serializable]
    public class DcNetData_SimCharacter : DcNetData_FieldUnit
    {
        public string SimCharterType;
    }
}
