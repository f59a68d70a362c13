/*
 * Answers the game client's web requests in process, from data held in static fields, and replies
 * in the same JSON shape as the content server. InitializeTestNetDatas must run before OnMessage
 * because most handlers read NetUser, NetAvatars[0], NetGuild or the other seeded objects.
 * OnMessage switches on the "Group/Action" name and reads its arguments from the JSON body or from
 * parameters[1], [3] or [5]. Some actions change the shared lists; each reply is built by Result
 * as a status followed by an optional payload. The Make* helpers build both the seeded objects and
 * the objects that handlers return. The two player-avatar builders hand equipment and quick-slot
 * setup to selectItem and registerQuickSlots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// All state lives in static fields, so every instance of this handler and every static helper
    /// reads and changes the same data.
    /// </summary>
    public class JVirtualContentServer : Zensator.Network.ICustomWebMessageHandler
    {
        /// <summary>
        /// 테스트용 유저 데이타 
        /// </summary>
        public static JNetData_User NetUser;

        /// <summary>
        /// 테스트용 아바타 데이타 
        /// </summary>
        public static List<JNetData_AvatarDetail> NetAvatars = new List<JNetData_AvatarDetail>();
        /// <summary>
        /// AI-controlled avatars built by MakeGuardAvatar; Avatar/NewGuardAvatar appends to this
        /// list and Avatar/ListGuardAvatar returns all of it, whatever user id the request names.
        /// </summary>
        public static List<JNetData_AvatarDetail> NetGuardAvatars = new List<JNetData_AvatarDetail>();

        /// <summary>
        /// 테스트용 친구 데이타 
        /// </summary>
        public static List<JNetData_Friend> NetFriends = new List<JNetData_Friend>();

        /// <summary>
        /// 테스트용 친구찾기 데이타 
        /// </summary>
        public static List<JNetData_Friend> NetFindFriends = new List<JNetData_Friend>();

        /// <summary>
        /// 테스트용 우편 데이타 
        /// </summary>
        public static List<JNetData_Mail> NetMails = new List<JNetData_Mail>();

        /// <summary>
        /// 테스트용 필드 데이타 
        /// </summary>
        public static JNetData_Field NetField;

        /// <summary>
        /// 테스트용 퀘스트 데이타 
        /// </summary>
        public static List<JNetData_Quest> NetQuests = new List<JNetData_Quest>();

        /// <summary>
        /// 테스트용 유저 기록, 퀴즈 데이타
        /// </summary>
        public static JNetData_UserRecord NetUserRecord;
        /// <summary>
        /// Read by Quiz/RandomQuiz, which takes entries from the front in stored order, and by
        /// Quiz/CheckAnswer, which looks an entry up by QuizID.
        /// </summary>
        public static List<JNetData_Quiz> NetQuizzes = new List<JNetData_Quiz>();

        /// <summary>
        /// 테스트용 필드 서버 데이타 
        /// </summary>
        public static JNetData_ServerInfo NetServerInfo;

        /// <summary>
        /// 테스트용 길드 데이타 
        /// </summary>
        public static JNetData_Guild NetGuild;

        /// <summary>
        /// 테스트용 상점 데이타
        /// </summary>
        public static List<JNetData_StoreItem> StoreItems = new List<JNetData_StoreItem>();

        /// <summary>
        /// 테스트용 게임방 데이타
        /// </summary>
        public static JNetData_GameRoom NetGameRoom;
        /// <summary>
        /// The only school class: MakeNetUser stamps it on the user, SchoolClass/GetOrNew returns
        /// it for any school, grade and class, and SchoolClass/Get answers NotFound for any other
        /// id.
        /// </summary>
        public static long SchoolClassID = 1;

        /// <summary>
        /// These properties read through the running client on every access and cache nothing. If
        /// AppInstance is not a JGameInstance, GameInstance is null and GameMode, CurrentField and
        /// ClientCamera throw NullReferenceException; ClientCamera is null only when GameMode
        /// itself is null.
        /// </summary>
        public static JGameClientRoot GameClientRoot => JGameClientRoot.Instance;
        public static JUser MyUser => GameClientRoot.MyUser;
        public static JAppInstance AppInstance => MyUser.AppInstance;
        public static JGameInstance GameInstance => AppInstance as JGameInstance;
        public static JGameMode GameMode => GameInstance.GameMode;
        public static JFieldScene CurrentField => GameInstance.CurrentField;
        public static JClientCamera ClientCamera => GameMode?.ClientCamera;
        public static JFieldPhysics FieldPhysics => CurrentField.FieldPhysics;
        public static bool UsingContentServer => GameClientRoot.UsingContentServer;
        /// <summary>
        /// The first entry of NetAvatars, so reading it throws ArgumentOutOfRangeException until
        /// InitializeTestNetDatas has added avatars. Every Item and Skill handler works on this
        /// avatar's inventories, whatever avatar id the request carries.
        /// </summary>
        public static JNetData_AvatarDetail NetMyAvatar => NetAvatars[0];

        /// <summary>
        /// 테스트용 데이타 생성
        /// 2023-10-26 
        /// </summary>
        public virtual void InitializeTestNetDatas()
        {
            // The login id "a" also becomes the nickname, name and password; Authentication/Login
            // and LoadUserData later overwrite the nickname, name and login id but keep the
            // UserID. Every list below is appended to, so a second call to this method adds a
            // second set of entries while the single-object fields are replaced.
            NetUser = MakeNetUser("a");

            // Order matters: the avatar from MakeTestAvatar1 becomes NetAvatars[0], so it is both
            // the active avatar and NetMyAvatar, while the second avatar is only listed.
            NetAvatars.Add(MakeTestAvatar1(NetUser.UserID));
            NetAvatars.Add(MakeTestAvatar2(NetUser.UserID));

            // Four guard avatars for the user, built from the given avatar keys; the same key may
            // appear more than once in this list.
            NetGuardAvatars.Add(MakeGuardAvatar(NetUser.UserID, 22000002));
            NetGuardAvatars.Add(MakeGuardAvatar(NetUser.UserID, 22000003));
            NetGuardAvatars.Add(MakeGuardAvatar(NetUser.UserID, 22000002));
            NetGuardAvatars.Add(MakeGuardAvatar(NetUser.UserID, 22000002));

            // AvatarID was set to a new unique id by MakeTestAvatar1, so the user's active avatar
            // and NetMyAvatar are the same object.
            NetUser.ActiveAvatarID = NetAvatars[0].Avatar.AvatarID;

            var activeAvaatar = NetAvatars[0].Avatar;

            // MakeNetFriend takes the user side first and the friend side second. These four rows
            // put the logged-in user on the user side: three are in state Friend and one is in
            // state Request. The fifth row swaps the sides, so there the logged-in user is the
            // FriendID.
            NetFriends.Add(MakeNetFriend(NetUser.UserID, NetUser.Nickname, activeAvaatar.AvatarKey, eUserFriendState.Friend, JUniqueID.NewID(), "TestFriend1", 21000001));
            NetFriends.Add(MakeNetFriend(NetUser.UserID, NetUser.Nickname, activeAvaatar.AvatarKey, eUserFriendState.Friend, JUniqueID.NewID(), "TestFriend2", 21000002));
            NetFriends.Add(MakeNetFriend(NetUser.UserID, NetUser.Nickname, activeAvaatar.AvatarKey, eUserFriendState.Friend, JUniqueID.NewID(), "TestFriend3", 21000001));
            NetFriends.Add(MakeNetFriend(NetUser.UserID, NetUser.Nickname, activeAvaatar.AvatarKey, eUserFriendState.Request, JUniqueID.NewID(), "TestFriend4", 21000002));
            NetFriends.Add(MakeNetFriend(JUniqueID.NewID(), "TestFriend5", 21000001, eUserFriendState.Request, NetUser.UserID, NetUser.Nickname, activeAvaatar.AvatarKey));

            // Find-friend rows have an empty user side (id 0, empty name, key 0) and state None;
            // UserFriend/FindFriends filters them by FriendNickname, and Mail/NewMail can resolve
            // a receiver from them.
            NetFindFriends.Add(MakeNetFriend(0, "", 0, eUserFriendState.None, JUniqueID.NewID(), "TestFriend11", 21000001));
            NetFindFriends.Add(MakeNetFriend(0, "", 0, eUserFriendState.None, JUniqueID.NewID(), "TestFriend12", 21000002));

            // MakeNetMail takes the sender first and the receiver second, so the first three mails
            // are sent to the user and the fourth is sent by the user. Only the third passes a
            // nonzero itemID and carries a mail item, so Mail/RemoveAll leaves that one in place.
            NetMails.Add(MakeNetMail(JUniqueID.NewID(), "TestUser1", 21000001, NetUser.UserID, NetUser.Name, activeAvaatar.AvatarKey, "안녕~", 0));
            NetMails.Add(MakeNetMail(JUniqueID.NewID(), "TestUser2", 21000002, NetUser.UserID, NetUser.Name, activeAvaatar.AvatarKey, "헬로우~", 0));
            NetMails.Add(MakeNetMail(JUniqueID.NewID(), "TestUser3", 21000001, NetUser.UserID, NetUser.Name, activeAvaatar.AvatarKey, "아이템~", 1));
            NetMails.Add(MakeNetMail(NetUser.UserID, NetUser.Name, activeAvaatar.AvatarKey, JUniqueID.NewID(), "TestUser4", 21000002, "안녕~", 0));

            // Quest keys 1 to 4, each given a new QuestID, which Quest/Update later matches on.
            NetQuests.Add(MakeNetQuest(NetUser.UserID, 1, eQuestType.Mission, "퀘스트1", "설명 설명~~1"));
            NetQuests.Add(MakeNetQuest(NetUser.UserID, 2, eQuestType.Mission, "퀘스트2", "설명 설명~~2"));
            NetQuests.Add(MakeNetQuest(NetUser.UserID, 3, eQuestType.Normal, "업적1", "설명 설명~~3"));
            NetQuests.Add(MakeNetQuest(NetUser.UserID, 4, eQuestType.Normal, "업적2", "설명 설명~~4"));

            // The guild lists the user as one of its two members, so Guild/ChangeMemberState can
            // find the user's UserID.
            NetGuild = MakeNetGuild(NetUser.UserID);

            // Starts with only its id and user. Avatar/UpdateLevel and User/UpdateGold return it,
            // and User/UpdateUserRecord replaces it.
            NetUserRecord = new JNetData_UserRecord() { UserRecordID = JUniqueID.NewID(), UserID = NetUser.UserID };
            // Answer is the number of the right view, from 1.
            NetQuizzes.Add(new JNetData_Quiz() { QuizID = JUniqueID.NewID(), Grade = 1, QuizType = eQuizType.Normal,
                                                 Question = "1 + 1 = ?", Views = new[] { "1", "2", "3", "4" }, Answer = 2 });
            // Answer 2 picks the second view, "6", for 2 x 3.
            NetQuizzes.Add(new JNetData_Quiz() { QuizID = JUniqueID.NewID(), Grade = 1, QuizType = eQuizType.Normal,
                                                 Question = "2 x 3 = ?", Views = new[] { "5", "6", "8", "9" }, Answer = 2 });

            // The server info is made first so that its ServerID, 1, becomes the field's
            // ServerInfoID. The game room builds its own server info, keyed by the room's Guid.
            NetServerInfo = MakeNetFieldServer(1);
            NetField = MakeNetField(NetServerInfo.ServerID);
            NetGameRoom = MakeNetGameRoom();

            // The store list is taken from the Item data table as it stands when this runs;
            // because entries are appended, a second run lists every row twice, numbered after the
            // first set.
            InitStoreNetItems();
        }

        /// <summary>
        /// This answers each request by its "Group/Action" name with ready-made data. Most handlers
        /// read their argument from parameters[1], so callers must pass at least two elements
        /// there. A failed TryParse leaves the value at 0, and most of these parsed values are not
        /// used to pick the response. Names with no case fall through to a log line and the error
        /// status "NotImplemented:" plus the name.
        /// </summary>
        public virtual string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters)
        {
            /// 리스폰스에 들어갈 상태값 문구
            string status = "";

            // Names are matched exactly and case-sensitively. Every case returns, so only an
            // unmatched name reaches the NotImplemented reply. status stays "" throughout; a
            // handler that fails passes its own status, such as "NotFound", straight to Result.
            switch (method_name)
            {
                #region Authentication
                // Any password is accepted. The single NetUser is renamed to the requested login
                // id and returned, so every login yields the same UserID.
                case "Authentication/Login":
                    {
                        var input = json.FromJsonAnonymousType(new
                        {
                            LoginID = "",
                            Password = ""
                        });

                        // The chained assignment runs right to left, so LoginID, Name and Nickname
                        // all end up holding input.LoginID.
                        NetUser.Nickname = NetUser.Name = NetUser.LoginID = input.LoginID;
                        return Result(status, NetUser);
                    }
                // json is cast straight to JNetData_User, so the caller must pass that object
                // rather than a JSON string, or the cast throws InvalidCastException. The user is
                // echoed back and not stored.
                case "Authentication/SignUp":
                    {
                        var netInput = (JNetData_User)json;
                        return Result(status, netInput);
                    }
                // Same handling as Authentication/Login: the one NetUser is renamed and returned.
                case "Authentication/LoadUserData":
                    {
                        var input = json.FromJsonAnonymousType(new
                        {
                            LoginID = "",
                            Password = ""
                        });
                        NetUser.Nickname = NetUser.Name = NetUser.LoginID = input.LoginID;
                        return Result(status, NetUser);
                    }
                case "Authentication/SecondPassword":
                    {
                        // parameters[1] is read, so the array needs at least two elements, but any
                        // value is answered with success.
                        var secondPassword = parameters[1];
                        return Result(status);
                    }
                // The ID and email checks answer success, [""], for any input.
                case "Authentication/SignUpCheckID":
                    {
                        return Result(status);
                    }
                case "Authentication/SignUpCheckEmail":
                    {
                        return Result(status);
                    }
                #endregion

                #region Avatar
                // The built avatar is returned but not added to NetAvatars, so Avatar/List and
                // Avatar/GetAvatar do not show it afterwards.
                case "Avatar/New":
                    {
                        // The client posts the new avatar's fields (JNetData_NewAvatar) as they are.
                        var input = new
                        {
                            NewAvatar = JUtil.FromJsonAnonymousType(json, new JNetData_NewAvatar()),
                        };
                        // Key 21000001 picks the first template and any other key picks the
                        // second; the name and the key are the ones requested.
                        JNetData_AvatarDetail avatarDetail = input.NewAvatar.AvatarKey == 21000001 ? MakeTestAvatar1(input.NewAvatar.UserID) : MakeTestAvatar2(input.NewAvatar.UserID);
                        avatarDetail.Avatar.AvatarName = input.NewAvatar.Name;
                        avatarDetail.Avatar.AvatarKey = input.NewAvatar.AvatarKey;
                        return Result(status, avatarDetail);
                    }
                case "Avatar/Remove":
                    {
                        return Result(status);
                    }
                // The parsed userID does not narrow the reply; every avatar in NetAvatars is
                // returned.
                case "Avatar/List":
                    {
                        long userID;
                        long.TryParse(parameters[1], out userID);
                        return Result(status, NetAvatars);
                    }
                // Returns only the Avatar part of the match; Avatar/GetAvatarDetail returns the
                // whole detail with inventories and quick slots. A non-numeric id parses to 0 and
                // is looked up as 0.
                case "Avatar/GetAvatar":
                    {
                        long avatarID;
                        long.TryParse(parameters[1], out avatarID);

                        var avatarDetail = NetAvatars.FirstOrDefault(a => a.Avatar.AvatarID == avatarID);
                        if (avatarDetail == null)
                            return Result("NotFound");
                        return Result(status, avatarDetail.Avatar);
                    }
                case "Avatar/GetAvatarDetail":
                    {
                        long avatarID;
                        long.TryParse(parameters[1], out avatarID);
                        var avatarDetail = NetAvatars.FirstOrDefault(a => a.Avatar.AvatarID == avatarID);
                        if (avatarDetail == null)
                            return Result("NotFound");
                        return Result(status, avatarDetail);
                    }
                // The user id comes from parameters[1] and the avatar key from parameters[3], so
                // the array needs at least four elements. The new avatar is kept in
                // NetGuardAvatars.
                case "Avatar/NewGuardAvatar":
                    {
                        long userID;
                        long.TryParse(parameters[1], out userID);
                        int avatarKey;
                        int.TryParse(parameters[3], out avatarKey);

                        var avatarDetail = MakeGuardAvatar(userID, avatarKey);
                        NetGuardAvatars.Add(avatarDetail);
                        return Result(status, avatarDetail);
                    }
                case "Avatar/RemoveGuardAvatar":
                    {
                        return Result(status);
                    }
                case "Avatar/ListGuardAvatar":
                    {
                        long userID;
                        long.TryParse(parameters[1], out userID);
                        return Result(status, NetGuardAvatars);
                    }
                case "Avatar/SetGuardAvatarFormation":
                    {
                        return Result(status);
                    }
                // Reads parameters[1], [3] and [5], so the array needs at least six elements. A
                // failed parse writes 0 into Level or Exp. The avatar is changed in place in
                // NetAvatars, and the reply carries NetUserRecord rather than the avatar.
                case "Avatar/UpdateLevel":
                    {
                        long avatarID;
                        long.TryParse(parameters[1], out avatarID);
                        int level, exp;
                        int.TryParse(parameters[3], out level);
                        int.TryParse(parameters[5], out exp);
                        var avatarDetail = NetAvatars.FirstOrDefault(a => a.Avatar.AvatarID == avatarID);
                        if (avatarDetail == null)
                            return Result("NotFound");
                        avatarDetail.Avatar.Level = level;
                        avatarDetail.Avatar.Exp = exp;
                        return Result(status, NetUserRecord);
                    }
                #endregion

                #region Field

                // Every field request returns the one NetField made at startup, whatever class or
                // avatar is named.
                case "Field/New":
                    {
                        var input = json.FromJsonAnonymousType(new
                        {
                            SchoolClassID = 0L,
                            ActiveAvatarID = 0L
                        });
                        return Result(status, NetField);
                    }
                case "Field/EnterUser":
                    {
                        // 더미 데이타 
                        return Result(status, NetField);
                    }
                // These two answer success with no payload and change nothing.
                case "Field/UpdateFieldState":
                    {
                        return Result(status);
                    }
                case "Field/BattleMaching":
                    {
                        return Result(status);
                    }
                // The parsed fieldID does not choose the reply; NetField is returned.
                case "Field/Get":
                    {
                        long fieldID;
                        long.TryParse(parameters[1], out fieldID);
                        return Result(status, NetField);
                    }

                #endregion
                #region FieldServer
                // NetServerInfo is returned for any ServerID.
                case "FieldServer/Get":
                    {
                        long ServerID;
                        long.TryParse(parameters[1], out ServerID);
                        return Result(status, NetServerInfo);
                    }
                #endregion

                #region GameRoom
                // Returns the current NetGameRoom. After GameRoomList/Remove this is null, and
                // Result then sends the status alone, [""].
                case "GameRoom/StartRoom":
                    {
                        var input = json.FromJsonAnonymousType(new
                        {
                            ActiveAvatarID = 0L
                        });
                        return Result(status, NetGameRoom);
                    }
                // The user is not taken out of NetGameRoom.Users here, so a later UserList still
                // shows them.
                case "GameRoom/Leave":
                    {
                        var input = json.FromJsonAnonymousType(new
                        {
                            ActiveAvatarID = 0L
                        });
                        return Result(status);
                    }
                case "GameRoom/UserList":
                    {
                        // The room's users (the one test room).
                        return Result(status, NetGameRoom?.Users ?? new List<JNetData_GameRoomUser>());
                    }
                #endregion

                #region GameRoomList
                case "GameRoomList/List":
                    {
                        // The one test room, while it is not removed.
                        return Result(status, NetGameRoom == null ? new List<JNetData_GameRoomBase>() : new List<JNetData_GameRoomBase> { NetGameRoom });
                    }
                // With no room, the reply is ["noroom"], built directly in the same one-element
                // shape as a status-only Result. Otherwise addRoomUser adds the user, at most
                // once, before the room is returned.
                case "GameRoomList/JoinRoom":
                    {
                        var input = json.FromJsonAnonymousType(new
                        {
                            ActiveAvatarID = 0L
                        });
                        if (NetGameRoom == null)
                            return JUtil.ToJson(new object[] { "noroom" });
                        addRoomUser();
                        return Result(status, NetGameRoom);
                    }
                // A new room with a new Guid replaces any current one, so the users of the
                // previous room go with it.
                case "GameRoomList/Make":
                    {
                        // The made room, with the name and map asked for, is the test room; its maker is in it.
                        var input = json.FromJsonAnonymousType(new
                        {
                            RoomName = "",
                            MapName = ""
                        });
                        NetGameRoom = MakeNetGameRoom();
                        NetGameRoom.RoomName = input.RoomName;
                        NetGameRoom.MapName = input.MapName;
                        addRoomUser();
                        return Result(status, NetGameRoom);
                    }
                // The room id is taken from the last element, not from parameters[1], and an empty
                // array throws IndexOutOfRangeException. An id that does not match the current
                // room still answers success.
                case "GameRoomList/Remove":
                    {
                        long roomID;
                        long.TryParse(parameters[parameters.Length - 1], out roomID);
                        if (NetGameRoom != null && NetGameRoom.Guid == roomID)
                            NetGameRoom = null;
                        return Result(status);
                    }

                #endregion

                #region Item
                // The whole list, in the order InitStoreNetItems built it.
                case "Item/GetStoreItems":
                    {
                        return Result(status, StoreItems);
                    }
                // An unknown id leaves storeItem null, so the reply is the status-only [""] and
                // not "NotFound".
                case "Item/GetStoreItem":
                    {
                        long storeItemID;
                        long.TryParse(parameters[1], out storeItemID);
                        JNetData_StoreItem storeItem = StoreItems.FirstOrDefault(a => a.StoreItemID == storeItemID);
                        return Result(status, storeItem);
                    }
                // A StoreItemID that is not in StoreItems answers NotFound. Gold is left
                // unchanged, and the requested ItemCount is copied onto the new item as sent.
                case "Item/Buy":
                    {
                        var input = json.FromJsonAnonymousType(new
                        {
                            ActiveAvatarID = 0L, // 인벤토리 체크용
                            StoreItemID = 0L, // 구매 목록 
                            ItemCount = 0L, // 아이템 수량
                        });

                        // The reply is a new item of the store item's key and the count bought,
                        // put in the active avatar's storage, which gives its slot.
                        var storeItem = StoreItems.FirstOrDefault(a => a.StoreItemID == input.StoreItemID);
                        if (storeItem == null)
                            return Result("NotFound");
                        JNetData_Item item = new()
                        {
                            ItemID = JUniqueID.NewID(),
                            ItemKey = storeItem.ItemKey,
                            ItemCount = input.ItemCount,
                        };
                        NetMyAvatar.ItemInventory.AddStorageItem(item);
                        return Result(status, item);
                    }
                // Only storage items can be sold: an equipped item's id answers NotFound. The long
                // count is cast to int before removal.
                case "Item/Sell":
                    {
                        var input = json.FromJsonAnonymousType(new
                        {
                            ActiveAvatarID = 0L,
                            ItemID = 0L,
                            ItemCount = 0L
                        });
                        if (NetMyAvatar.ItemInventory.FindStorageItem(input.ItemID) == null)
                            return Result("NotFound");
                        NetMyAvatar.ItemInventory.RemoveStorageItem(input.ItemID, (int)input.ItemCount);
                        return Result(status);
                    }
                // Neither inventory case builds anything: both return NetMyAvatar's item
                // inventory, whatever id they parse.
                case "Item/NewItemInventory":
                    {
                        long userID;
                        long.TryParse(parameters[1], out userID);
                        return Result(status, NetMyAvatar.ItemInventory);
                    }
                case "Item/GetItemInventory":
                    {
                        long avatarID;
                        long.TryParse(parameters[1], out avatarID);
                        return Result(status, NetMyAvatar.ItemInventory);
                    }
                // The item goes to NetMyAvatar whatever AvatarID names. In the gold branch the
                // built item is still returned, with a fresh ItemID that is stored nowhere.
                case "Item/AddStorageItem":
                    {
                        var input = json.FromJsonAnonymousType(new
                        {
                            AvatarID = 0L,
                            ItemKey = 0,
                            Count = 0,
                            SocketStateCount = 0,
                            ElementalStateCount = 0,
                        });
                        JNetData_Item item = new()
                        {
                            ItemID = JUniqueID.NewID(),
                            ItemKey = input.ItemKey,
                            ItemCount = input.Count
                        };
                        // Gold is the user's, not an item in storage (as the client counts it).
                        if (input.ItemKey == JGameBase.GoldItemKey)
                            NetUser.Gold += input.Count;
                        else
                            NetMyAvatar.ItemInventory.AddStorageItem(item);
                        return Result(status, item);
                    }
                // Storage is searched before equipped items, so this also finds an item that is
                // equipped.
                case "Item/GetStorageItem":
                    {
                        long itemID;
                        long.TryParse(parameters[1], out itemID);
                        var item = NetMyAvatar.ItemInventory.FindStorageItem(itemID) ?? NetMyAvatar.ItemInventory.FindEquipItem(itemID);
                        if (item == null)
                            return Result("NotFound");
                        return Result(status, item);
                    }
                // Item id from parameters[1] and count from parameters[3]; a failed count parse
                // passes 0 to RemoveStorageItem.
                case "Item/RemoveStorageItem":
                    {
                        long itemID;
                        long.TryParse(parameters[1], out itemID);
                        int itemCount;
                        int.TryParse(parameters[3], out itemCount);
                        if (NetMyAvatar.ItemInventory.FindStorageItem(itemID) == null)
                            return Result("NotFound");
                        NetMyAvatar.ItemInventory.RemoveStorageItem(itemID, itemCount);
                        return Result(status);
                    }
                // The cast item is echoed back; the inventory is not changed.
                case "Item/UpdateEquipItemSlot":
                    {
                        var input = (JNetData_Item)json;
                        return Result(status, input);
                    }
                // The item is found the same way as in Item/GetStorageItem and returned unchanged.
                case "Item/Reinforce":
                    {
                        var itemID = json.FromJsonAnonymousType(new
                        {
                            ItemID = 0L,
                        }).ItemID;
                        var item = NetMyAvatar.ItemInventory.FindStorageItem(itemID) ?? NetMyAvatar.ItemInventory.FindEquipItem(itemID);
                        if (item == null)
                            return Result("NotFound");
                        return Result(status, item);
                    }

                #endregion

                #region UserFriend
                // Every row is returned, including the rows where the user is on the friend side
                // and the rows still in state Request.
                case "UserFriend/GetFriends":
                    {
                        long userID;
                        long.TryParse(parameters[1], out userID);
                        return Result(status, NetFriends);
                    }
                case "UserFriend/RequestFriend":
                    {
                        var netInput = (JNetData_Friend)json;

                        // The friend is matched by FriendID only. A match has its State changed in
                        // the shared list, so later GetFriends calls see the change. No match is
                        // a new request, added to the list.
                        var netFriend = NetFriends.Find(nf => nf.FriendID == netInput.FriendID);
                        if (netFriend == null)
                            NetFriends.Add(netFriend = netInput);

                        netFriend.State = eUserFriendState.Request;

                        return Result(status, netFriend);
                    }
                // Row id from parameters[1] and state name from parameters[3]. A failed
                // Enum.TryParse leaves the enum's zero value, and that value is then written to
                // the row.
                case "UserFriend/ResponseFriend":
                    {
                        long userFriendID;
                        long.TryParse(parameters[1], out userFriendID);
                        eUserFriendState value;
                        Enum.TryParse(parameters[3], out value);

                        var netFriend = NetFriends.Find(nf => nf.UserFriendID == userFriendID);
                        if (netFriend == null)
                            return Result("NotFound");

                        netFriend.State = value;

                        return Result(status, netFriend);
                    }
                // Matched by UserFriendID; the row is removed from the shared list and returned,
                // so a later GetFriends call no longer shows it.
                case "UserFriend/Remove":
                    {
                        var netInput = json.FromJsonAnonymousType(new
                        {
                            UserFriendID = 0L,
                        });
                        var netFriend = NetFriends.Find(nf => nf.UserFriendID == netInput.UserFriendID);
                        if (netFriend == null)
                            return Result("NotFound");
                        NetFriends.Remove(netFriend);
                        return Result(status, netFriend);
                    }
                // string.Contains is ordinal and case-sensitive, and a null or empty Name matches
                // every row. For example, "Friend1" matches both TestFriend11 and TestFriend12.
                case "UserFriend/FindFriends":
                    {
                        var netInput = json.FromJsonAnonymousType(new
                        {
                            MyAvatarID = 0L,
                            CurrentDeviceID = 0L,
                            Name = "",
                        });
                        return Result(status, NetFindFriends.Where(nf => nf.FriendNickname.Contains(netInput.Name ?? "")).ToList());
                    }
                // The chat's SenderID is the UserID from the request, while its SenderName is
                // NetUser.Nickname; nothing is stored.
                case "UserFriend/Talk":
                    {
                        var netInput = json.FromJsonAnonymousType(new
                        {
                            UserID = 0L,
                            Message = "",
                        });
                        return Result(status, MakeNetFriendChat(netInput.UserID, NetUser.Nickname, netInput.Message));
                    }

                #endregion

                #region Mail
                // Every mail is returned, whether the user sent it or received it.
                case "Mail/List":
                    {
                        long userID;
                        long.TryParse(parameters[1], out userID);
                        return Result(status, NetMails);
                    }
                // Nothing changes on read.
                case "Mail/Read":
                    {
                        long mailID;
                        long.TryParse(parameters[1], out mailID);
                        return Result(status);
                    }
                // Every mail with that id is removed. An unknown id, or one that failed to parse
                // as 0, still answers success.
                case "Mail/Remove":
                    {
                        long mailID;
                        long.TryParse(parameters[1], out mailID);
                        NetMails.RemoveAll(m => m.MailID == mailID);
                        return Result(status);
                    }
                // With the seeded mails and the user's id, the first, second and fourth mails are
                // removed and the third, which carries an item, stays.
                case "Mail/RemoveAll":
                    {
                        long userID;
                        long.TryParse(parameters[1], out userID);
                        // As the client does: the user's mails that hold no item go.
                        NetMails.RemoveAll(m => m.Items.Count == 0 && (m.ReceiverUserID == userID || m.SenderUserID == userID));
                        return Result(status);
                    }
                // json is cast straight to JNetData_Mail, and the mail is stored with whatever
                // MailID it already has; none is assigned here.
                case "Mail/NewMail":
                    {
                        var netInput = (JNetData_Mail)json;
                        // A receiver given by name only is one of the players the friend rows name.
                        if (netInput.ReceiverUserID == 0)
                        {
                            // NetFriends comes first in the Concat, so a name found in both lists
                            // resolves to the friend row. For example, ReceiverName "TestFriend2"
                            // takes that row's FriendID and avatar key.
                            var receiver = NetFriends.Concat(NetFindFriends).FirstOrDefault(f => f.FriendNickname == netInput.ReceiverName);
                            if (receiver == null)
                                return Result("NotFound");
                            netInput.ReceiverUserID = receiver.FriendID;
                            netInput.ReceiverAvatarKey = receiver.FriendAvatarKey;
                        }
                        NetMails.Add(netInput);
                        return Result(status, netInput);
                    }
                // The mail is echoed back; the stored copy in NetMails is not replaced.
                case "Mail/Update":
                    {
                        var netInput = (JNetData_Mail)json;
                        return Result(status, netInput);
                    }
                case "Mail/ReceiveItem":
                    {
                        long mailID;
                        long.TryParse(parameters[1], out mailID);
                        // The mail goes with its items, as the client drops it once they are taken.
                        NetMails.RemoveAll(m => m.MailID == mailID);
                        return Result(status);
                    }
                // Nothing changes and no mail is removed here.
                case "Mail/ReceiveAllItems":
                    {
                        long receiverUserID;
                        long.TryParse(parameters[1], out receiverUserID);
                        return Result(status);
                    }
                #endregion

                #region Guild
                // Both guild lookups return the one NetGuild, whatever id they parse.
                case "Guild/GetGuild":
                    {
                        long guildID;
                        long.TryParse(parameters[1], out guildID);
                        return Result(status, NetGuild);
                    }
                case "Guild/GetUserGuild":
                    {
                        long userID;
                        long.TryParse(parameters[1], out userID);
                        return Result(status, NetGuild);
                    }
                // If UserState is absent, the template's default, GuildMember, applies. The first
                // member with a matching UserID is changed in place inside NetGuild.
                case "Guild/ChangeMemberState":
                    {
                        var netInput = json.FromJsonAnonymousType(new
                        {
                            UserID = 0L,
                            UserState = eGuildUserState.GuildMember,
                        });

                        var netMember = NetGuild.Members.FirstOrDefault(m => m.UserID == netInput.UserID);
                        if (netMember == null)
                            return Result("NotFound");
                        netMember.UserState = netInput.UserState;
                        return Result(status, netMember);
                    }



                #endregion
                #region Quest
                // The requested UserID does not filter the list; every quest is returned.
                case "Quest/List":
                    {
                        var netInput = json.FromJsonAnonymousType(new
                        {
                            UserID = 0L
                        });
                        return Result(status, NetQuests);
                    }
                // The new QuestID overwrites any id the client sent, so each added quest gets its
                // own id in the list.
                case "Quest/NewQuest":
                    {
                        var netQuest = JUtil.FromJsonAnonymousType(json, new JNetData_Quest());
                        netQuest.QuestID = JUniqueID.NewID();
                        NetQuests.Add(netQuest);
                        return Result(status, netQuest);
                    }
                // The stored entry at the matching index is replaced by the new object as a whole,
                // not merged with it; an unknown QuestID answers NotFound.
                case "Quest/Update":
                    {
                        var netQuest = JUtil.FromJsonAnonymousType(json, new JNetData_Quest());
                        var index = NetQuests.FindIndex(q => q.QuestID == netQuest.QuestID);
                        if (index < 0)
                            return Result("NotFound");
                        NetQuests[index] = netQuest;
                        return Result(status, netQuest);
                    }
                #endregion

                #region Skill
                // Both names share this case and return NetMyAvatar's skill inventory; nothing is
                // created.
                case "Skill/NewSkillInventory":
                case "Skill/GetSkillInventory":
                    {
                        long ownerAvatarID;
                        long.TryParse(parameters[1], out ownerAvatarID);
                        return Result(status, NetMyAvatar.SkillInventory);
                    }
                // A level-1 skill with a new SkillID is returned, and the skill inventory is left
                // as it is.
                case "Skill/AddSkill":
                    {
                        var input = json.FromJsonAnonymousType(new
                        {
                            OwnerAvatarID = 0L,
                            SkillKey = 0,
                            SlotIndex = 0,
                        });
                        return Result(status, new JNetData_Skill() { SkillID = JUniqueID.NewID(), SkillKey = input.SkillKey, SkillLevel = 1 });
                    }
                #endregion

                #region User
                case "User/GetUserRecord":
                    {
                        long userID;
                        long.TryParse(parameters[1], out userID);
                        return Result(status, NetUserRecord);
                    }
                // The stored record is replaced by what the client sent, so later GetUserRecord
                // calls return it.
                case "User/UpdateUserRecord":
                    {
                        NetUserRecord = JUtil.FromJsonAnonymousType(json, new JNetData_UserRecord());
                        return Result(status, NetUserRecord);
                    }
                // Gold comes from parameters[3] and is set, not added to; a failed parse sets it
                // to 0. The reply carries NetUserRecord.
                case "User/UpdateGold":
                    {
                        int gold;
                        int.TryParse(parameters[3], out gold);
                        NetUser.Gold = gold;
                        return Result(status, NetUserRecord);
                    }
                #endregion

                #region SchoolClass, Quiz
                // The requested School and Grade are echoed, and Class is returned in Class1.
                case "SchoolClass/GetOrNew":
                    {
                        var input = json.FromJsonAnonymousType(new
                        {
                            School = "",
                            Grade = 0,
                            Class = 0,
                        });
                        // Every class asked for is the one class there is, SchoolClassID.
                        return Result(status, new JNetData_School() { SchoolClassID = SchoolClassID, School = input.School, Grade = input.Grade, Class1 = input.Class });
                    }
                // A failed parse gives 0, which differs from SchoolClassID (1), so the answer is
                // NotFound.
                case "SchoolClass/Get":
                    {
                        long schoolClassID;
                        long.TryParse(parameters[1], out schoolClassID);
                        if (schoolClassID != SchoolClassID)
                            return Result("NotFound");
                        return Result(status, new JNetData_School() { SchoolClassID = SchoolClassID });
                    }
                // Takes the first count quizzes in stored order. With the two seeded quizzes, a
                // count of 5 returns both, and 0, a negative number or a failed parse returns an
                // empty list.
                case "Quiz/RandomQuiz":
                    {
                        int count;
                        int.TryParse(parameters[3], out count);
                        return Result(status, NetQuizzes.Take(count).ToList());
                    }
                // With the first seeded quiz, Answer 2 gives "correct" and 3 gives "wrong"; both
                // replies carry no payload.
                case "Quiz/CheckAnswer":
                    {
                        var input = json.FromJsonAnonymousType(new
                        {
                            QuizID = 0L,
                            Answer = 0,
                        });
                        // The verdict is the status: "correct" or "wrong".
                        var quiz = NetQuizzes.FirstOrDefault(q => q.QuizID == input.QuizID);
                        if (quiz == null)
                            return Result("NotFound");
                        return Result(quiz.Answer == input.Answer ? "correct" : "wrong");
                    }
                #endregion
            }
            // An unknown method_name is logged and answered with an error status.
            Debug.Log("[NotImplemented]" + method_name);
            // The reply is status-only, for example ["NotImplemented:Shop/Refresh"].
            return Result("NotImplemented:" + method_name);
        }

        /// <summary>
        /// 테스트용 유저 데이타 생성
        /// </summary>
        /// <param name="loginId"></param>
        /// <returns></returns>
        public static JNetData_User MakeNetUser(string loginId)
        {
            // A new user starts with 1000 gold, 100 diamonds and empty Slot and SlotDatas; the
            // password equals the login id.
            return new()
            {
                UserID = JUniqueID.NewID(),
                Nickname = loginId,
                Name = loginId,
                LoginID = loginId,
                Password = loginId,
                SchoolClassID = SchoolClassID,
                Gold = 1000,
                Diamond = 100,
                Slot = new(),
                SlotDatas = new(),
            };
        }

        /// <summary>
        /// 테스트용 친구 데이타 생성 
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="friendID"></param>
        /// <returns></returns>
        public static JNetData_Friend MakeNetFriend(long userID, string userName, int userAvatarKey, eUserFriendState state, long friendID, string friendNickname, int friendAvatarKey)
        {
            // Each row gets a new UserFriendID, which is the key that UserFriend/ResponseFriend
            // and UserFriend/Remove match on; FriendID is what UserFriend/RequestFriend and
            // Mail/NewMail use.
            return new()
            {
                UserFriendID = JUniqueID.NewID(),
                UserID = userID,
                FriendID = friendID,
                UserAvatarKey = userAvatarKey,
                State = state,
                UserNickname = userName,
                FriendNickname = friendNickname,
                FriendAvatarKey = friendAvatarKey
            };
        }

        /// <summary>
        /// 테스트용 채팅 데이타 생성 
        /// </summary>
        /// <param name="friendID"></param>
        /// <param name="name"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static JNetData_Talk MakeNetFriendChat(long friendID, string name, string message)
        {
            // The given friendID becomes the chat's SenderID.
            return new()
            {
                SenderID = friendID,
                SenderName = name,
                Message = message
            };
        }

        /// <summary>
        /// Sender fields come first and receiver fields second. Every mail gets the title "Title",
        /// state Sent and the current local time as SendDate.
        /// </summary>
        public static JNetData_Mail MakeNetMail(long senderUserId, string senderName, int senderAvatarKey, long receiverUserId, string receiverName, int receiverAvatarKey, string message, long itemID)
        {
            var mail = new JNetData_Mail
            {
                MailID = JUniqueID.NewID(),
                SenderUserID = senderUserId,
                ReceiverUserID = receiverUserId,
                SenderName = senderName,
                ReceiverName = receiverName,
                SenderAvatarKey = senderAvatarKey,
                ReceiverAvatarKey = receiverAvatarKey,
                Title = "Title",
                Message = message,
                SendDate = System.DateTime.Now,
                State = eMailState.Sent,
            };

            // An itemID of 0 means no attachment; any other value adds one mail item with count 1
            // that points at that ItemID.
            if (itemID != 0)
            {
                mail.Items.Add(new()
                {
                    MailItemID = JUniqueID.NewID(),
                    MailID = mail.MailID,
                    ItemID = itemID,
                    Count = 1
                });
            }
            return mail;
        }

        /// <summary>
        /// The master fields are fixed values, not taken from userId; the given user is added as an
        /// ordinary member.
        /// </summary>
        public static JNetData_Guild MakeNetGuild(long userId)
        {
            var guild = new JNetData_Guild
            {
                GuildID = JUniqueID.NewID(),
                Name = "TestGuild",
                MasterNickname = "Master",
                MasterUserID = 1,
                GuildLevel = 1,
                GuildPoint = 100,
                GuildRank = -1,
                GuildScore = 0,
                Title = "Test Guild",
                Notice = "",
                Message = "",
                Intro = "Hello Guild",
                CreateTime = System.DateTime.Now,
                GuildOpenType = eGuildOpenType.Open,
                GuildState = eGuildState.Normal,
            };
            // Members are added after the guild is built so each one can carry guild.GuildID. The
            // second member has the fixed UserID 10.
            guild.Members.Add(new()
            {
                GuildMemberID = JUniqueID.NewID(),
                GuildID = guild.GuildID,
                UserID = userId,
                UserState = eGuildUserState.GuildMember
            });
            guild.Members.Add(new()
            {
                GuildMemberID = JUniqueID.NewID(),
                GuildID = guild.GuildID,
                UserID = 10,
                UserState = eGuildUserState.GuildMember
            });


            return guild;
        }

        // The logged-in user joins the test room once.
        static void addRoomUser()
        {
            // NetGameRoom must be non-null here: JoinRoom checks it first and Make assigns it
            // first. The Exists check by UserGuid keeps the user from being added twice.
            if (NetGameRoom.Users.Exists(u => u.UserGuid == NetUser.UserID))
                return;
            NetGameRoom.AddUser(new JNetData_GameRoomUser { UserGuid = NetUser.UserID, UserName = NetUser.Nickname });
        }

        /// <summary>
        /// A new room is in the LobbyRoom state with an empty MapName until GameRoomList/Make sets
        /// the requested name and map.
        /// </summary>
        public static JNetData_GameRoom MakeNetGameRoom()
        {
            var gameRoom = new JNetData_GameRoom
            {
                Guid = JUniqueID.NewID(),
                RoomName = "TestRoom",
                MapName = "",
                RoomState = eNetRoomState.LobbyRoom,
                NetRoomType = eNetRoomType.InstanceScene,
            };
            // The room's server info takes the room's Guid as its ServerID.
            gameRoom.ServerInfo = MakeNetFieldServer(gameRoom.Guid);
            return gameRoom;
        }

        /// <summary>
        /// UnitySceneName is read from GameClientRoot.GameSetting when this runs, so
        /// JGameClientRoot.Instance must already be set.
        /// </summary>
        public static JNetData_Field MakeNetField(long serverID)
        {
            return new()
            {
                FieldID = JUniqueID.NewID(),
                ServerInfoID = serverID,
                SceneType = eSceneType.InstanceField,
                Name = "TestField",
                MapName = "",
                UnitySceneName = GameClientRoot.GameSetting.StartFieldName,
            };
        }
        public static JNetData_ServerInfo MakeNetFieldServer(long serverID)
        {
            return new()
            {
                ServerID = serverID,
                ServerName = "FieldServer1",
                ServerIp = "127.0.0.1",
                ServerPort = GameClientRoot.NetSetting.FieldServerPort,
                FieldName = "",
                MaxUserCount = 10000,
                ServerOpenState = eServerOpenState.Active,
            };
        }

        /// <summary>
        /// Four items are added with AddStorageItem(0, ...), and then selectItem equips the item it
        /// finds at index 2 of storage 0 and sets up the quick slots.
        /// </summary>
        public static JNetData_AvatarDetail MakeTestAvatar1(long userID)
        {
            JNetData_AvatarDetail avatarDetail = new();
            avatarDetail.Avatar = new()
            {
                AvatarID = JUniqueID.NewID(),
                UserID = userID,
                ControllerType = eAvatarControllerType.Player,
                AvatarKey = 22000110,
                SkillMaxPoint = 100,
                SkillPoint = 10,
                TeamID = 1,
            };

            var itemInven = avatarDetail.ItemInventory = new JNetData_ItemInventory();
            itemInven.AddStorageItem(0, new()
            {
                ItemID = JUniqueID.NewID(),
                ItemKey = 1000
            });
            itemInven.AddStorageItem(0, new()
            {
                ItemID = JUniqueID.NewID(),
                ItemKey = 1001
            });
            itemInven.AddStorageItem(0, new()
            {
                ItemID = JUniqueID.NewID(),
                ItemKey = 100061
            });
            itemInven.AddStorageItem(0, new()
            {
                ItemID = JUniqueID.NewID(),
                ItemKey = 100051
            });

            // Six skills at level set 1: 30001001, 30001011 and 30001021 from the first loop, and
            // 30003001, 30003011 and 30003021 from the second.
            var skillInven = avatarDetail.SkillInventory = new JNetData_SkillInventory();
            // <!-- 레벨2 - 근전공격 -->
            for (int i = 0; i < 3; ++i)
                skillInven.AddSkill(new JNetData_Skill() { SkillID = JUniqueID.NewID(), SkillKey = 30001001 + i * 10, SkillLevelSet = 1 });

            // <!-- 레벨2 - 원거리공격 -->
            for (int i = 0; i < 3; ++i)
                skillInven.AddSkill(new JNetData_Skill() { SkillID = JUniqueID.NewID(), SkillKey = 30003001 + i * 10, SkillLevelSet = 1 });

            // All 20 slots stay null until registerQuickSlots fills them; if the equipped weapon
            // type matches no case in selectItem, they remain null.
            avatarDetail.QuickSlots = new JNetData_QuickSlot[20];

            selectItem(itemInven, 2, skillInven, avatarDetail.QuickSlots);

            return avatarDetail;
        }

        /// <summary>
        /// Built like MakeTestAvatar1 except for the avatar key; Avatar/New chooses between the two
        /// by the requested key.
        /// </summary>
        public static JNetData_AvatarDetail MakeTestAvatar2(long userID)
        {
            JNetData_AvatarDetail avatarDetail = new();
            avatarDetail.Avatar = new()
            {
                AvatarID = JUniqueID.NewID(),
                UserID = userID,
                ControllerType = eAvatarControllerType.Player,
                AvatarKey = 21000002,
                SkillMaxPoint = 100,
                SkillPoint = 10,
                TeamID = 1,
            };

            var itemInven = avatarDetail.ItemInventory = new JNetData_ItemInventory();
            itemInven.AddStorageItem(0, new()
            {
                ItemID = JUniqueID.NewID(),
                ItemKey = 1000
            });
            itemInven.AddStorageItem(0, new()
            {
                ItemID = JUniqueID.NewID(),
                ItemKey = 1001
            });
            itemInven.AddStorageItem(0, new()
            {
                ItemID = JUniqueID.NewID(),
                ItemKey = 100061
            });
            itemInven.AddStorageItem(0, new()
            {
                ItemID = JUniqueID.NewID(),
                ItemKey = 100051
            });

            var skillInven = avatarDetail.SkillInventory = new JNetData_SkillInventory();
            // <!-- 레벨2 - 근전공격 -->
            for (int i = 0; i < 3; ++i)
                skillInven.AddSkill(new JNetData_Skill() { SkillID = JUniqueID.NewID(), SkillKey = 30001001 + i * 10, SkillLevelSet = 1 });
            // <!-- 레벨2 - 원거리공격 -->
            for (int i = 0; i < 3; ++i)
                skillInven.AddSkill(new JNetData_Skill() { SkillID = JUniqueID.NewID(), SkillKey = 30003001 + i * 10, SkillLevelSet = 1 });

            avatarDetail.QuickSlots = new JNetData_QuickSlot[20];

            selectItem(itemInven, 2, skillInven, avatarDetail.QuickSlots);

            return avatarDetail;
        }

        /// <summary>
        /// An item must exist at the given index, since its DataInfo_Item is read without a null
        /// check. MiddleCategory 19 puts the item in the left hand; any other category puts it in
        /// the right hand.
        /// </summary>
        private static void selectItem(JNetData_ItemInventory itemInven, int invenIndex, JNetData_SkillInventory skillInven, JNetData_QuickSlot[] quickSlots)
        {
            JNetData_Item item = itemInven.GetStorageItem(0, invenIndex);
            if (item.DataInfo_Item.MiddleCategory == 19)
                itemInven.SetEquipItem(eEquipItemSlot.LeftHand, item, null);
            else
                itemInven.SetEquipItem(eEquipItemSlot.RightHand, item, null);

            // The weapon type chooses the base skill key. TwoHand_Sword uses 30001001, every other
            // listed type uses 30003001, and an unlisted type leaves the quick slots untouched.
            switch (item.WeaponType)
            {
                case eWeaponType.TwoHand_Sword:
                    // With base 30001001, slots 0, 1 and 2 find 30001001, 30001011 and 30001021;
                    // slots 3 to 19 find nothing.
                    registerQuickSlots(quickSlots, skillInven, 30001001);
                    break;
                case eWeaponType.TwoHand_Bow:
                    registerQuickSlots(quickSlots, skillInven, 30003001);
                    break;
                case eWeaponType.TwoHand_Staff:
                    registerQuickSlots(quickSlots, skillInven, 30003001);
                    break;
                case eWeaponType.SwordShield:
                case eWeaponType.TwoHand_Blunt:
                case eWeaponType.Dual_Sword:
                case eWeaponType.TwoHand_Spear:
                case eWeaponType.TwoHand_Gauntlet:
                case eWeaponType.SICKLE:
                case eWeaponType.DAGGER:
                    // With base 30003001, slots 0 to 2 receive the three skills from the second
                    // loop.
                    registerQuickSlots(quickSlots, skillInven, 30003001);
                    break;
            }
        }

        /// <summary>
        /// Every slot gets a new object, even when no skill matches. Slot i looks up key skillKey +
        /// i*10: with base 30003001, slot 0 looks for 30003001, slot 1 for 30003011, and so on up to
        /// slot 19 at 30003191. Slots without a match keep a default index and no element.
        /// </summary>
        private static void registerQuickSlots(JNetData_QuickSlot[] quickSlots, JNetData_SkillInventory skillInven, int skillKey)
        {
            for (int i = 0; i < quickSlots.Length; ++i)
            {
                var quickSlot = quickSlots[i] = new JNetData_QuickSlot();
                var skill = skillInven.FindSkillByKey(skillKey + i * 10);
                if (skill != null)
                {
                    quickSlot.QuickSlotIndex = i;
                    quickSlot.SlotElement = skill;
                }
            }
        }

        /// <summary>
        /// Only the Avatar part is filled, under an AI controller; its new id is written to Guid.
        /// ItemInventory, SkillInventory and QuickSlots keep whatever the detail's constructor
        /// gives them.
        /// </summary>
        public static JNetData_AvatarDetail MakeGuardAvatar(long userID, int avatarKey)
        {
            JNetData_AvatarDetail avatarDetail = new();
            avatarDetail.Avatar = new()
            {
                Guid = JUniqueID.NewID(),
                UserID = userID,
                ControllerType = eAvatarControllerType.AI,
                AvatarKey = avatarKey,
                SkillMaxPoint = 100,
                SkillPoint = 10,
                TeamID = 1,
            };

            return avatarDetail;
        }

        /// <summary>
        /// The store sells what the client lists (JGameNetClient.GetStoreItems): the Item rows
        /// with a BuyPrice above 0, numbered from 1 in data order.
        /// </summary>
        public void InitStoreNetItems()
        {
            // Rows with a BuyPrice of 0 or less are skipped; for example, three qualifying rows
            // become StoreItemIDs 1, 2 and 3.
            foreach (var dataInfo in JGameDataInfoManager.GetDataInfos<JDataInfo_Item>(eDataInfoType.Item).Where(m => m.BuyPrice > 0))
                AddShopItem(dataInfo.Key);
        }

        /// <summary>
        /// Each call appends a new store entry numbered after the last, so adding the same key
        /// twice gives two purchasable entries.
        /// </summary>
        public void AddShopItem(int itemKey)
        {
            // The id is the list size plus one, so a list of three entries gives the next entry id
            // 4; ids stay unique only while entries are appended and never removed.
            StoreItems.Add(new()
            {
                StoreItemID = StoreItems.Count + 1,
                ItemKey = itemKey,
            });
        }

        /// <summary>
        /// Only QuestID, UserID and QuestKey are set on the returned quest.
        /// </summary>
        public static JNetData_Quest MakeNetQuest(long userID, int questKey, eQuestType questType, string name, string content)
        {
            return new()
            {
                QuestID = JUniqueID.NewID(),
                UserID = userID,
                QuestKey = questKey
            };
        }

        /// <summary>
        /// The reply is a JSON array, as the content server's: status then data, e.g.
        /// ["", {...user...}]; with no payload the status alone, e.g. [""] or ["NotFound"].
        /// </summary>
        public static string Result(string status, object netdata = null)
        {
            // A null payload, such as a missing store item or a removed room, gives the same
            // status-only reply as a call without a payload.
            if (netdata == null) return JUtil.ToJson(new[] { status });
            return JUtil.ToJson(new[] { status, netdata });
        }
    }
}
