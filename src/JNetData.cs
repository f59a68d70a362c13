/*
 * Declares the records sent over the network: a base class, plus subclasses for a scene, a server,
 * a user with character slots, and a chat message. The base class gives a shallow Clone and binary
 * Read and Write through JFastSerialization. A subclass therefore only declares public fields and
 * inherits the stream format. Read fills an existing instance, so the caller creates the right
 * subclass first and then reads into it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace Zensator
{
    /// <summary>
    /// With MemberSerialization.OptIn, Newtonsoft.Json serializes only members explicitly marked
    /// for JSON.
    /// </summary>
    [Serializable, JsonObject(MemberSerialization.OptIn)]
    [JSerializable( eSerializeFlags.AllFields )]
    public class JNetData : ICloneable
    {
        /// <summary>
        /// The attribute targets the auto-property's backing field, keeping Guid out of
        /// [Serializable] binary formatting. JSerializeField keeps it in JFastSerialization's
        /// stream, whose AllFields does not reach a base class's private backing field.
        /// </summary>
        [field: NonSerialized]
        [JSerializeField]
        public virtual long Guid { get; set; }
        /// <summary>
        /// MemberwiseClone is shallow, so reference fields such as a user's Slot and SlotDatas stay
        /// shared between the copy and the original.
        /// </summary>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        public virtual void Read(BinaryReader reader)
        {
            // Passing the runtime type lets the fields declared by a subclass be read into this
            // same instance.
            JFastSerialization.Deserialize(reader, this.GetType(), this);
        }

        public virtual void Write(BinaryWriter writer)
        {
            JFastSerialization.Serialize(writer, this);
        }
    }

    #region Scene
    [Serializable]
    public class JNetData_Scene : JNetData
    {
        public string Name;
        public eSceneType SceneType;
        public string UnitySceneName;

        public DateTime StartTime;
    }
    #endregion

    #region Server
    [Serializable]
    public class JNetData_ServerInfo : JNetData
    {
        public long ServerID = 0;
        public eServerType ServerType;

        public string ServerName = "";
        public string ServerIp = "";
        public int ServerPort = 0;

        public int Channel = 0;
        public string FieldName;

        public int MaxUserCount = 10000;

        public eServerOpenState ServerOpenState;
    }
    #endregion
    #region User
    [Serializable]
    public class JNetData_UserBase : JNetData
    {
        public long UserID = 0;
        public eLoginType LoginType;
        public string Name;//Character name

        public string EMail;
        public string LoginID;
        public string Password;
        public string Password2;//추가 비번

        public string Nickname;

        public DateTime SignUpDate;
        public DateTime LastLoginDate;
        public string AuthorizeTokenValue;

        public long LastLoginRoomID = 0;

        public long LastSelectedHeroGuid = 0;

        public JNetData_UserSlot Slot;
        public List<JNetData_CharacterSlotData> SlotDatas;

        /// <summary>
        /// For user records, Guid reads and writes UserID, so the two values can never differ.
        /// </summary>
        public override long Guid { get { return UserID; } set { UserID = value; } }
    }

    [Serializable]
    public class JNetData_UserSlot
    {
        public int UseSlot = 0;
        public int MaxSlot = 4;
        public int AddSlot = 3;//slot 추가시 plus
        public int LockSlot = 1;
    }
    [Serializable]
    public class JNetData_CharacterSlotData
    {
        public string CharacterName;
        public string MapName;
        public int Lv;
        public int ClassID = 0;
    }
    #endregion User

    #region Chat
    public class JNetData_Chat : JNetData
    {
        public long UserGuid = 0;
        public string Name;
        public eChatUserType ChatUserType;
        public int ChatType = 0;
        public string ChatMessage;
    }
    #endregion    
}
