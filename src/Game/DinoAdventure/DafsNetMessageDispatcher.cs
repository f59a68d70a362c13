/*
 * Sets up the field server's network handlers. RegisterAll subscribes the connect and disconnect
 * events, then registers the field handlers and the avatar handlers on the given TCP server. Every
 * handler finds its sender through the peer's Tag, which C2FS_LoginField assigns. Most handlers
 * then take the user's active hero and drop the message when there is no hero or the hero is in no
 * field. So a client has to log in and enter a field with its main avatar before movement, item,
 * damage or talk messages do anything. Relayed messages are written back in the same field order
 * they were read.
 */
using Zensator.Network;
using System.Linq;
using UnityEngine;

namespace Zensator.Game.DinoAdventure
{
    public class DafsNetMessageDispatcher : JNetMessageDispatcher
    {
        /// <summary>
        /// Read from DafsServerRoot.Instance on every access, so handlers use whatever instance is
        /// current when a message arrives, not one captured at registration.
        /// </summary>
        public static DafsServerRoot ServerRoot => DafsServerRoot.Instance;
        public static DafsFieldManager FieldManager => ServerRoot.FieldManager;

        /// <summary>
        /// Call once per server before clients send messages; handlers registered here run for
        /// every connected peer.
        /// </summary>
        public static void RegisterAll(JNetTcpServer netServer)
        {
            // The event keys come from nameof, so renaming either handler method also changes the
            // event name it subscribes to.
            JEventHandler.RegisterEvent<JNetPeer>(nameof(OnNetClientConnected), OnNetClientConnected);
            JEventHandler.RegisterEvent<JNetPeer>(nameof(OnNetClientDisconnected), OnNetClientDisconnected);

            registerFields(netServer);
            registerAvatars(netServer);
        }

        public static void OnNetClientConnected(JNetPeer netClient)
        {
            JLogger.Write("[OnNetClientConnected]");
        }

        public static void OnNetClientDisconnected(JNetPeer netClient)
        {
            // On disconnect the hero and both guard slots leave the hero's field, and then the
            // user leaves the user manager. With no hero, or a hero outside any field, the pawn
            // removals are skipped but the user is still removed.
            JAvatar avatar = ToAvatar(netClient);
            JGameUser user = ToUser(netClient);
            JFieldScene field = avatar != null ? avatar.CurrentField : null;
            JLogger.Write("[OnClientDisconnected] {0}", avatar != null ? avatar.Name : "Unknown");
            if (avatar != null && field != null)
            {
                field.RemovePawn(avatar, true, true);
                // Guard slots 0 and 1 are the two entries that C2FS_SetGuardAvatarFormation
                // writes.
                field.RemovePawn(user.NetData.GuardAvatarIDs[0], true, false);
                field.RemovePawn(user.NetData.GuardAvatarIDs[1], true, false);
            }

            if (user != null)
            {
                ServerRoot.UserManager.Remove(user);
            }
        }

        // message 공통 구조

        public static JGameUser ToUser(JNetPeer peer)
        {
            // A Tag that is unset or holds another type gives null here; callers still null-check
            // the result after the assert.
            JGameUser user = peer.Tag as JGameUser;
            JDebug.Assert(user != null, "");
            return user;
        }

        // peer.Tag = User
        public static JAvatar ToAvatar(JNetPeer peer) => ToUser(peer)?.ActiveHero;

