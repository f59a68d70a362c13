/*
 * A static client facade for server traffic. Content-server calls go out as HTTP requests through
 * JBestWebRequest, and each reply's string Result is empty on success or holds error text.
 * Field-server calls go out as TCP messages through GameClientRoot, some of which wait for a named
 * reply message. Most content calls first check UsingContentServer; when it is off they return
 * null or a default tuple, or change only local state. Successful replies are copied into the
 * shared data center, so the rest of the client reads cached friends, mails, guild, quests,
 * records, inventory and gold. Login has to run first, because it creates MyUser and the cached
 * NetUser that later calls read IDs from. Entering a field chains these steps: web lookups, a TCP
 * connect and login, a scene change, creation of the player's avatar and guards, and a sync of
 * nearby pawns.
 */
using Zensator.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Every member is static and the class has no fields. It reads and writes the root, game
    /// instance and data center singletons instead, so results depend on which of those are already
    /// set up.
    /// </summary>
    public class JGameNetClient
    {
        /// <summary>
        /// Each property in this chain dereferences the one before it. GameMode, CurrentField,
        /// FieldPhysics and NetDataCenter therefore throw if the user or app instance is missing.
        /// They also throw if the app instance is not a JGameInstance, because the as cast in
        /// GameInstance then gives null.
        /// </summary>
        public static JGameClientRoot GameClientRoot { get { return JGameClientRoot.Instance; } }
        public static JUser MyUser { get { return GameClientRoot.MyUser; } }
        public static JAppInstance AppInstance { get { return MyUser.AppInstance; } }
        public static JGameInstance GameInstance { get { return AppInstance as JGameInstance; } }
        public static JGameMode GameMode { get { return GameInstance.GameMode; } }
        public static JFieldScene CurrentField { get { return GameInstance.CurrentField; } }
        /// <summary>
        /// Only this link uses a null-conditional access, so the camera is null rather than an
        /// exception when the game mode is null. GameInstance itself must still exist, or GameMode
        /// throws first.
        /// </summary>
        public static JClientCamera ClientCamera { get { return GameMode?.ClientCamera; } }
        public static JFieldPhysics FieldPhysics { get { return CurrentField.FieldPhysics; } }
        public static JNetDataCenter NetDataCenter { get { return GameInstance.NetDataCenter; } }

        /// <summary>
        /// UsingContentServer selects between web calls and local handling throughout the class.
        /// UsingVirtualFieldServer skips the TCP field-server steps during connect, field entry and
        /// battle.
        /// </summary>
        public static bool UsingContentServer { get { return GameClientRoot.UsingContentServer; } }
        public static bool UsingVirtualFieldServer { get { return GameClientRoot.NetSetting.UsingVirtualFieldServer; } }

        /// <summary>
        /// These read JNetDataCenter.ClientInstance directly, not the NetDataCenter property above,
        /// which goes through the game instance. UserID and AvatarID are the numeric IDs as
        /// strings, ready for the web query arrays used below.
        /// </summary>
        public static string UserID { get { return JNetDataCenter.ClientInstance.UserID.ToString(); } }
        public static string AvatarID { get { return JNetDataCenter.ClientInstance.MyAvatarID.ToString(); } }
        public static JNetData_Avatar NetMyAvatar { get { return JNetDataCenter.ClientInstance.NetMyAvatar; } }
        public static JAvatar MyAvatar { get { return JNetDataCenter.ClientInstance.MyAvatar; } }
        public static JNetData_ItemInventory NetItemInventory { get { return JNetDataCenter.ClientInstance.NetItemInventory; } }
        public static JNetData_SkillInventory NetSkillInventory { get { return JNetDataCenter.ClientInstance.NetSkillInventory; } }

        /// <summary>
        /// <para>OwnerUser.NetClient.NetPeer.NetMessage</para> λ©”μ„Έμ§€λ₯Ό μ „μ†‘ν•©λ‹ˆλ‹€.       
        /// </summary>
        public static JNetSendResult NetSendMessage(JNetMessage message)
        {
            // Sends on the client's default peer without naming a target. The overload below names
            // the peer type, and the field-server calls that wait for a reply use it.
            return GameClientRoot.NetSendMessage(message);
        }

        /// <summary>
        /// <para>OwnerUser.NetClient.TargetPeer(Server, Proxy, Broadcast).NetMessage</para> λ©”μ„Έμ§€λ₯Ό μ „μ†‘ν•©λ‹ˆλ‹€.       
        /// </summary>
        public static JNetSendResult NetSendMessage(eNetPeerType targetPeer, JNetMessage message)
        {
            // The returned JNetSendResult is what the field-server calls chain WaitReturn or
            // WaitReturnReader onto to await the reply message.
            return GameClientRoot.NetSendMessage(targetPeer, message);
        }

        /// <summary>
        /// With the content server, the avatar is created remotely and its detail is returned.
        /// Without it, no avatar is created: one slot only moves from AddSlot to UseSlot in the
        /// cached slot counters. The default tuple is then returned, whose Result is null rather
        /// than the empty success string.
        /// </summary>
        public static async Task<(string Result, JNetData_AvatarDetail NetData)> NewAvatarAsync(JNetData_NewAvatar indata)
        {
            if (UsingContentServer)
            {
                return await JBestWebRequest.PostWebMessage<JNetData_AvatarDetail>("Avatar/New", new
                {
                    UserID = indata.UserID,
                    AvatarKey = indata.AvatarKey,
                    Name = indata.Name,
                    Style = indata.Style,
                    HairColor = indata.HairColor
                });
            }

            var slot = JAppInstance.ClientInstance.NetUser.Slot;
            slot.UseSlot += 1;
            slot.AddSlot -= 1;

            return default;
        }

        /// <summary>
        /// Returns "ok" on success, or the server's text when it sends any. Offline, the slot
        /// counters move back (UseSlot down, AddSlot up) and the first cached slot entry whose
        /// CharacterName matches is removed.
        /// </summary>
        public static async Task<string> RemoveAvatarAsync(long userID, string character_name)
        {
            if (UsingContentServer)
            {
                // The user ID and character name go as two bare values, not as the name and value
                // pairs that the other query arrays here use.
                string result = await JBestWebRequest.SendWebMessage(eWebRequestMethod.Delete, "Avatar/Remove", new string[]{
                    userID.ToString(),character_name});

                // Any non-empty reply is returned as the error. An empty reply falls through to
                // "ok".
                if (result != "")
                    return result;
            }
            else
            {
                var user = JAppInstance.ClientInstance.NetUser;
                var slot = user.Slot;
                slot.UseSlot -= 1;
                slot.AddSlot += 1;

                foreach (var data in user.SlotDatas)
                {
                    if (data.CharacterName == character_name)
                    {
                        // The break right after Remove leaves the foreach before the changed list
                        // is enumerated again; a further MoveNext on a modified List would throw.
                        JAppInstance.ClientInstance.NetUser.SlotDatas.Remove(data);
                        break;
                    }
                }
            }
            return "ok";
        }

        /// <summary>
        /// Offline this returns the default tuple, whose Result is null and not the empty success
        /// string. Login calls it only in its content-server branch.
        /// </summary>
        public static async Task<(string Result, List<JNetData_AvatarDetail> Datas)> AvatarListAsync(long userID)
        {
            if (!UsingContentServer)
                return default;

            return await JBestWebRequest.GetWebMessage<List<JNetData_AvatarDetail>>("Avatar/List", new string[] { "UserID", userID.ToString() });
        }

        /// <summary>
        /// Returns the bare avatar record. GetAvatarDetail below returns the detail type, which
        /// also carries the item and skill inventories and quick slots that Login copies into the
        /// cache.
        /// </summary>
        public static async Task<(string Result, JNetData_Avatar NetData)> GetAvatar(long avatarID)
        {
            if (!UsingContentServer)
                return default;

            return await JBestWebRequest.GetWebMessage<JNetData_Avatar>("Avatar/GetAvatar", new string[]{
                "avatarID", avatarID.ToString()
            });
        }

        public static async Task<(string Result, JNetData_AvatarDetail NetData)> GetAvatarDetail(long avatarID)
        {
            if (!UsingContentServer)
                return default;

            return await JBestWebRequest.GetWebMessage<JNetData_AvatarDetail>("Avatar/GetAvatarDetail", new string[]{
                "avatarID", avatarID.ToString()
            });
        }

        /// <summary>
        /// Query arrays alternate name and value: ownerUserID, its value, avatarKey, its value.
        /// Offline this returns the default tuple.
        /// </summary>
        public static async Task<(string Result, JNetData_AvatarDetail NetData)> NewGuardAvatarAsync(long userID, int avatarKey)
        {
            if (!UsingContentServer)
                return default;

            return await JBestWebRequest.PostWebMessage<JNetData_AvatarDetail>("Avatar/NewGuardAvatar",
                new string[] { "ownerUserID", userID.ToString(), "avatarKey", avatarKey.ToString() });
        }

        /// <summary>
        /// Unlike the friend and mail calls, success is reported here as "ok" and failure as the
        /// server's non-empty text. When offline it returns null.
        /// </summary>
        public static async Task<string> RemoveGuardAvatarAsync(long userID, long avatarId)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.SendWebMessage(eWebRequestMethod.Delete, "Avatar/RemoveGuardAvatar", new string[]{
                    "ownerUserID", userID.ToString(), "avatarId", avatarId.ToString()});
            if (result != "")
                return result;

            return "ok";
        }

        /// <summary>
        /// Returns the guard avatars of the user. Login stores the list in NetGuardAvatars; offline
        /// it gives the default tuple.
        /// </summary>
        public static async Task<(string Result, List<JNetData_AvatarDetail> Values)> GuardAvatarListAsync(long userID)
        {
            if (!UsingContentServer)
                return default;

            return await JBestWebRequest.GetWebMessage<List<JNetData_AvatarDetail>>("Avatar/ListGuardAvatar", new string[] { "UserID", userID.ToString() });
        }

        /// <summary>
        /// Records the formation on the content server, then tells the field server the formation
        /// index and guard ID on the default peer. The returned string is the web result, empty on
        /// success, or null offline.
        /// </summary>
        public static async Task<string> SetGuardAvatarFormation(long userID, int formationIndex, long guardAvatarID)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.PostWebMessage("Avatar/SetGuardAvatarFormation", new
            {
                UserID = userID,
                FormationIndex = formationIndex,
                GuardAvatarID = guardAvatarID
            });

            NetSendMessage(JNetMessage.MakeSimple("C2FS_SetGuardAvatarFormation", formationIndex, guardAvatarID));

            return result;
        }

        /// <summary>
        /// Not gated on UsingContentServer. On success the cached friend list is replaced by the
        /// fetched one; on failure the old list stays and the error text is returned.
        /// </summary>
        public static async Task<string> GetFriends()
        {
            var result = await JBestWebRequest.GetWebMessage<List<JNetData_Friend>>("UserFriend/GetFriends",
                new string[] { "userID", JNetDataCenter.ClientInstance.UserID.ToString() });

            if (result.Result == "")
                NetDataCenter.NetFriends = result.Value;

            return result.Result;
        }

        public static async Task<string> RequestFriend(long friendId)
        {
            // The request is built from the cached user: its ID, its user name as nickname and its
            // current avatar key, with state Request.
            var netFriend = new JNetData_Friend()
            {
                UserID = JNetDataCenter.ClientInstance.UserID,
                FriendID = friendId,
                UserAvatarKey = JNetDataCenter.ClientInstance.MyAvatarKey,
                UserNickname = JNetDataCenter.ClientInstance.UserName,
                State = eUserFriendState.Request,
            };

            var result = await JBestWebRequest.PostWebMessage<JNetData_Friend>("UserFriend/RequestFriend", netFriend);

            // The server's copy of the relation goes into the cache with a FriendID match, so a
            // second request to the same friend does not leave two entries.
            if (result.Result == "")
                NetDataCenter.NetFriends.AddUnique(result.Value, nf => nf.FriendID == result.Value.FriendID);

            return result.Result;
        }

        public static async Task<string> ResponseFriend(long userFriendID, bool accept)
        {
            // The answer is sent as the enum name of eUserFriendState cast from 2 when accepting
            // and from 0 when declining.
            var result = await JBestWebRequest.PostWebMessage<JNetData_Friend>("UserFriend/ResponseFriend", new string[]{
                "userFriendID" , userFriendID.ToString() , "answer" , ((eUserFriendState)(accept ? 2 : 0)).ToString()});

            if (result.Result == "")
                NetDataCenter.NetFriends.AddUnique(result.Value, nf => nf.FriendID == result.Value.FriendID);

            return result.Result;
        }

        public static async Task<string> RemoveFriend(long userFriendID)
        {
            // Posted as an object with UserFriendID. On success, every cached entry whose FriendID
            // equals that of the returned relation is removed; the cache is matched by the reply,
            // not by the userFriendID argument.
            var result = await JBestWebRequest.PostWebMessage<JNetData_Friend>("UserFriend/Remove", new
            {
                UserFriendID = userFriendID
            });

            if (result.Result == "")
                NetDataCenter.NetFriends.RemoveAll(nf => nf.FriendID == result.Value.FriendID);

            return result.Result;
        }

        /// <summary>
        /// Searches by name within the cached user's school class. It returns the server list on
        /// success, or null on failure; the list is not cached.
        /// </summary>
        public static async Task<List<JNetData_Friend>> FindFriends(string name)
        {
            var result = await JBestWebRequest.GetWebMessage<List<JNetData_Friend>>("UserFriend/FindFriends", new
            {
                UserID = JNetDataCenter.ClientInstance.UserID,
                SchoolClassID = JNetDataCenter.ClientInstance.SchoolClassID,
                Name = name
            });
            if (result.Result == "")
                return result.Value;

            return null;
        }

        #region μš°νŽΈ
        /// <summary>
        /// Replaces NetMails only when the fetch succeeds; a failed fetch keeps the earlier mails
        /// and returns the error text.
        /// </summary>
        public static async Task<string> GetMails()
        {
            var result = await JBestWebRequest.GetWebMessage<List<JNetData_Mail>>("Mail/List",
                new string[] { "userID", JNetDataCenter.ClientInstance.UserID.ToString() });

            // The list is filled in place, so the mailboxes' queries built on it see the fetched mails.
            if (result.Result == "")
            {
                NetDataCenter.NetMails.Clear();
                NetDataCenter.NetMails.AddRange(result.Value);
            }

            return result.Result;
        }

        /// <summary>
        /// This and the mail calls below return the server text, empty on success, and leave
        /// NetMails as it is. The local mailbox reflects them only after GetMails runs again.
        /// </summary>
        public static async Task<string> ReadMail(long mailID)
        {
            return await JBestWebRequest.PostWebMessage("Mail/Read", new string[] { "mailID", mailID.ToString() });
        }

        public static async Task<string> RemoveMail(long mailID)
        {
            return await JBestWebRequest.PostWebMessage("Mail/Remove", new string[] { "mailID", mailID.ToString() });
        }
        /// <summary>
        /// Targets every mail of the cached user ID, where RemoveMail addresses one mail by its ID.
        /// </summary>
        public static async Task<string> RemoveAllMail()
        {
            return await JBestWebRequest.PostWebMessage("Mail/RemoveAll", new string[] { "userID", JNetDataCenter.ClientInstance.UserID.ToString() });
        }

        /// <summary>
        /// Returns both the result text and the created mail as the server sent them back.
        /// </summary>
        public static async Task<(string Result, JNetData_Mail NetMail)> NewMail(JNetData_Mail netMail)
        {
            return await JBestWebRequest.PostWebMessage<JNetData_Mail>("Mail/NewMail", netMail);
        }

        /// <summary>
        /// Returns only the reply's Value, without its result string.
        /// </summary>
        public static async Task<JNetData_Mail> UpdateMail(JNetData_Mail netMail)
        {
            return (await JBestWebRequest.PostWebMessage<JNetData_Mail>("Mail/Update", netMail)).Value;
        }

        public static async Task<string> ReceiveMailItem(long mailID)
        {
            return await JBestWebRequest.PostWebMessage("Mail/ReceiveItem", new string[] { "mailID", mailID.ToString() });
        }

        /// <summary>
        /// Like RemoveAllMail, this addresses the cached user rather than a single mail ID.
        /// </summary>
        public static async Task<string> ReceiveAllMailItems()
        {
            return await JBestWebRequest.PostWebMessage("Mail/ReceiveAllItems", new string[] { "userID", JNetDataCenter.ClientInstance.UserID.ToString() });
        }
        #endregion

        #region 길들
        /// <summary>
        /// Reads the guild ID from the cached NetUser, so Login's NetUser assignment must come
        /// first. On success NetMyGuild is replaced, and ChangeGuildMemberState then adds members
        /// into that object.
        /// </summary>
        public static async Task<string> GetMyGuild()
        {
            var result = await JBestWebRequest.GetWebMessage<JNetData_Guild>("Guild/GetGuild",
                new string[] { "guildID", JNetDataCenter.ClientInstance.NetUser.GuildID.ToString() });

            if (result.Result == "")
                NetDataCenter.NetMyGuild = result.Value;

            return result.Result;
        }

        //길λ“œ νƒˆν‡΄/κ°€μž…(μ²˜λ¦¬ μ—¬λΆ€ <- 길λ“œ, νƒˆν‡΄ ν™•μΈμš©)
        public static async Task<JNetData_GuildMember> ChangeGuildMemberState(long userID, eGuildUserState userState)
        {
            // The member list is deduplicated by UserID, and NetMyGuild must already be loaded.
            // The Value is returned even on failure.
            var result = await JBestWebRequest.PostWebMessage<JNetData_GuildMember>("Guild/ChangeMemberState", new
            {
                UserID = userID,
                UserState = userState
            });

            // Only a successful reply touches the cached member list; on failure the list stays as
            // it was.
            if (result.Result == "")
                NetDataCenter.NetMyGuild.Members.AddUnique(result.Value, m => m.UserID == result.Value.UserID);

            return result.Value;
        }
        #endregion

        #region 토큀
        /// <summary>
        /// In network mode the talk goes to the server as message 1003. Otherwise the
        /// OnNetEvent_Talk event is raised locally with the same data, so listeners receive it
        /// without any server.
        /// </summary>
        public static void SendTalk(JNetData_Talk netdata)
        {
            if (JEngineBase.IsNetworkMode)
                NetSendMessage(JNetMessage.Make(1003, netdata));
            else
                JEventHandler.ExecuteEvent("OnNetEvent_Talk", netdata);
        }

        /// <summary>
        /// Sender ID, name, avatar ID and avatar key come from the cached client data, so a
        /// logged-in user with a chosen avatar is needed before calling.
        /// </summary>
        public static void SendTalk(eTalkType talkType, eTalkMessageType messageType, string message)
        {
            SendTalk(new JNetData_Talk()
            {
                SenderID = JNetDataCenter.ClientInstance.UserID,
                SenderName = JNetDataCenter.ClientInstance.NetUser.Name,
                SenderAvatarID = JNetDataCenter.ClientInstance.MyAvatarID,
                SenderAvatarKey = JNetDataCenter.ClientInstance.MyAvatarKey,
                Message = message,
                TalkType = talkType,
                MessageType = messageType
            });
        }

        public static void GuildNotice(string message)
        {
            // Sent on the default peer with the text as its only argument. No reply is awaited.
            NetSendMessage(JNetMessage.MakeSimple("C2FS_GuildNotice", message));
        }
        #endregion

        #region οΏ½Ιαηοο½λ°
        /// <summary>
        /// Asks the server for the class matching school, grade and class number, and the server
        /// may create one. It returns the class on success and null on failure.
        /// </summary>
        public static async Task<JNetData_School> GetOrNewSchoolClass(string school, int grade, int class1)
        {
            var result = await JBestWebRequest.PostWebMessage<JNetData_School>("SchoolClass/GetOrNew", new
            {
                School = school,
                Grade = grade,
                Class = class1
            });

            if (result.Result == "")
                return result.Value;

            return null;
        }

        /// <summary>
        /// Login stores this result in NetSchoolClass. A failed lookup therefore leaves that field
        /// null rather than keeping an earlier value.
        /// </summary>
        public static async Task<JNetData_School> GetSchoolClass(long schoolClassID)
        {
            var result = await JBestWebRequest.GetWebMessage<JNetData_School>("SchoolClass/Get", new string[]
            {
                "schoolClassID", schoolClassID.ToString()
            });

            if (result.Result == "")
                return result.Value;
            return null;
        }

        #endregion

        #region 퀀슀트

        /// <summary>
        /// count is the number of quizzes asked for, sent with the user ID. Offline this returns
        /// the default tuple with a null Result.
        /// </summary>
        public static async Task<(string Result, List<JNetData_Quiz> Values)> GetRandomQuiz(long userID, int count)
        {
            if (!UsingContentServer)
                return default;

            return await JBestWebRequest.GetWebMessage<List<JNetData_Quiz>>("Quiz/RandomQuiz",
                new string[] { "userID", userID.ToString(), "count", count.ToString() });
        }

        /// <summary>
        /// The answer is checked on the server, and its reply text is returned unchanged. It
        /// returns null when there is no content server.
        /// </summary>
        public static async Task<string> CheckAnswer(long userID, long quizID, int answer)
        {
            if (!UsingContentServer)
                return null;

            return await JBestWebRequest.PostWebMessage("Quiz/CheckAnswer", new { UserID = userID, QuizID = quizID, Answer = answer });
        }
        #endregion οΏ½ελ‘μ΄λ™

        #region Field
        /// <summary>
        /// Returns true without connecting when the field server is virtual, or when the
        /// architecture is not one of the two TCP field-server types. It also returns true at once
        /// when already connected. It returns false only with no user, a failed connect, or a login
        /// reply other than "ok". It connects to FieldServerIP and FieldServerPort from NetSetting,
        /// so callers set those first.
        /// </summary>
        public async static Task<bool> ConnectFieldServerAsync()
        {
            var netSetting = GameClientRoot.NetSetting;

            if (null == MyUser)
                return false;

            if (UsingVirtualFieldServer == false)
            {
                if (netSetting.NetworkArchitectureType == eNetworkArchitectureType.Multi_TcpTwoServer ||
                    netSetting.NetworkArchitectureType == eNetworkArchitectureType.Multi_WebContent_TcpFieldServer)
                {
                    if (GameClientRoot.IsConnectedServer)
                        return true;

                    var connected = await GameClientRoot.ConnectAsync(eNetPeerType.Server, netSetting.FieldServerIP, netSetting.FieldServerPort);
                    if (connected == false)
                    {
                        JLogger.Write("[Login] Connection Fail.");
                        return false;
                    }

                    // The user is bound to the TCP connector and all message handlers are
                    // registered before the login message goes out. Messages the field server
                    // sends after login therefore have a handler in place.
                    MyUser.SetNetClient(GameClientRoot.DefaultTcpConnector, MyUser.Guid, MyUser.NetData);

                    JGameNetClientMessageDispatcher.RegisterAll(GameClientRoot.DefaultTcpConnector);

                    // Sends the user's data and waits for the FS2C_LoginField reply string.
                    // Anything but "ok" is logged with the reply and makes the method return
                    // false.
                    var result = await NetSendMessage(eNetPeerType.Server,
                        JNetMessage.MakeSimple("C2FS_LoginField", MyUser.NetData)).WaitReturn<string>("FS2C_LoginField");
                    if (result != "ok")
                    {
                        JLogger.Write("[Login] Fail-" + result);
                        return false;
                    }
                    JLogger.WriteFormat("[LoginField] Succeed:{0}", MyUser.UserID);
                }
            }
            return true;
        }

        /// <summary>
        /// Mirrors the connect conditions. It drops the Server peer only when a real TCP field
        /// server of one of the two types is in use, and does nothing without a user.
        /// </summary>
        public static void DisconnectFieldServer()
        {
            var netSetting = GameClientRoot.NetSetting;

            if (null == MyUser)
                return;

            if (UsingVirtualFieldServer == false)
            {
                if (netSetting.NetworkArchitectureType == eNetworkArchitectureType.Multi_TcpTwoServer ||
                    netSetting.NetworkArchitectureType == eNetworkArchitectureType.Multi_WebContent_TcpFieldServer)
                {
                    GameClientRoot.DisconnectServer(eNetPeerType.Server);
                }
            }
        }

        /// <summary>
        /// Steps run in order, each needing the one before: connect the field server, ask to enter,
        /// load the Unity scene, build the player's avatar and guards, sync nearby pawns, open the
        /// field window, then raise OnFieldLoadComplete. The loading bar shows 0.1 after
        /// connecting, 0.1 to 0.6 during the scene load, then 0.7, 0.8, 0.99 and 1.0. A
        /// testAvatarKey of -1 means the avatar key is not overridden.
        /// </summary>
        public async static Task<bool> EnterFieldAsync(JNetData_AvatarDetail netAvatarDetail, string fieldName, int testAvatarKey = -1)
        {
            // Logs the key of the given detail, or testAvatarKey when no detail is passed. Without
            // a detail, the avatar already cached in the data center is used.
            JLogger.ColorWrite(eLogColor.CYAN, "EnterFieldAsync:{0}", netAvatarDetail != null ? netAvatarDetail.Avatar.AvatarKey : testAvatarKey);

            if (null == MyUser)
                return false;

            var winLoading = await JWindowManager.Instance.OpenWindowAsync<JWindow_Loading>(true);

            // A failed step (no field server, login or entry refused) ends the entry.
            if (!await enterFieldImpl_ConnectFieldServer(netAvatarDetail, winLoading)
                || !await enterFieldImpl_RequestEnterField(fieldName, winLoading))
            {
                winLoading.CloseWindow();
                return false;
            }

            // MyNetScene was set by the enter-field request, either built locally or taken from
            // the field server's reply. It names the Unity scene to load.
            var netScene = GameInstance.MyNetScene;

            // Dispatch is held from here until the avatar and guards exist, so field-server
            // messages are not handled while the scene changes and they are built. It is resumed
            // before the around-pawns request, whose reply is awaited.
            GameClientRoot.PauseNetMessageDispatcher();

            GameClientRoot.ClearHeadUpDisplays();

            // Scene progress p maps to 0.1 + p * 0.5 on the loading bar. For example, p = 0.5
            // shows 0.35 and a finished load shows 0.6.
            await MyUser.AppInstance.ChangeScene(netScene.UnitySceneName, null, (progress) =>
                 {
                     winLoading.SetProgress(0.1f + (progress * 0.5f));
                 }, false);

            await enterFieldImpl_CreateMyAvatar(testAvatarKey, winLoading);
            await enterFieldImpl_CreateMyGuardAvatars(fieldName, winLoading);

            GameClientRoot.ResumeNetMessageDispatcher();

            await enterFieldImpl_ArroundPawns(winLoading);

            // The field window is opened with the Village flag of the loaded field's settings,
            // after the pawns are in place.
            await GameClientRoot.OpenFieldWindow(JFieldScene.ClientInstance.FieldSetting.Village);

            JEventHandler.ExecuteEvent(JGameEvents.OnFieldLoadComplete, GameInstance.CurrentField);

            winLoading.SetProgress(1.0f);
            winLoading.CloseWindow();

            return true;
        }

        /// <summary>
        /// Uses the cached avatar detail. fieldName defaults to empty, and that name is used as the
        /// scene name only on the virtual-server path.
        /// </summary>
        public static Task<bool> EnterFieldAsync(string fieldName = "")
        {
            return EnterFieldAsync(NetDataCenter.NetMyAvatarDetail, fieldName);
        }

        /// <summary>
        /// Looks up the field by the user's LastLoginRoomID, then its server by the field's
        /// ServerInfoID. On either error a message box shows "ERROR-" plus the server text, and
        /// false returns before anything is cached. On success the field and server info are
        /// cached, and the given detail becomes the player's avatar before connecting.
        /// </summary>
        static async Task<bool> enterFieldImpl_ConnectFieldServer(JNetData_AvatarDetail netAvatarDetail, JWindow_Loading winLoading)
        {
            var gUserID = JAppInstance.ClientInstance.NetUser.LastLoginRoomID;
            var userID = JAppInstance.ClientInstance.NetUser.UserID;
            var fieldResult = await JBestWebRequest.GetWebMessage<JNetData_Field>("Field/Get", new string[]
            {
                "fieldID", gUserID.ToString()
            });
            if (fieldResult.Result != "")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "ERROR-" + fieldResult.Result);
                return false;
            }
            var serverResult = await JBestWebRequest.GetWebMessage<JNetData_ServerInfo>("FieldServer/Get", new string[]
            {
                "FieldServerID", fieldResult.Value.ServerInfoID.ToString()
            });
            if (serverResult.Result != "")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "ERROR-" + serverResult.Result);
                return false;
            }
            JNetDataCenter.ClientInstance.NetField = fieldResult.Value;
            JNetDataCenter.ClientInstance.NetFieldServer = serverResult.Value;
            // Only the port is copied into NetSetting. The connect that follows uses whatever
            // FieldServerIP NetSetting already holds.
            JGameClientRoot.Instance.NetSetting.FieldServerPort = serverResult.Value.ServerPort;
            if (netAvatarDetail != null)
                JNetDataCenter.ClientInstance.SetMyAvatar(netAvatarDetail);

            var connected = await ConnectFieldServerAsync();

            winLoading.SetProgress(0.1f);

            return connected;
        }

        /// <summary>
        /// With a virtual field server, the scene is built locally with a new unique ID, and
        /// fieldName serves as both its name and its Unity scene. Otherwise the field server
        /// decides the scene.
        /// </summary>
        static async Task<bool> enterFieldImpl_RequestEnterField(string fieldName, JWindow_Loading winLoading)
        {
            if (UsingVirtualFieldServer)
            {
                GameInstance.MyNetScene = new JNetData_Scene()
                {
                    Guid = JUniqueID.NewID(),
                    Name = fieldName,
                    UnitySceneName = fieldName
                };
            }
            else
            {
                // Message 1001 carries the avatar detail, the field name and true. The
                // FS2C_EnterFieldAvatar reply gives a status, the field and an avatar, and the
                // field becomes MyNetScene. A status other than "ok" returns false and leaves
                // MyNetScene unchanged.
                var result = await NetSendMessage(eNetPeerType.Server,
                    JNetMessage.Make(1001, NetDataCenter.NetMyAvatarDetail, fieldName, true))
                    .WaitReturn<string, JNetData_Field, JNetData_Avatar>("FS2C_EnterFieldAvatar");
                if (result.Item1 != "ok")
                    return false;

                GameInstance.MyNetScene = result.Item2;
                JLogger.WriteFormat("[LoginField] Succeed-FieldName:{0},ID:{1}", result.Item2.FieldName, result.Item2.Guid);
            }
            return true;
        }

        /// <summary>
        /// With no cached avatar data, the existing GameInstance.MyAvatar is added to the field
        /// unchanged. Otherwise a new avatar is loaded from the cached avatar, inventories and
        /// quick slots, with role AutonomousProxy. It becomes the user's active pawn and main
        /// avatar and is then added to the current field, which must exist.
        /// </summary>
        static async Task<bool> enterFieldImpl_CreateMyAvatar(int testAvatarKey, JWindow_Loading winLoading)
        {
            JAvatar avatar = GameInstance.MyAvatar;
            var netDataCenter = NetDataCenter;
            if (netDataCenter.NetMyAvatar != null)
            {
                var option = new JAvatarCreationOption()
                {
                    NetAvatar = netDataCenter.NetMyAvatar,
                    NetSkillInven = netDataCenter.NetSkillInventory,
                    NetItemInven = netDataCenter.NetItemInventory,
                    NetQuickSlots = netDataCenter.NetQuickSlots,
                    OwnerUser = MyUser,
                    NetRole = eNetRole.AutonomousProxy,
                };
                // These writes go into the cached avatar data itself, since option.NetAvatar
                // refers to that same object. The test key and, for the four listed games, the
                // mode's start position therefore stay in the cache.
                if (testAvatarKey != -1)
                    option.NetAvatar.AvatarKey = testAvatarKey;

                if (JGameBase.IsDinoAdventure || JGameBase.IsDreamFantasia || JGameBase.IsMetaCampus || JGameBase.IsMetaOffce)
                    option.NetAvatar.Position = JGameInstance.ClientInstance.GameMode.Setting.StartPosition.position;

                avatar = await JGameAssetManager.LoadAvatarAsync(option);
                // The cursor is disabled unless FieldCursorVisible is set. Field-zone detection is
                // turned on with an interval of 0.5.
                avatar.GetOrAddEntityComponent<JUnityInput>().DisableCursor = !JGameClientRoot.Instance.GameSetting.FieldCursorVisible;
                MyUser.ActivePawn = avatar;
                avatar.IsMainAvatar = true;
                avatar.CollisionDetector.Setting.UsingFieldZoneDetection = true;
                avatar.CollisionDetector.Setting.FieldZoneDetectionInterval = 0.5f;
                // The root is told about the new avatar only after it is fully set up. A reused
                // MyAvatar from the branch above is not passed here.
                JGameClientRoot.Instance.OnLoad_MyAvatar(avatar);
            }
            JFieldScene activeField = GameInstance.CurrentField;
            JDebug.Assert(activeField != null, "");
            activeField.AddPawn(avatar);

            winLoading.SetProgress(0.7f);

            return true;
        }

        /// <summary>
        /// GuardAvatarIDs needs at least two entries. IDs 0 and 1 are built in that order and
        /// stored in MyGuards slots 0 and 1.
        /// </summary>
        static async Task<bool> enterFieldImpl_CreateMyGuardAvatars(string fieldName, JWindow_Loading winLoading)
        {
            var guardAvatarIDs = NetDataCenter.NetUser.GuardAvatarIDs;
            var guard0 = await JGameInstance.ClientInstance.MakeMyGuardAvatar(guardAvatarIDs[0], true);
            var guard1 = await JGameInstance.ClientInstance.MakeMyGuardAvatar(guardAvatarIDs[1], true);
            JGameInstance.ClientInstance.MyGuards[0] = guard0;
            JGameInstance.ClientInstance.MyGuards[1] = guard1;

            winLoading.SetProgress(0.8f);

            return true;
        }

        /// <summary>
        /// Skipped when the field server is virtual. Otherwise it asks for the pawns around the
        /// player's avatar, loads those not yet present, then reports that loading is complete. It
        /// returns false if any reply is not "ok" or the count is negative.
        /// </summary>
        static async Task<bool> enterFieldImpl_ArroundPawns(JWindow_Loading winLoading)
        {
            if (UsingVirtualFieldServer)
            {
                return true;
            }

            var myAvatarID = NetDataCenter.MyAvatarID;
            var field = GameInstance.CurrentField;

            var result = await NetSendMessage(eNetPeerType.Server,
                JNetMessage.MakeSimple("C2FS_ReqAroundPawns"))
                .WaitReturnReader("FS2C_AroundPawns");
            // The reply is read in stream order: a status string, a pawn count, then per pawn its
            // data followed, for avatar data only, by item and skill inventories. Reading out of
            // this order misaligns every later value. For example, a count of 2 with an avatar
            // then a non-avatar pawn reads pawn, items, skills, pawn.
            string return0 = JSerialization.Deserialize<string>(result);
            if (return0 != "ok")
            {
                JLogger.WriteFormat("[ERROR] C2FS_ReqAroundPawns");
                return false;
            }
            var pawnCount = JSerialization.Deserialize<int>(result);
            if (pawnCount < 0)
            {
                JLogger.WriteFormat("[ERROR] C2FS_ReqAroundPawns");
                return false;
            }
            // The three lists stay parallel by index. Non-avatar pawns get null inventories, so
            // index i always refers to the same pawn in each list.
            var netPawns = new List<JNetData_GamePawn>();
            var netItemInventorys = new List<JNetData_ItemInventory>();
            var netSkillInventorys = new List<JNetData_SkillInventory>();
            for (int i = 0; i < pawnCount; i++)
            {
                var netPawn = JSerialization.Deserialize<JNetData_GamePawn>(result);
                // The position is adjusted in place by the field's ground lookup before the pawn
                // is stored.
                CurrentField.GetGroundPosition(ref netPawn.Position, 2f);
                JNetData_ItemInventory netItemInventory = null;
                JNetData_SkillInventory netSkillInventory = null;
                if (JUtil.IsSubclassOf<JNetData_Avatar>(netPawn))
                {
                    netItemInventory = JSerialization.Deserialize<JNetData_ItemInventory>(result);
                    netSkillInventory = JSerialization.Deserialize<JNetData_SkillInventory>(result);
                }
                netPawns.Add(netPawn);
                netItemInventorys.Add(netItemInventory);
                netSkillInventorys.Add(netSkillInventory);
            }
            for (int i = 0; i < netPawns.Count; i++)
            {
                // Skips the player's own avatar, pawns already in the field and pawns whose avatar
                // load is under way, so none is loaded twice. A null load result is not added.
                if (netPawns[i].GamePawnID != myAvatarID)
                {
                    if (!field.FindGamePawn(netPawns[i].GamePawnID)
                        && !JGameAssetManager.LoadingAvatarIds.Contains(netPawns[i].GamePawnID))
                    {
                        var avatar = await JGameAssetManager.LoadGamePawnAsync(netPawns[i],
                            netSkillInventorys[i], netItemInventorys[i], field);
                        if (avatar != null)
                        {
                            field.AddPawn(avatar, false);
                        }
                       
                    }
                }
            }

            winLoading.SetProgress(0.99f);

            // Tells the field server that loading finished and expects "ok" in
            // FS2C_LoadFieldCompleted; any other reply is logged and returns false.
            string return1 = await NetSendMessage(eNetPeerType.Server,
                 JNetMessage.MakeSimple("C2FS_LoadFieldCompleted")).WaitReturn<string>("FS2C_LoadFieldCompleted");
            if (return1 != "ok")
            {
                JLogger.WriteFormat("[ERROR] RpcCS_LoadFieldCompleted");
                return false;
            }
            return true;
        }
        #endregion οΏ½ελ‘μ΄λ™

        #region Battle
        /// <summary>
        /// With a virtual field server this re-enters the field with an empty name. Otherwise it
        /// sends C2FS_StartBattle with the cached field ID and does not wait for a reply. Both
        /// paths return true.
        /// </summary>
        public static async Task<bool> RequestStartBattleAsync()
        {
            JLogger.WriteFormat("[Network] RequestStartBattleAsync");
            if (UsingVirtualFieldServer)
            {
                await EnterFieldAsync("");
            }
            else
            {
                var netField = JNetDataCenter.ClientInstance.NetField;
                long fieldID = netField.FieldID;
                var result = NetSendMessage(eNetPeerType.Server, JNetMessage.MakeSimple("C2FS_StartBattle", fieldID));
            }

            return true;
        }

        /// <summary>
        /// Does nothing without a user or with a virtual field server. Otherwise it sends a one-way
        /// message to the Server peer.
        /// </summary>
        public static void ForceEndBattle()
        {
            if (null == MyUser)
                return;

            if (UsingVirtualFieldServer == false)
            {
                NetSendMessage(eNetPeerType.Server, JNetMessage.MakeSimple("C2FS_ForceEndBattle"));
            }
        }
        #endregion οΏ½ελ‘μ΄λ™

        #region Shop
        /// <summary>
        /// Builds the list from local item data, not from the server. Each item with BuyPrice above
        /// zero gets a StoreItemID counting up from 1 in data order. The counter is captured by the
        /// Select lambda, and ToList runs it once, so three buyable items get IDs 1, 2 and 3.
        /// </summary>
        public static async Task<List<JNetData_StoreItem>> GetStoreItems()
        {
            if (!UsingContentServer)
                return null;

            var queryToDataInfo = JGameDataInfoManager.GetDataInfos<JDataInfo_Item>(eDataInfoType.Item).Where((m) => m.BuyPrice > 0);
            int itemId = 1;
            List<JNetData_StoreItem> items = queryToDataInfo.
                Select(m => { return new JNetData_StoreItem() { StoreItemID = itemId++, ItemKey = m.Key }; })
                .ToList();
            return items;
        }

        public static async Task<JNetData_StoreItem> GetStoreItem(long storeItemID)
        {
            if (!UsingContentServer)
                return null;

            // Returns the item on an empty result, and null on error or when offline.
            var result = await JBestWebRequest.GetWebMessage<JNetData_StoreItem>("Item/GetStoreItem", new string[] { "storeItemID", storeItemID.ToString() });
            if (result.Result == "")
                return result.Value;

            return null;
        }

        /// <summary>
        /// On success the item is placed at its returned slot, BuyPrice times count is taken from
        /// the cached Gold, and the field server is told. On failure this returns null and changes
        /// nothing locally.
        /// </summary>
        public static async Task<JNetData_Item> BuyItem(long userID, long avatarID, JNetData_StoreItem netStoreItem, int count)
        {
            if (!UsingContentServer)
                return null;
            var result = await JBestWebRequest.PostWebMessage<JNetData_Item>("Item/Buy", new
            {
                UserID = userID,
                AvatarID = avatarID,
                StoreItemID = netStoreItem.StoreItemID,
                ItemCount = count
            });

            var return_result = result.Result;
            var netItem = result.Value;

            if (return_result != "")
                return null;

            NetDataCenter.NetItemInventory.SetStorageItem(netItem, netItem.SlotIndex);
            // Example: BuyPrice 50 and count 3 take 150 from the cached Gold.
            NetDataCenter.NetUser.Gold -= netStoreItem.BuyPrice * count;

            NetSendMessage(JNetMessage.MakeSimple("C2FS_ItemBuy", netItem));
            return netItem;
        }

        /// <summary>
        /// Returns null on success and the server's text on failure. It also returns null when
        /// offline, so null alone does not show that anything was sold.
        /// </summary>
        public static async Task<string> SellItem(long userID, long avatarID, JNetData_Item netItem, int itemCount)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.PostWebMessage("Item/Sell", new
            {
                UserID = userID,
                AvatarID = avatarID,
                ItemID = netItem.ItemID,
                ItemCount = itemCount,
            });

            if (result != "")
                return result;

            // Remove Storage Item.
            NetDataCenter.NetItemInventory.RemoveStorageItem(netItem, itemCount);
            // Example: SellPrice 20 and itemCount 4 add 80 to the cached Gold. The field server is
            // then told of the sale.
            NetDataCenter.NetUser.Gold += netItem.DataInfo.SellPrice * itemCount;

            NetSendMessage(JNetMessage.MakeSimple("C2FS_ItemSell", netItem, itemCount));

            return null;
        }
        #endregion

        /// <summary>
        /// Requests a new inventory for the avatar with a GET, and returns it on success. The cache
        /// is not updated here.
        /// </summary>
        public static async Task<JNetData_ItemInventory> NewItemInventory(long avatarID)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.GetWebMessage<JNetData_ItemInventory>("Item/NewItemInventory", new string[] { "ownerAvatarID", avatarID.ToString() });
            if (result.Result == "")
                return result.Value;
            return null;
        }

        /// <summary>
        /// Returns the avatar's item inventory on success, or null on error or when offline.
        /// NetItemInventory is not replaced.
        /// </summary>
        public static async Task<JNetData_ItemInventory> GetItemInventory(long ownerAvatarID)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.GetWebMessage<JNetData_ItemInventory>("Item/GetItemInventory", new string[] { "ownerAvatarID", ownerAvatarID.ToString() });
            if (result.Result == "")
                return result.Value;
            return null;
        }

        /// <summary>
        /// Posts the cached user ID with the item key and count. The returned item comes back only
        /// when the result is empty; otherwise null is returned.
        /// </summary>
        public static async Task<JNetData_Item> AddStorageItem(long ownerAvatarID, int itemKey, int count, bool refreshVillageUI = true)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.PostWebMessage<JNetData_Item>("Item/AddStorageItem", new
            {
                UserID = JNetDataCenter.ClientInstance.UserID,
                OwnerAvatarID = ownerAvatarID,
                ItemKey = itemKey,
                Count = count,
            });
            var req_result = result.Result;
            var netItem = result.Value;

            // ⬇️ κ³¨λ“œλŠ” μ•„μ΄ν…μ΄ μ•„λ‹ˆμž–μ•„...
            if (itemKey == JGameBase.GoldItemKey)
            {
                NetDataCenter.NetUser.Gold += count;

                if (refreshVillageUI && JGameBase.IsDinoAdventure)
                    Zensator.Game.DinoAdventure.DaWindow_Village.Instance.RefreshWindow();
            }
            else if (netItem != null)
                NetDataCenter.NetItemInventory.SetStorageItem(netItem, netItem.SlotIndex);

            if (req_result != "")
                return null;

            return netItem;
        }

        /// <summary>
        /// Fetches one stored item by ID. It returns null on error or when offline.
        /// </summary>
        public static async Task<JNetData_Item> GetStorageItem(long itemID)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.GetWebMessage<JNetData_Item>("Item/GetStorageItem", new string[] { "itemID", itemID.ToString() });
            if (result.Result == "")
                return result.Value;

            return null;
        }

        /// <summary>
        /// Same return rule as SellItem: null on success or offline, error text otherwise. The
        /// cache is updated here by item ID, while SellItem passes the item object.
        /// </summary>
        public static async Task<string> RemoveStorageItem(JNetData_Item netItem, int itemCount)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.PostWebMessage("Item/RemoveStorageItem", new string[]
            {
                "itemID", netItem.ItemID.ToString(),
                "itemCount", itemCount.ToString()
            });

            if (result != "")
                return result;

            NetDataCenter.NetItemInventory.RemoveStorageItem(netItem.ItemID, itemCount);

            return null;
        }

        /// <summary>
        /// Returns the item as the server sent it back after reinforcing. The cached inventory is
        /// not updated here.
        /// </summary>
        public static async Task<JNetData_Item> ReinforceItem(JNetData_Item netitem)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.PostWebMessage<JNetData_Item>("Item/Reinforce", new
            {
                ItemID = netitem.ItemID,
            });

            if (result.Result == "")
                return result.Value;

            return null;
        }

        /// <summary>
        /// Sends the slot location and index already set on the item. The cached inventory is not
        /// changed here, so callers set those fields first.
        /// </summary>
        public static async Task<string> UpdateEquipItemSlot(JNetData_Item netItem)
        {
            if (!UsingContentServer)
                return null;

            var itemId = netItem.ItemID;
            var slotLocation = netItem.SlotLocation;
            var slotIndex = netItem.SlotIndex;

            return await JBestWebRequest.PostWebMessage("Item/UpdateEquipItemSlot",
                new string[] { "itemID", itemId.ToString(), "slotLocation", slotLocation.ToString(), "slotIndex", slotIndex.ToString() });
        }

        /// <summary>
        /// On success both the app instance and the data center hold the returned user, if there
        /// is one yet. Without the content server this returns "NotSupported".
        /// </summary>
        public static async Task<string> SignUp(JNetData_UserBase netUser)
        {
            if (GameClientRoot.UsingContentServer)
            {
                var result = await JBestWebRequest.SendWebMessage<JNetData_User>(eWebRequestMethod.Post, "Authentication/SignUp", netUser);

                if (result.Result != "")
                    return result.Result;

                // Before the first login there is no client instance yet (login makes it).
                if (null != JAppInstance.ClientInstance)
                {
                    // A game instance held by the scene has no user until the first login: the new user becomes it.
                    if (null == JAppInstance.ClientInstance.MyUser)
                        GameClientRoot.MyUser = GameClientRoot.NewUser(result.Value, JGameInstance.ClientInstance);
                    JAppInstance.ClientInstance.NetUser = result.Value;
                    JNetDataCenter.ClientInstance.NetUser = result.Value;
                }
            }
            else
                return "NotSupported";

            // An empty string is success, matching the web result convention used elsewhere.
            return "";
        }

        /// <summary>
        /// Logs in over the web, creates MyUser and makes its data the cached NetUser, keeping the
        /// login ID and password on it. It then loads friends, mails, guild, quests and user record
        /// in turn, returning the first non-empty result and skipping the rest. Next it loads the
        /// school class and avatars and picks the active or test avatar, then the guard avatars. An
        /// empty return means every step succeeded.
        /// </summary>
        public static async Task<string> Login(string loginId, string password, eTestAvatarType testAvatarType = eTestAvatarType.None)
        {
            string result = "";
            var setting = GameClientRoot.ContentServerSetting;
            if (GameClientRoot.UsingContentServer)
            {
                var webResult = await JBestWebRequest.PostWebMessage<JNetData_User>("Authentication/Login",
                    new { LoginId = loginId, Password = password });
                if (webResult.Result != "")
                    return webResult.Result;

                var user = GameClientRoot.MyUser = GameClientRoot.NewUser(webResult.Value, JGameInstance.ClientInstance);
                var dataCenter = NetDataCenter;
                // NetUser is set before the fetches below because GetMyGuild reads the guild ID
                // from it.
                var netUser = JNetDataCenter.ClientInstance.NetUser = MyUser.NetData as JNetData_User;
                netUser.LoginID = loginId;
                netUser.Password = password;

                if (setting.UsingSignalR)
                {
                    // The hub entity is created on the root and connected. With the room-list
                    // setting on, it also joins the LobbyRoomList group.
                    JEntity.NewDefaultEntity(ref GameClientRoot.WebSetting.SignalRHubCenter, GameClientRoot);
                    GameClientRoot.SignalRHubCenter.ConnectSignalRHub();

                    if (setting.UsingGameRoomList)
                        GameClientRoot.SignalRHubCenter.AddToGroup("LobbyRoomList");
                }

                result = await GetFriends();
                if (result != "")
                    return result;
                result = await GetMails();
                if (result != "")
                    return result;
                result = await GetMyGuild();
                if (result != "")
                    return result;
                result = await GetMyQuests();
                if (result != "")
                    return result;
                result = await GetUserRecord();
                if (result != "")
                    return result;

                JNetDataCenter.ClientInstance.NetSchoolClass = await GetSchoolClass(netUser.SchoolClassID);
                // Mission data is registered after quests and the user record have loaded, since
                // those fetches ran just above.
                JQuestSystem.Instance.RegisterAllMissionNetDatas();

                var avatarResult = await AvatarListAsync(netUser.UserID);
                if (avatarResult.Result != "")
                    return avatarResult.Result;
                dataCenter.NetAvatarDetails = avatarResult.Datas;
                // The active avatar is found by ActiveAvatarID. A test avatar type replaces that
                // pick with the first avatar of matching key. If neither matches, the cached
                // avatar, inventories and quick slots keep their earlier values.
                var netAvatarDetail = dataCenter.NetAvatarDetails.FirstOrDefault((a) => a.Avatar.AvatarID == netUser.ActiveAvatarID);
                if (testAvatarType != eTestAvatarType.None)
                {
                    var testAvatarKey = JGameInstance.ToAvatarKey(testAvatarType);
                    netAvatarDetail = dataCenter.NetAvatarDetails.FirstOrDefault((a) => a.Avatar.AvatarKey == testAvatarKey);
                }
                if (netAvatarDetail != null)
                {
                    dataCenter.NetMyAvatar = netAvatarDetail.Avatar;
                    dataCenter.NetItemInventory = netAvatarDetail.ItemInventory;
                    dataCenter.NetSkillInventory = netAvatarDetail.SkillInventory;
                    dataCenter.NetQuickSlots = netAvatarDetail.QuickSlots;
                }
                var guardAvatarResult = await GuardAvatarListAsync(netUser.UserID);
                if (guardAvatarResult.Result != "")
                    return guardAvatarResult.Result;
                dataCenter.NetGuardAvatars = guardAvatarResult.Values;
            }
            else
                return "NotSupported";

            // At this point result holds GetUserRecord's empty string, which passed the check
            // above.
            return result;
        }

        /// <summary>
        /// Returns false when the server replies with any text, and true when the reply is empty or
        /// there is no content server to ask.
        /// </summary>
        public static async Task<bool> SignUpCheckIDAsync(string signupId)
        {
            if (UsingContentServer)
            {
                string return0 = await JBestWebRequest.SendWebMessage(eWebRequestMethod.Get, "Authentication/SignUpCheckID",
                    new string[] { "signupId", signupId });
                if (return0 != "")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule as the ID check: any reply text gives false, and no content server gives true.
        /// </summary>
        public static async Task<bool> SignUpCheckEmailAsync(string email)
        {
            if (UsingContentServer)
            {
                string return0 = await JBestWebRequest.SendWebMessage(eWebRequestMethod.Get, "Authentication/SignUpCheckEmail",
                    new string[] { "email", email });
                if (return0 != "")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// With the content server, the server's text is returned; the user ID and password go as
        /// bare values. Offline, an empty password gives "NotExists", and anything else, including
        /// the default "0", gives "".
        /// </summary>
        public static async Task<string> SecondPasswordAsync(string second_password = "0")
        {
            if (UsingContentServer)
            {
                long userid = JAppInstance.ClientInstance.NetUser.UserID;
                return await JBestWebRequest.SendWebMessage(eWebRequestMethod.Get, "Authentication/SecondPassword",
                     new string[] { userid.ToString(), second_password });
            }
            else
            {
                if (second_password == "")
                    return "NotExists";
            }
            return "";
        }

        /// <summary>
        /// Picks the field and its server, caches both, copies their IP and port into NetSetting,
        /// then connects through ConnectFieldServerAsync. With a virtual content server both are
        /// built from current settings, so the copy writes the same IP and port back. Otherwise the
        /// matching request is sent with the start map and user ID, then the field's server is
        /// looked up. Either failure shows a bare "ERROR-" box and returns false.
        /// </summary>
        public static async Task<bool> RequestMatchingStartAsync()
        {
            var netSetting = GameClientRoot.NetSetting;
            var gameSetting = GameClientRoot.GameSetting;

            if (JEngineBase.IsVirtualContentServer)
            {
                JNetData_Field netField = JNetDataCenter.ClientInstance.NetField = new JNetData_Field()
                {
                    GameState = eFieldGameState.Wait,
                    MapName = gameSetting.StartFieldName,
                    UnitySceneName = gameSetting.StartFieldName
                };
                JNetData_ServerInfo netFieldServer = JNetDataCenter.ClientInstance.NetFieldServer = new JNetData_ServerInfo()
                {
                    ServerIp = netSetting.FieldServerIP,
                    ServerPort = netSetting.FieldServerPort
                };
            }
            else
            {
                var gameInstance = JGameInstance.ClientInstance;
                var myUser = gameInstance.MyUser;
                var mapName = gameSetting.StartFieldName;

                // Battle Matching
                var fieldResult = await JBestWebRequest.PostWebMessage<JNetData_Field>("Field/BattleMaching",
                    (req) => { req.AddField("MapName", mapName); req.AddField("UserID", myUser.UserID.ToString()); });

                if (fieldResult.Result != "")
                {
                    JWindow_MessageBox.Open(eMessageBoxType.OK, "ERROR-");
                    return false;
                }

                var netField = JNetDataCenter.ClientInstance.NetField = fieldResult.Value;

                var serverResult = await JBestWebRequest.GetWebMessage<JNetData_ServerInfo>("FieldServer/Get", new string[]
                {
                    "FieldServerID", netField.ServerInfoID.ToString()
                });
                if (serverResult.Result != "")
                {
                    JWindow_MessageBox.Open(eMessageBoxType.OK, "ERROR-");
                    return false;
                }
                var netFieldServer = JNetDataCenter.ClientInstance.NetFieldServer = serverResult.Value;
            }
            netSetting.FieldServerIP = JNetDataCenter.ClientInstance.NetFieldServer.ServerIp;
            netSetting.FieldServerPort = JNetDataCenter.ClientInstance.NetFieldServer.ServerPort;
            return await ConnectFieldServerAsync();
        }

        #region 퀀슀트
        /// <summary>
        /// Not gated on UsingContentServer. On success the cached Quests list is replaced; on
        /// failure it stays and the error text is returned.
        /// </summary>
        public static async Task<string> GetMyQuests()
        {
            var result = await JBestWebRequest.GetWebMessage<List<JNetData_Quest>>("Quest/List",
                new string[] { "userID", JNetDataCenter.ClientInstance.UserID.ToString() });

            if (result.Result == "")
                NetDataCenter.Quests = result.Value;

            return result.Result;
        }

        /// <summary>
        /// NewQuest and UpdateQuest return the server's copy on success, and null on error or
        /// offline. The cached Quests list is not changed.
        /// </summary>
        public static async Task<JNetData_Quest> NewQuest(JNetData_Quest netQuest)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.PostWebMessage<JNetData_Quest>("Quest/NewQuest", netQuest);
            if (result.Result == "")
                return result.Value;

            return null;
        }

        public static async Task<JNetData_Quest> UpdateQuest(JNetData_Quest netQuest)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.PostWebMessage<JNetData_Quest>("Quest/Update", netQuest);
            if (result.Result == "")
                return result.Value;

            return null;
        }
        #endregion

        #region 슀킬
        /// <summary>
        /// Requests a new skill inventory for the avatar with a GET. The cache is not updated here.
        /// </summary>
        public static async Task<JNetData_SkillInventory> NewSkillInventory(long ownerAvatarID)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.GetWebMessage<JNetData_SkillInventory>("Skill/NewSkillInventory", new string[] { "ownerAvatarID", ownerAvatarID.ToString() });
            if (result.Result == "")
                return result.Value;
            return null;
        }

        /// <summary>
        /// Returns the avatar's skill inventory, or null. NetSkillInventory is not replaced.
        /// </summary>
        public static async Task<JNetData_SkillInventory> GetSkillInventory(long ownerAvatarID)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.GetWebMessage<JNetData_SkillInventory>("Skill/GetSkillInventory", new string[] { "ownerAvatarID", ownerAvatarID.ToString() });
            if (result.Result == "")
                return result.Value;
            return null;
        }

        /// <summary>
        /// Adds the skill at the given slot and returns it on success. The cached skill inventory
        /// is not changed here.
        /// </summary>
        public static async Task<JNetData_Skill> AddSkill(long ownerAvatarID, int skillKey, int slotIndex)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.PostWebMessage<JNetData_Skill>("Skill/AddSkill", new
            {
                OwnerAvatarID = ownerAvatarID,
                SkillKey = skillKey,
                SlotIndex = slotIndex,
            });
            var req_result = result.Result;
            var netItem = result.Value;

            if (req_result != "")
                return null;

            return netItem;
        }
        #endregion


        /// <summary>
        /// Sends the gold value for the cached user ID. The returned record is not written to
        /// NetUserRecord and the cached Gold is left as it is.
        /// </summary>
        public static async Task<JNetData_UserRecord> UpdateGold(int gold)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.PostWebMessage<JNetData_UserRecord>("User/UpdateGold", new string[]
            {
                "userID", UserID, "gold", gold.ToString()
            });
            if (result.Result == "")
                return result.Value;

            return null;
        }

        /// <summary>
        /// exp defaults to 0 when only a level is sent. The returned record is passed back without
        /// being cached.
        /// </summary>
        public static async Task<JNetData_UserRecord> UpdateLevel(long avatarID, int level, int exp = 0)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.PostWebMessage<JNetData_UserRecord>("Avatar/UpdateLevel", new string[]
            {
               "avatarID", avatarID.ToString() , "level", level.ToString(), "exp", exp.ToString()
            });
            if (result.Result == "")
                return result.Value;

            return null;
        }

        /// <summary>
        /// Offline this returns null rather than the empty success string. On success NetUserRecord
        /// is replaced.
        /// </summary>
        public static async Task<string> GetUserRecord()
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.GetWebMessage<JNetData_UserRecord>("User/GetUserRecord",
                new string[] { "userID", JNetDataCenter.ClientInstance.UserID.ToString() });

            if (result.Result == "")
                NetDataCenter.NetUserRecord = result.Value;

            return result.Result;
        }

        /// <summary>
        /// Returns the server's copy of the record, and does not write it to NetUserRecord.
        /// </summary>
        public static async Task<JNetData_UserRecord> UpdateUserRecord(JNetData_UserRecord netRecord)
        {
            if (!UsingContentServer)
                return null;

            var result = await JBestWebRequest.PostWebMessage<JNetData_UserRecord>("User/UpdateUserRecord", netRecord);
            if (result.Result == "")
                return result.Value;

            return null;
        }
    }
}
