/*
 * Holds the client's copy of server-sent data: the user, settings, records, the local avatar's
 * detail, guard avatars, chat, friends, mail, field and server info, guild, store items and
 * quests. Convenience properties read through NetUser and NetMyAvatarDetail, so those must be set
 * before the properties are read. Find, Exist and guard helpers run linear LINQ scans over the
 * lists. JNetData_LobbyCharacter is a serializable lobby entry whose avatar data info is looked up
 * lazily by key.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zensator.Game
{
    [System.Serializable]
    public class JNetData_LobbyCharacter
    {
        public int Trophy;
        public long HeroID;
        public int AvatarKey;
        /// <summary>
        /// Serialized defaults apply when the data omits them: level 1, rank "S" and point 1.
        /// </summary>
        public int Level = 1;
        public string Rank = "S";
        public int Point = 1;
        public bool Lock;

        /// <summary>
        /// NonSerialized keeps the cached lookup out of serialized data, so it is always rebuilt
        /// from AvatarKey.
        /// </summary>
        [System.NonSerialized]
        protected JDataInfo_Avatar _dataInfo;

        public JDataInfo_Avatar DataInfo_Avatar
        {
            get
            {
                // A null lookup result is not cached, so the search repeats on each read until it
                // finds an entry; the setter can override the cache directly.
                if (_dataInfo == null)
                    _dataInfo = JGameDataInfoManager.FindAvatar(AvatarKey);
                return _dataInfo;
            }
            set => _dataInfo = value;
        }
    }

    public class JNetDataCenter
    {
        public static JNetDataCenter ClientInstance;

        public JGameInstance GameInstance { get; set; }

        public JNetData_User NetUser;
        public JNetData_GameSetting NetGameSetting = new JNetData_GameSetting();
        public JNetData_LearningState NetLearningState = new JNetData_LearningState();
        public JNetData_UserRecord NetUserRecord = new JNetData_UserRecord();

        public JNetData_School NetSchoolClass;

        /// <summary>
        /// The default detail starts with a 20-entry quick slot array of nulls.
        /// </summary>
        public JNetData_AvatarDetail NetMyAvatarDetail = new JNetData_AvatarDetail()
        {
            QuickSlots = new JNetData_QuickSlot[20]
        };

        public List<JNetData_AvatarDetail> NetAvatarDetails = new List<JNetData_AvatarDetail>();
        public List<JNetData_AvatarDetail> NetGuardAvatars = new List<JNetData_AvatarDetail>();
        public List<JNetData_Talk> NetTalks = new List<JNetData_Talk>();
        public List<JNetData_Friend> NetFriends = new List<JNetData_Friend>();
        public List<JNetData_Mail> NetMails = new List<JNetData_Mail>();

        public JNetData_Field NetField;
        public JNetData_ServerInfo NetFieldServer;
        public JNetData_ServerInfo[] NetServers = null;

        public JNetData_Guild NetMyGuild = new JNetData_Guild();

        public List<JNetData_StoreItem> StoreItems = new List<JNetData_StoreItem>();

        public List<JNetData_Quest> Quests = new List<JNetData_Quest>();

        /// <summary>
        /// Throws if GameInstance is unset; GuildSystem, by contrast, yields null when there is no
        /// avatar.
        /// </summary>
        public JAvatar MyAvatar => GameInstance.MyAvatar;
        public JGuildSystem GuildSystem => MyAvatar?.GuildSystem;
        /// <summary>
        /// These three read through NetUser, which has no default and must be assigned first.
        /// </summary>
        public long UserID => NetUser.UserID;
        public long SchoolClassID => NetUser.SchoolClassID;
        public string UserName => NetUser.Nickname;

        /// <summary>
        /// These properties proxy into NetMyAvatarDetail, so SetMyAvatar swaps all of them at once,
        /// including the quick slot array.
        /// </summary>
        public JNetData_Avatar NetMyAvatar
        {
            get => NetMyAvatarDetail.Avatar;
            set => NetMyAvatarDetail.Avatar = value;
        }

        public JNetData_ItemInventory NetItemInventory
        {
            get => NetMyAvatarDetail.ItemInventory;
            set => NetMyAvatarDetail.ItemInventory = value;
        }

        public JNetData_SkillInventory NetSkillInventory
        {
            get => NetMyAvatarDetail.SkillInventory;
            set => NetMyAvatarDetail.SkillInventory = value;
        }

        public JNetData_QuickSlot[] NetQuickSlots
        {
            get => NetMyAvatarDetail.QuickSlots;
            set => NetMyAvatarDetail.QuickSlots = value;
        }

        public int MyAvatarKey => NetMyAvatar.AvatarKey;
        public int MyAvatarLevel => NetMyAvatar.Level;
        public long MyAvatarID => NetMyAvatar.AvatarID;
        public string MyAvatarName => NetMyAvatar.AvatarName;

        public int MyAvatarFlag
        {
            get => NetMyAvatar.MaskFlags;
            set => NetMyAvatar.MaskFlags = value;
        }

        public bool IsMyAvatarIntruder => JBitMask.IsMaskSet(MyAvatarFlag, (int)eAvatarStatusFlag.INTRUDER);
        public bool IsMyAvatarObserver => JBitMask.IsMaskSet(MyAvatarFlag, (int)eAvatarStatusFlag.OBSERVER);

        public JNetDataCenter(JGameInstance gameInstance)
        {
            GameInstance = gameInstance;

            // Each Talk event appends to NetTalks, and this constructor contains no matching
            // unregister.
            JEventHandler.RegisterEvent<JNetData_Talk>("OnNetEvent_Talk", (netdata) => { NetTalks.Add(netdata); });
        }

        public void SetMyAvatarSpeed(int iMoveSpeed, int iAttackSpeed)
        {
            // Writes into the avatar's base stat; NetMyAvatar and its BaseStat must be non-null.
            NetMyAvatar.BaseStat.MSP = iMoveSpeed;
            NetMyAvatar.BaseStat.ASP = iAttackSpeed;
        }

        public bool IsMyAvatarSetFlag(eAvatarStatusFlag flag)
        {
            return JBitMask.IsMaskSet(MyAvatarFlag, (int)flag);
        }

        public void SetMyAvatar(JNetData_AvatarDetail netAvatarDetail)
        {
            NetMyAvatarDetail = netAvatarDetail;
        }

        public JNetData_AvatarDetail FindGuardAvatar(long avatarID)
        {
            // Returns null when nothing matches and the first entry when IDs repeat; any entry
            // with a null Avatar throws here.
            return NetGuardAvatars.FirstOrDefault(a => a.Avatar.AvatarID == avatarID);
        }

        public JNetData_AvatarDetail FindGuardAvatarByKey(int avatarKey)
        {
            return NetGuardAvatars.FirstOrDefault(a => a.AvatarKey == avatarKey);
        }

        public JNetData_AvatarDetail GetMyGuardAvatar(int index)
        {
            // The ID at the given index of NetUser.GuardAvatarIDs is resolved against
            // NetGuardAvatars.
            return FindGuardAvatar(NetUser.GuardAvatarIDs.Get(index));
        }

        public JNetData_AvatarDetail[] GetMyGuardAvatars()
        {
            // Always returns two entries for indexes 0 and 1, and either entry can be null when no
            // guard avatar matches.
            return new[] { GetMyGuardAvatar(0), GetMyGuardAvatar(1) };
        }

        public bool ExistGuardAvatar(int avatarKey)
        {
            return NetGuardAvatars.Any(a => a.AvatarKey == avatarKey);
        }

        public bool IsSelectedMyGuardAvatar(long avatarID)
        {
            // True only when the ID appears in the user's guard list, whether or not
            // NetGuardAvatars holds that avatar's detail.
            return NetUser.GuardAvatarIDs.Any((m) => m == avatarID);
        }

        public JNetData_Quest FindQuest(int questKey)
        {
            // Returns the first quest with the key, or null when there is none.
            return Quests.FirstOrDefault(m => m.QuestKey == questKey);
        }

        public bool ExistQuest(int questKey)
        {
            return Quests.Any(m => m.QuestKey == questKey);
        }
    }
}
