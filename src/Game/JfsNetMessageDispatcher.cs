/*
 * Wires the field server's network traffic to game logic by registering connect and disconnect
 * events plus message handlers on a TCP server, all through RegisterAll. The login handler stores
 * the new JGameUser in the peer's Tag, and every later handler recovers it with ToUser and
 * ToAvatar, so a peer must log in before its other messages can act. Field handlers cover entering
 * a field, starting and ending a battle, listing nearby pawns and confirming a field load. Avatar
 * handlers queue snapshot inputs, and relay movement and action changes to nearby peers after
 * checking that the sender controls the named avatar.
 */
using BestHTTP;
using System.Linq;
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game
{
    public class JfsNetMessageDispatcher : JNetMessageDispatcher
    {
        /// <summary>
        /// Shortcuts into the server root singleton, read on each access, so handlers always see
        /// the current field manager and default field.
        /// </summary>
        public static JfsServerRoot FieldServerRoot => JfsServerRoot.Instance;
        public static JfsFieldManager FieldManager => FieldServerRoot.FieldManager;
        public static JFieldScene DefaultOpenField => FieldManager.DefaultOpenField;

        /// <summary>
        /// Must run once before clients connect, because handlers are only looked up by message
        /// code or name once registered.
        /// </summary>
        public static void RegisterAll(JNetTcpServer netServer)
        {
            JEventHandler.RegisterEvent<JNetPeer>(
                nameof(OnNetClientConnected), OnNetClientConnected);
            JEventHandler.RegisterEvent<JNetPeer>(
                nameof(OnNetClientDisconnected), OnNetClientDisconnected);

            registerFields(netServer);
            registerAvatars(netServer);
        }
        public static void OnNetClientConnected(JNetPeer netClient)
        {
            JLogger.Write("[OnNetClientConnected]");
        }
        public static void OnNetClientDisconnected(JNetPeer netClient)
        {
            // Both lookups return null for a peer that disconnects before logging in, because its
            // Tag holds no JGameUser.
            var avatar = ToAvatar(netClient);
            var user = ToUser(netClient);
            // Cleanup targets the avatar's own field, falling back to the default open field when
            // there is no avatar or it is in no field.
            var defaultField = (avatar ? avatar.CurrentField : null) ?? FieldServerRoot.DefaultOpenField;
            JLogger.Write("[OnClientDisconnected] {0}", avatar ? avatar.Name : "Unknown");
            // Without a logged-in avatar, no pawns are removed, and only the user record is
            // dropped below.
            if (avatar && defaultField)
            {
                defaultField.RemovePawn(avatar);
                // Both guard avatars owned by the user leave the field together with the main
                // avatar.
                defaultField.RemovePawn(user.NetData.GuardAvatarIDs[0]);
                defaultField.RemovePawn(user.NetData.GuardAvatarIDs[1]);
                // When auto-removal is enabled and the last user has left, the field is cleared in
                // the background. WrapErrors handles failures, because the disconnect handler does
                // not await the task.
                if (FieldServerRoot.FieldServerSetting.AutoRemoveField && defaultField.GetUserCount() == 0)
                    FieldManager.LoadClearFieldAsync().WrapErrors();
            }
            // Runs even when no avatar was entered, so a user who logged in but never entered a
            // field is still released.
            if (user) FieldServerRoot.UserManager.Remove(user);
        }
        public static JGameUser ToUser(JNetPeer peer)
        {
            // The `as` cast gives null when Tag is unset or holds another type, and that null is
            // returned after the assert.
            var user = peer.Tag as JGameUser;
            JDebug.Assert(user, "");
            return user;
        }
        public static JAvatar ToAvatar(JNetPeer peer)
        {
            // Null when the peer has no user or the user has no active hero yet, which is how
            // handlers ignore peers that have not entered a field.
            return ToUser(peer)?.ActiveHero;
        }

        private static void registerAvatars(JNetTcpServer netServer)
        {
            netServer.RegisterMessageHandler(2005, (peer, reader) =>
            {
                // Inputs from peers without an avatar in a field are dropped before the payload is
                // read.
                var avatar = ToAvatar(peer);
                if (null == avatar || null == avatar.CurrentField) return;
                var field = avatar.CurrentField;
                // 받은 이력 등록
                var inputs = JSerialization.Deserialize<System.Collections.Generic.List<JNetData_NetSnapshotInput>>(reader);
                // Inputs are appended to the avatar's pending queue rather than applied here, so
                // processing happens wherever that queue is drained.
                avatar.PlayerInput_NetSnapshot.NetPendingInputs.AddRange(inputs);         
            });
            netServer.RegisterMessageHandler(1004, (peer, reader) =>
            {
                var avatar = ToAvatar(peer);
                if (null == avatar || null == avatar.CurrentField) return;
                var field = avatar.CurrentField;
                // Fields must be read in the order the client writes them: guid, position,
                // rotation, action code.
                var avatarGuid = reader.ReadInt64();
                var notiAvatar = (avatarGuid == avatar.AvatarID) ? avatar : field.FindAvatar(avatarGuid);
                if (null == notiAvatar) return;
                var pos = reader.ReadVector3();
                var rotY = reader.ReadSingle();
                var actionCode = reader.ReadInt32();
                var owner = ToUser(peer);
                // A sender may only move its own avatar or one of its two guard avatars. Any other
                // guid is dropped silently, so a client cannot move other players' pawns.
                if (notiAvatar != avatar && avatarGuid != owner.NetData.GuardAvatarIDs[0] && avatarGuid != owner.NetData.GuardAvatarIDs[1]) return;

                // The server only applies the position in EventSync mode, and in other sync modes
                // it just relays the message.
                if (JEngineBase.NetSyncMode == eNetSyncMode.EventSync)
                {
                    notiAvatar.Position = pos;
                    notiAvatar.RotationY = rotY;
                }
                // Relayed to other peers around the sender, not back to the sender, with the same
                // layout as received except that the guid written is notiAvatar's Guid.
                avatar.NetSendMessage(eNetPeerType.Others, eNetMulticastType.Around, JNetMessage.Make(
                    1004,
                    writer =>
                    {
                        writer.Write(notiAvatar.Guid);
                        writer.Write(pos);
                        writer.Write(rotY);
                        writer.Write(actionCode);
                    }));
            });
            netServer.RegisterMessageHandler(1005, (peer, reader) =>
            {
                var avatar = ToAvatar(peer);
                if (null == avatar || null == avatar.CurrentField) return;
                var field = avatar.CurrentField;
                // Same layout as 1004 with blend time and a 64-bit input state appended. The
                // client must write all six values in this order.
                var avatarGuid = reader.ReadInt64();
                var notiAvatar = (avatarGuid == avatar.AvatarID) ? avatar : field.FindAvatar(avatarGuid);
                if (null == notiAvatar) return;
                var pos = reader.ReadVector3();
                var rotY = reader.ReadSingle();
                var nextActionCode = reader.ReadInt32();
                var blendTime = reader.ReadInt32();
                var inputState = reader.ReadInt64();
                var owner = ToUser(peer);
                if (notiAvatar != avatar && avatarGuid != owner.NetData.GuardAvatarIDs[0] && avatarGuid != owner.NetData.GuardAvatarIDs[1]) return;

                if (JEngineBase.NetSyncMode == eNetSyncMode.EventSync)
                {
                    notiAvatar.Position = pos;
                    notiAvatar.RotationY = rotY;
                    // Switches the avatar's action chart with the given blend time, keeping the
                    // server's animation state in step with the client.
                    notiAvatar.ActionScriptController.ChangeActionChart(nextActionCode, false, blendTime);
                }
                avatar.NetSendMessage(eNetPeerType.Others, eNetMulticastType.Around, JNetMessage.Make(
                    1005,
                    writer =>
                    {
                        // Here the guid is echoed exactly as received, with the input state passed
                        // along untouched.
                        writer.Write(avatarGuid);
                        writer.Write(pos);
                        writer.Write(rotY);
                        writer.Write(nextActionCode);
                        writer.Write(blendTime);
                        writer.Write(inputState);
                    }));
            });
        }

        private static void registerFields(JNetTcpServer netServer)
        {
            netServer.RegisterSimpleMessageHandler(nameof(JNetMessageList.C2FS_LoginField), (peer, reader) =>
            {
                JLogger.Write("[Network]" + nameof(JNetMessageList.C2FS_LoginField));
                // Login creates the server-side user from the client's data and binds it to the
                // peer, and every other handler needs that binding.
                var netUser = JSerialization.Deserialize<JNetData_User>(reader);
                var user = JEngineRoot.Instance.NewUser(netUser);
                peer.Tag = user;
                // With a LoginID of 42, the user is named "User-42".
                user.Name = $"User-{user.NetData.LoginID}";
                user.SetNetClient(peer as JNetTcpClient, user.Guid, user.NetData);

                peer.SendSimpleMessage(nameof(JNetMessageList.FS2C_LoginField), "ok");

            });
            // JGameNetClient asks to enter as message 1001: the avatar detail, the field name, the main-avatar flag.
            netServer.RegisterMessageHandler(1001, async (peer, reader) =>
            {
                var user = ToUser(peer);
                if (null == user)
                {
                    JLogger.Write("[Error]User Null");
                    return;
                }
                JLogger.Write("[Network][C2FS_EnterField]{0}", user.Name);


                var res = JSerialization.Deserialize<JNetData_AvatarDetail>(reader);
                var netAvatar = res.Avatar;
                var fieldID = netAvatar.FieldID;
                // An unknown or missing field ID falls back to the default open field, and only
                // when neither exists is the request dropped.
                var currentField = FieldManager.FindField(fieldID) ?? FieldManager.DefaultOpenField;
                if (null == currentField)
                {
                    JLogger.Write("[Error][C2FS_EnterField]{0}", user.Name);
                    return;
                }
                // The avatar is created with Authority role, making the server the owner of its
                // state, from the avatar, skill and item data the client sent.
                var avatar = await JGameAssetManager.LoadAvatarAsync(new JAvatarCreationOption()
                {
                    NetAvatar = netAvatar,
                    NetSkillInven = res.SkillInventory,
                    NetItemInven = res.ItemInventory,

                    OwnerUser = user,
                    NetRole = eNetRole.Authority,
                });
                avatar.SkillController.LearnAllSkills(avatar.NetData.DataInfo_AvatarClass);

                // The reply carries the field and avatar data before the avatar is added to the
                // field.
                peer.SendSimpleMessage(nameof(JNetMessageList.FS2C_EnterFieldAvatar), "ok", currentField.NetData, avatar.NetData);

                currentField.AddPawn(avatar, true);
                avatar.ActiveScene = currentField;
                // Setting ActiveHero last means movement and input messages from this peer stay
                // ignored until the avatar is fully placed.
                user.ActiveHero = avatar;

            });
            netServer.RegisterSimpleMessageHandler(nameof(JNetMessageList.C2FS_StartBattle), async (peer, reader) =>
            {
                JLogger.Write("[Network]" + nameof(JNetMessageList.C2FS_StartBattle));
                var user = ToUser(peer);
                if (null == user) return;
                var field = FieldManager.MainField;
                // The map name is read before the null check, so the payload is consumed even when
                // the main field already exists.
                var defaultMapName = JSerialization.Deserialize<string>(reader);
                if (null == field)
                {
                    // The main field is created lazily by the first StartBattle request and then
                    // reused by later ones.
                    field = FieldManager.MainField = await FieldManager.InstantiateFieldAsync(defaultMapName);
                }
                if (FieldServerRoot.UsingContentServer)
                {
                    field.NetData.GameState = eFieldGameState.Play;
                    // With a content server, the new Play state is posted before any client is
                    // told. A non-empty response counts as failure and stops the broadcast.
                    var nResult = await JBestWebRequest.PostWebMessage("Field/UpdateFieldState", req =>
                    {
                        req.AddField("FieldID", field.NetData.FieldID.ToString());
                        req.AddField("FieldState", field.NetData.GameState.ToString());
                    });

                    if (nResult != "")
                    {
                        JLogger.WriteError("[ERROR] " + nameof(JNetMessageList.C2FS_StartBattle));
                        return;
                    }
                }
                // Sent to every user the user manager holds, not only those in the main field.
                FieldServerRoot.UserManager.Broadcast(
                    JNetMessage.MakeSimple(nameof(JNetMessageList.FS2Noti_Field_StartBattle))
                );
            });
            netServer.RegisterSimpleMessageHandler(nameof(JNetMessageList.C2FS_ForceEndBattle), async (peer, reader) =>
            {
                JLogger.Write("[Network]" + nameof(JNetMessageList.C2FS_ForceEndBattle));
                var user = ToUser(peer);
                var field = FieldServerRoot.DefaultOpenField;
                if (null == user || null == field) return;
                // Clients in the default field are told the battle ended before it is cleared, so
                // the message goes out while they are still in it.
                field.NetBroadcast(
                    JNetMessage.MakeSimple(nameof(JNetMessageList.FS2Noti_Field_EndBattle))
                );
                
                await FieldManager.LoadClearFieldAsync();
            });

            netServer.RegisterSimpleMessageHandler(nameof(JNetMessageList.C2FS_ReqAroundPawns), (peer, reader) =>
            {
                var user = ToUser(peer);
                // Unlike the other handlers, user and ActiveHero are dereferenced without a check,
                // so only a logged-in peer reaches the field test.
                var avatar = user.ActiveHero;
                var field = avatar?.CurrentField;
                if (null == field) return;

                // Copied to an array so the count can be written before the pawn entries.
                JGamePawn[] gamePawns = field.FindGamePawns(avatar).ToArray();
                peer.SendSimpleMessage(nameof(JNetMessageList.FS2C_AroundPawns),
                (writer) =>
                {
                    // Layout: "ok", the pawn count, then each pawn's NetData, with item and skill
                    // inventories following only for avatars. Readers must check each pawn's type
                    // to know whether inventories follow.
                    JSerialization.Serialize(writer, "ok");
                    JSerialization.Serialize(writer, gamePawns.Length);
                    for (int i = 0; i < gamePawns.Length; i++)
                    {
                        var pawn = gamePawns[i];
                        var avator = pawn as JAvatar;
                        // Live position and rotation are copied into the avatar's NetData so the
                        // snapshot reflects where the avatar is now.
                        if (avator != null) pawn.NetData.Position = avator.Position;
                        if (avator != null) pawn.NetData.RotationY = avator.RotationY;
                        JSerialization.Serialize(writer, pawn.NetData);
                        if (avator != null)
                        {
                            JSerialization.Serialize(writer, avator.NetItemInventory);
                            JSerialization.Serialize(writer, avator.NetSkillInventory);
                        }
                    }
                }
                );
            });
            netServer.RegisterSimpleMessageHandler(nameof(JNetMessageList.C2FS_LoadFieldCompleted), (peer, reader) =>
            {
                var user = ToUser(peer);
                var avatar = user.ActiveHero;
                // Acknowledges the client's load without changing any server state.
                peer.SendSimpleMessage(nameof(JNetMessageList.FS2C_LoadFieldCompleted), "ok");
            });
        }
        /// <summary>
        /// Builds fixed inventories: two items in storage 0, the second equipped in the right hand,
        /// and nine level-1 skills.
        /// </summary>
        private static (JNetData_ItemInventory, JNetData_SkillInventory)
            initTestAvatar(JNetData_Avatar netAvatar)
        {
            var netItemInventory = new JNetData_ItemInventory();
            netItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 235 });
            netItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 241 });
            netItemInventory.SetEquipItem(eEquipItemSlot.RightHand, netItemInventory.GetStorageItem(0, 1));

            var netSkillInventory = new JNetData_SkillInventory();
            for (int i = 0; i < 3; i++)
                netSkillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30002001 + i * 10, SkillLevelSet = 1 });
            for (int i = 0; i < 6; i++)
                netSkillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30001001 + i * 10, SkillLevelSet = 1 });
            return (netItemInventory, netSkillInventory);
        }
    }
}