        // 아바타 관련 네트워크
        static void registerAvatars(JNetTcpServer netServer)
        {
            // Payload order is an int64 avatar id, a Vector3 position, a float Y rotation and an
            // int32 action code. The handler reads the id first so it can drop a message for a
            // pawn the sender doesn't control before it reads the rest.
            netServer.RegisterMessageHandler(JNetMessage.eType.Sync_Avatar_Movement, (peer, reader) =>
            {
                JAvatar avatar = ToAvatar(peer);
                if (avatar == null || avatar.CurrentField == null)
                {
                    return;
                }

                long avatarGuid = reader.ReadInt64();
                JFieldScene field = avatar.CurrentField;
                // The target is the hero when the id matches its AvatarID, or a guard when the id
                // is listed in the user's GuardAvatarIDs and found in the same field. For example,
                // with guards {501, 502}, id 502 resolves through FindAvatar(502), and id 777
                // gives null and the message is dropped.
                JAvatar targetAvatar = avatarGuid == avatar.AvatarID ? avatar : (ToUser(peer).NetData.GuardAvatarIDs.Contains(avatarGuid) ? field.FindAvatar(avatarGuid) : null);
                if (targetAvatar == null)
                {
                    return;
                }

                Vector3 pos = reader.ReadVector3();
                float rotY = reader.ReadSingle();
                int actionCode = reader.ReadInt32();

                // The server applies the pose only in EventSync mode; in any other mode it just
                // relays the values.
                if (JEngineBase.NetSyncMode == eNetSyncMode.EventSync)
                {
                    targetAvatar.Position = pos;
                    targetAvatar.RotationY = rotY;
                }

                // around
                avatar.NetSendMessage(
                    eNetPeerType.Others,
                    eNetMulticastType.Around,
                    JNetMessage.Make(
                        JNetMessage.eType.Sync_Avatar_Movement,
                        (writer) =>
                        {
                            // The relayed id is the target's Guid property, while the incoming id
                            // was compared against AvatarID.
                            writer.Write(targetAvatar.Guid);
                            writer.Write(pos);
                            writer.Write(rotY);
                            writer.Write(actionCode);
                        }));
            });

            // Uses the same target rule as movement. The payload adds an int32 blend time and an
            // int64 input state after the action code.
            netServer.RegisterMessageHandler(JNetMessage.eType.Sync_Avatar_ActionCode, (peer, reader) =>
            {
                JAvatar avatar = ToAvatar(peer);
                if (avatar == null || avatar.CurrentField == null)
                {
                    return;
                }

                JFieldScene field = avatar.CurrentField;
                long avatarGuid = reader.ReadInt64();
                JAvatar targetAvatar = avatarGuid == avatar.AvatarID ? avatar : (ToUser(peer).NetData.GuardAvatarIDs.Contains(avatarGuid) ? field.FindAvatar(avatarGuid) : null);
                if (targetAvatar == null)
                {
                    return;
                }

                Vector3 pos = reader.ReadVector3();
                float rotY = reader.ReadSingle();
                int nextActionCode = reader.ReadInt32();
                int blendTime = reader.ReadInt32();
                long inputState = reader.ReadInt64();

                if (JEngineBase.NetSyncMode == eNetSyncMode.EventSync)
                {
                    targetAvatar.Position = pos;
                    targetAvatar.RotationY = rotY;
                    // In EventSync mode the server also switches the target's action chart, using
                    // the received blend time.
                    targetAvatar.ActionScriptController.ChangeActionChart(nextActionCode, false, blendTime);
                }

                avatar.NetSendMessage(
                    eNetPeerType.Others, eNetMulticastType.Around,
                    JNetMessage.Make(JNetMessage.eType.Sync_Avatar_ActionCode, (writer) =>
                    {
                        // The relay writes the received id and passes inputState through
                        // unchanged, since the server never reads it.
                        writer.Write(avatarGuid);
                        writer.Write(pos);
                        writer.Write(rotY);
                        writer.Write(nextActionCode);
                        writer.Write(blendTime);
                        writer.Write(inputState);
                    }));
            });

            // The attacker may be the hero or any avatar found in the hero's field. This is wider
            // than the movement rule, which accepts only the hero and its listed guards.
            netServer.RegisterMessageHandler(JNetMessage.eType.BroadcastDamageData, (peer, reader) =>
            {
                JAvatar avatar = ToAvatar(peer);
                if (avatar == null || avatar.CurrentField == null)
                {
                    return;
                }

                JFieldScene field = avatar.CurrentField;
                JNetData_Damage netDamage = JSerialization.Deserialize<JNetData_Damage>(reader);
                JAvatar attacker = netDamage.Attacker == avatar.AvatarID ? avatar : field.FindAvatar(netDamage.Attacker);
                if (attacker == null)
                {
                    return;
                }

                // 공격자에게도 피격 확인 메시지.
                attacker.ActionScriptController.OnNetRecv_ApplyAttackDamage(netDamage);
            });

            // The payload is an int64 followed by the item data; both must be read in this order
            // to reach the item.
            netServer.RegisterSimpleMessageHandler("Noti_AvatarEquipItem", async (peer, reader) => // 장착 메시지
            {
                JAvatar avatar = ToAvatar(peer);
                if (avatar == null || avatar.CurrentField == null)
                {
                    return;
                }

                long guid = JSerialization.Deserialize<long>(reader);
                JNetData_Item netItem = JSerialization.Deserialize<JNetData_Item>(reader);
                // The equip task goes to WrapErrors instead of being awaited, so the handler
                // returns before equipping finishes.
                avatar.ItemInventory.EquipItemAsync(netItem, true, true).WrapErrors();
            });

            // The payload is an int64 followed by the slot. Unlike equip, the unequip call is
            // awaited before the handler completes.
            netServer.RegisterSimpleMessageHandler("Noti_AvatarUnequipItem", async (peer, reader) => // 장비 해제 메시지
            {
                JAvatar avatar = ToAvatar(peer);
                if (avatar == null || avatar.CurrentField == null)
                {
                    return;
                }
                long guid = JSerialization.Deserialize<long>(reader);
                eEquipItemSlot slot = JSerialization.Deserialize<eEquipItemSlot>(reader);
                await avatar.ItemInventory.UnequipItemBySlotIndex(slot, true, true);
            });

            // C2FS_ItemBuy
            netServer.RegisterSimpleMessageHandler("C2FS_ItemBuy", async (peer, reader) => {
                JAvatar avatar = ToAvatar(peer);
                JGameUser user = ToUser(peer);
                if (avatar == null || avatar.CurrentField == null)
                {
                    return;
                }
                var netItem = JSerialization.Deserialize<JNetData_Item>(reader);
                // An item with no data info, or with a buy price of zero or less, is ignored, so
                // nothing is stored and no gold changes.
                if (netItem.DataInfo == null || netItem.DataInfo.BuyPrice <= 0) // only an item the store sells
                {
                    return;
                }
                // The item goes into storage at the slot index sent by the client, and then the
                // price is taken. For example, 250 gold and a buy price of 100 leave 150.
                avatar.NetItemInventory.SetStorageItem(netItem, netItem.SlotIndex);
                user.NetData.Gold -= netItem.DataInfo.BuyPrice;
                return;
            });

            // C2FS_ItemSell
            netServer.RegisterSimpleMessageHandler("C2FS_ItemSell", async (peer, reader) => {
                JAvatar avatar = ToAvatar(peer);
                JGameUser user = ToUser(peer);
                if (avatar == null || avatar.CurrentField == null)
                {
                    return;
                }
                var netItem = JSerialization.Deserialize<JNetData_Item>(reader);
                var count = JSerialization.Deserialize<int>(reader);
                // A count of zero or less is ignored before any storage or gold change.
                if (count <= 0)
                {
                    return;
                }
                avatar.NetItemInventory.RemoveStorageItem(netItem, count);
                // Gold rises by SellPrice times count; for example, a sell price of 30 and a count
                // of 4 add 120. The checked product throws OverflowException rather than wrapping,
                // and then the gold line does not run.
                user.NetData.Gold += checked(netItem.DataInfo.SellPrice * count);
                return;
            });
        }

        // 필드 관련 네트워크
        static void registerFields(JNetTcpServer netServer)
        {
            // Login builds a user from the serialized user data and binds it to the peer before
            // replying "ok".
            netServer.RegisterSimpleMessageHandler("C2FS_LoginField", (peer, reader) => // 필드 서버로 로그인
            {
                JLogger.Write("[Network]C2FS_LoginField");
                JNetData_User netUser = JSerialization.Deserialize<JNetData_User>(reader);
                JUser user = JEngineRoot.Instance.NewUser(netUser);
                // Every later handler finds its user through this Tag via ToUser.
                peer.Tag = user;
                user.Name = $"User-{user.NetData.LoginID}";
                user.SetNetClient(peer as JNetTcpClient, user.Guid, user.NetData);

                peer.SendSimpleMessage("FS2C_LoginField", "ok");
            });

            // Payload order is the avatar detail, the start field name and an isMainAvatar flag.
            // The avatar is reused from the user's previous field when it is found there;
            // otherwise it is loaded new. Either way it is added to the target field.
            netServer.RegisterMessageHandler(JNetMessage.eType.C2FS_EnterField, async (peer, reader) => // 필드 입장 요청
            {
                JGameUser user = ToUser(peer);
                if (null == user)
                {
                    JLogger.Write("[Error]User Null");
                    return;
                }

                JLogger.Write("[Network][C2FS_EnterField]{0}", user.Name);

                long classId = user.NetData.SchoolClassID;
                JNetData_AvatarDetail netAvatarDetail = JSerialization.Deserialize<JNetData_AvatarDetail>(reader);
                string startFieldName = JSerialization.Deserialize<string>(reader);
                bool isMainAvatar = JSerialization.Deserialize<bool>(reader);

                JNetData_Avatar netAvatar = netAvatarDetail.Avatar;
                long fieldID = netAvatar.FieldID;

                JFieldScene prevField = user.ActiveScene as JFieldScene;
                // Fields are keyed by the user's SchoolClassID and the field name, so users with
                // the same class id asking for the same name land in the same field.
                JFieldScene nextField = await FieldManager.FindOrMakeField(classId, startFieldName);

                JAvatar avatar = null;
                if (null == nextField)
                {
                    JLogger.Write("[Error][C2FS_EnterField]{0}", user.Name);
                    return;
                }

                // The previous field is the user's ActiveScene, which only main-avatar entries
                // update, so a guard's entry is looked up in the hero's current field.
                avatar = prevField != null ? prevField.FindAvatar(netAvatar.AvatarID) : null;

                if (avatar != null && avatar.CurrentField != null)
                {
                    // Moving an avatar clears it and both guard slots from the old field before it
                    // joins the new one, so the same ids are not left behind in two fields.
                    prevField.RemovePawn(avatar, true, false); // 기존 필드에서 제거
                    // 경호원 제거
                    prevField.RemovePawn(user.NetData.GuardAvatarIDs[0], true, false);
                    prevField.RemovePawn(user.NetData.GuardAvatarIDs[1], true, false);
                }

                if (null == avatar) // 이전 필드에서 못찾거나 새로 만들어야 한다.
                {
                    avatar = await JGameAssetManager.LoadAvatarAsync(new JAvatarCreationOption()
                    {
                        NetAvatar = netAvatar,
                        NetSkillInven = netAvatarDetail.SkillInventory,
                        NetItemInven = netAvatarDetail.ItemInventory,
                        OwnerUser = user,
                        NetRole = eNetRole.SimulatedProxy,
                    });

                    // Only a newly loaded main avatar learns every skill of its class and becomes
                    // the user's ActiveHero; a reused avatar keeps its state.
                    if (isMainAvatar)
                    {
                        avatar.SkillController.LearnAllSkills(avatar.NetData.DataInfo_AvatarClass);
                        avatar.IsMainAvatar = true;
                        user.ActiveHero = avatar;
                    }
                }

                if (isMainAvatar)
                {
                    // The reply carries the field and avatar data and is sent before ActiveScene
                    // changes and before the avatar is added to the field.
                    peer.SendSimpleMessage("FS2C_EnterFieldAvatar", "ok", nextField.NetData, avatar.NetData);
                    user.ActiveScene = nextField;
                }

                // Both main and non-main avatars are added here, after the optional reply.
                nextField.AddPawn(avatar, true);
            });

            netServer.RegisterMessageHandler(JNetMessage.eType.C2FS_ExitField, (peer, reader) => // 필드 나가기 요청
            {
                JAvatar avatar = ToAvatar(peer);
                if (null == avatar || null == avatar.CurrentField)
                {
                    return;
                }

                // The pawn id comes from the payload and is removed from the hero's current field,
                // so it can name the hero or another pawn in that field.
                long avatarId = JSerialization.Deserialize<long>(reader);
                JLogger.Write("[Network][FS2Noti_Field_RemovePawn]" + avatarId);
                avatar.CurrentField.RemovePawn(avatarId, false, true);
            });

            netServer.RegisterMessageHandler(JNetMessage.eType.FieldItemDrop, (peer, reader) => // 필드 아이템 드롭
            {
                JAvatar avatar = ToAvatar(peer);
                if (avatar == null || avatar.CurrentField == null)
                {
                    return;
                }

                JFieldScene field = avatar.CurrentField;
                JNetData_FieldItem netItemInfo = JSerialization.Deserialize<JNetData_FieldItem>(reader);
                // The drop's owner is resolved like a damage attacker: the hero itself, or any
                // avatar found in the hero's field.
                JAvatar otherAvatar = netItemInfo.NetItem.OwnerID == avatar.AvatarID ? avatar : field.FindAvatar(netItemInfo.NetItem.OwnerID);
                if (otherAvatar == null)
                {
                    return;
                }

                otherAvatar.ActionScriptController.OnNetRecv_ItemDrop(netItemInfo);
            });

            netServer.RegisterSimpleMessageHandler("C2FS_SetGuardAvatarFormation", (peer, reader) => // 경호원 편성 설정
            {
                JGameUser user = ToUser(peer);
                if (user == null)
                {
                    return;
                }

                int index = JSerialization.Deserialize<int>(reader);
                long id = JSerialization.Deserialize<long>(reader);

                JNetData_User netUser = user.NetData;
                // Only indices 0 and 1 are stored, so index 2 or -1 leaves the formation
                // unchanged. These ids are the ones the movement and action-code handlers accept
                // as guards.
                if (index >= 0 && index < 2)
                {
                    netUser.GuardAvatarIDs[index] = id;
                }
            });

            netServer.RegisterSimpleMessageHandler("C2FS_ReqAroundPawns", (peer, reader) => // 주변 Pawn 데이터 요청
            {
                JAvatar avatar = ToUser(peer).ActiveHero;
                JFieldScene field = avatar?.CurrentField;
                if (field == null)
                {
                    return;
                }

                // Pawns with null NetData are left out so that each entry in the reply can be
                // serialized.
                JGamePawn[] gamePawns = field.FindGamePawns(avatar).Where(p => p != null && p.NetData != null).ToArray();
                // The reply is "ok", then the pawn count, then each pawn's NetData. For avatars
                // only, the item and skill inventories follow, so the reader has to tell the pawn
                // type from the NetData to know whether two more objects come next.
                peer.SendSimpleMessage("FS2C_AroundPawns", writer =>
                {
                    JSerialization.Serialize(writer, "ok");
                    JSerialization.Serialize(writer, gamePawns.Length);
                    for (int i = 0; i < gamePawns.Length; i++)
                    {
                        JGamePawn p = gamePawns[i];
                        JAvatar a = p as JAvatar;
                        // write net data
                        p.NetData.Position = p.Position;
                        p.NetData.RotationY = p.RotationY;
                        JSerialization.Serialize(writer, p.NetData);
                        if (a != null)
                        {
                            JSerialization.Serialize(writer, a.NetItemInventory);
                            JSerialization.Serialize(writer, a.NetSkillInventory);
                        }
                    }
                });
            });

            netServer.RegisterSimpleMessageHandler("C2FS_LoadFieldCompleted", (peer, reader) => // 필드 로드 완료
            {
                JAvatar avatar = ToUser(peer).ActiveHero;
                // The reply is sent regardless of the hero's state.
                peer.SendSimpleMessage("FS2C_LoadFieldCompleted", "ok");
            });

            netServer.RegisterMessageHandler(JNetMessage.eType.BroadcastTalkData, (peer, reader) => // 대화 브로드캐스트
            {
                JAvatar avatar = ToAvatar(peer);
                if (avatar == null || avatar.CurrentField == null)
                {
                    return;
                }

                JFieldScene field = avatar.CurrentField;
                // The talk data is re-sent exactly as it was read, with the AroundWithMe multicast
                // type rather than the Around type used for movement.
                var talk = JSerialization.Deserialize<JNetData_Talk>(reader);

                avatar.NetSendMessage(eNetPeerType.Others, eNetMulticastType.AroundWithMe,
                    JNetMessage.Make(JNetMessage.eType.BroadcastTalkData, talk));
            });

            netServer.RegisterSimpleMessageHandler("C2FS_GuildNotice", (peer, reader) => // 길드 공지
            {
                JGameUser user = ToUser(peer);
                if (user == null)
                {
                    return;
                }

                string message = JSerialization.Deserialize<string>(reader);
                // The server fills in the sender id and name from the user's data, so the client
                // supplies only the message text.
                JNetMessage notice = JNetMessage.Make(JNetMessage.eType.BroadcastTalkData, new JNetData_Talk()
                {
                    SenderID = user.NetData.UserID,
                    SenderName = user.NetData.Name,
                    Message = message,
                    TalkType = eTalkType.Guild,
                    MessageType = eTalkMessageType.Text
                });

                // 접속한 같은 길드원 모두에게 (나 포함)
                foreach (JNetPeer member in netServer.Connections.Where(c => (c.Tag as JGameUser)?.NetData.GuildID == user.NetData.GuildID))
                {
                    member.SendMessage(notice);
                }
            });
        }
    }
}
