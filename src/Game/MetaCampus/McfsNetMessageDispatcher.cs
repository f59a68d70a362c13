/*
 * Routes client messages on the field server to game objects, and reports clients joining and
 * leaving. RegisterAll hooks the connect and disconnect events, then registers the field and
 * avatar message handlers on the TCP server. Each handler finds the sender's user through
 * peer.Tag, and usually its hero through ActiveHero. It checks that the hero stands in a field,
 * reads the payload in a fixed order, updates server state, and often relays the result to nearby
 * peers. C2FS_LoginField must arrive first because it sets peer.Tag, and ActiveHero and
 * ActiveScene are set only by FieldEnterField for a main avatar.
 */
using Zensator.Network;
using System.Linq;
using UnityEngine;

namespace Zensator.Game.MetaCampus
{
    /// <summary>
    /// Has only static members, so every handler shares server state through the McfsServerRoot
    /// singleton instead of through fields of its own.
    /// </summary>
    public class McfsNetMessageDispatcher : JNetMessageDispatcher
    {
        public static McfsServerRoot ServerRoot => McfsServerRoot.Instance;
        /// <summary>
        /// Reads through ServerRoot on each access, so it always follows whatever
        /// McfsServerRoot.Instance returns at call time.
        /// </summary>
        public static McfsFieldManager FieldManager => ServerRoot.FieldManager;

        /// <summary>
        /// Declared with new, so it hides the base RegisterAll, and only calls made through this
        /// type install these handlers. The connect and disconnect events are subscribed before any
        /// message handler is registered.
        /// </summary>
        public new static void RegisterAll(JNetTcpServer netServer)
        {
            JEventHandler.RegisterEvent<JNetPeer>("OnNetClientConnected", OnNetClientConnected);
            JEventHandler.RegisterEvent<JNetPeer>("OnNetClientDisconnected", OnNetClientDisconnected);

            registerFields(netServer);
            registerAvatars(netServer);
        }

        public static void OnNetClientConnected(JNetPeer netClient)
        {
            JLogger.Write("[OnNetClientConnected]");
        }
        /// <summary>
        /// Tears down the peer's presence: the hero and both guard slots leave the hero's field,
        /// then the user leaves UserManager. The user is removed even when no hero or field exists,
        /// for example when a client logs in but never enters a field.
        /// </summary>
        public static void OnNetClientDisconnected(JNetPeer netClient)
        {
            var avatar    = ToAvatar(netClient);
            var userScene = ToUser(netClient);
            var field     = null != avatar ? avatar.CurrentField : null;

            JLogger.Write("[OnClientDisconnected] {0}", null != avatar ? avatar.Name : "Unknown");

            if (null != avatar && null != field)
            {
                field.RemovePawn(avatar, true, true);
                // GuardAvatarIDs is read at the fixed indexes 0 and 1, the same two slots that
                // C2FS_SetGuardAvatarFormation writes.
                field.RemovePawn(userScene.NetData.GuardAvatarIDs[0], true);
                field.RemovePawn(userScene.NetData.GuardAvatarIDs[1], true);
            }

            if (null != userScene)
            {
                ServerRoot.UserManager.Remove(userScene, true);
            }
        }

        /// <summary>
        /// peer.Tag holds a JGameUser only after C2FS_LoginField. Before that, the as cast yields
        /// null and the assertion reports it, and null is then returned to the caller.
        /// </summary>
        public static JGameUser ToUser(JNetPeer peer)
        {
            var scene = peer.Tag as JGameUser;
            JDebug.Assert(null != scene, "");
            return scene;
        }

        /// <summary>
        /// Returns null when the peer has no user or the user has no ActiveHero yet, and every
        /// handler that uses it stops on that null.
        /// </summary>
        public static JAvatar ToAvatar(JNetPeer peer)
        {
            var scene = ToUser(peer);
            return scene?.ActiveHero;
        }

        static void registerAvatars(JNetTcpServer netServer)
        {
            //Avatar Action
            netServer.RegisterMessageHandler((int)eNetMessageProtocol.AvatarTransform, (peer, reader) => {
                var myAvatar = ToAvatar(peer);
                if (null == myAvatar || null == myAvatar.CurrentField) { return; }

                var action_avatar = myAvatar.CurrentField;
                var avatar_guid = reader.ReadInt64();
                // A client may drive only its own hero or an avatar listed in its guard slots. For
                // example, with hero ID 100 and guards {200, 300}, ID 200 is looked up in the
                // current field, while ID 400 gives null and the message is dropped.
                var avatar = avatar_guid == myAvatar.AvatarID
                    ? myAvatar
                    : (ToUser(peer).NetData.GuardAvatarIDs.Contains(avatar_guid) ? action_avatar.FindAvatar(avatar_guid) : null);
                if (null == avatar) { return; }

                // The reads must follow the client's write order: ID, position, rotation Y, action
                // code. The relay below writes the same four fields in the same order.
                var pos = reader.ReadVector3();
                var rotY = reader.ReadSingle();
                var actionCode = reader.ReadInt32();

                // Server copies of position and rotation change only in EventSync mode. The relay
                // below runs in every sync mode.
                if (JEngineBase.NetSyncMode == eNetSyncMode.EventSync)
                {
                    avatar.Position = pos;
                    avatar.RotationY = rotY;
                }

                // The audience is chosen around myAvatar, the sender's hero, even when a guard
                // moved, and the sender itself is excluded. The relayed ID is the resolved
                // avatar's Guid.
                myAvatar.NetSendMessage(eNetPeerType.Others, eNetMulticastType.Around,
                    JNetMessage.Make((int)eNetMessageProtocol.AvatarTransform, (writer) => {
                    writer.Write(avatar.Guid);
                    writer.Write(pos);
                    writer.Write(rotY);
                    writer.Write(actionCode);
                }));

            }, true);

            //Avatar Action - CommandMove
            netServer.RegisterMessageHandler((int)eNetMessageProtocol.AvatarCommandMove, (peer, reader) => {
                // Follows the same ownership check as AvatarTransform, and also carries blend time
                // and an input state for the next action.
                var myAvatar = ToAvatar(peer);
                if (null == myAvatar || null == myAvatar.CurrentField) { return; }

                var action_avatar = myAvatar.CurrentField;
                var avatarGuid = reader.ReadInt64();
                var avatar = avatarGuid == myAvatar.AvatarID
                    ? myAvatar
                    : (ToUser(peer).NetData.GuardAvatarIDs.Contains(avatarGuid) ? action_avatar.FindAvatar(avatarGuid) : null);
                if (null == avatar) { return; }

                var pos = reader.ReadVector3();
                var rotY = reader.ReadSingle();
                var nextActionCode = reader.ReadInt32();
                var blendTime = reader.ReadInt32();
                // inputState is never used on the server; it is only passed on to other clients.
                var inputState = reader.ReadInt64();

                if (JEngineBase.NetSyncMode == eNetSyncMode.EventSync)
                {
                    avatar.Position = pos;
                    avatar.RotationY = rotY;
                    // In EventSync mode the server also switches the avatar's action chart,
                    // blending over the received blendTime.
                    avatar.ActionScriptController.ChangeActionChart(nextActionCode, false, blendTime);
                }

                myAvatar.NetSendMessage(eNetPeerType.Others, eNetMulticastType.Around,
                    JNetMessage.Make((int)eNetMessageProtocol.AvatarCommandMove, (writer) => {
                        writer.Write(avatarGuid);
                        writer.Write(pos);
                        writer.Write(rotY);
                        writer.Write(nextActionCode);
                        writer.Write(blendTime);
                        writer.Write(inputState);
                    }));

            }, true);

            // Passes received damage data to the attacker's action script controller.
            netServer.RegisterMessageHandler((int)eNetMessageProtocol.FieldApplyAttackDamage, (peer, reader) => {
                var myAvatar = ToAvatar(peer);
                if (null == myAvatar || null == myAvatar.CurrentField) { return; }

                var field = myAvatar.CurrentField;
                var netDmg = JSerialization.Deserialize<JNetData_Damage>(reader);
                // The attacker is the sender's hero or any avatar found in the same field by ID;
                // no guard-slot check is made here.
                var attacker = netDmg.Attacker == myAvatar.AvatarID
                    ? myAvatar
                    : field.FindAvatar(netDmg.Attacker);
                if (null == attacker) { return; }

                attacker.ActionScriptController.OnNetRecv_ApplyAttackDamage(netDmg);
            }, true);

            //Equipment
            netServer.RegisterSimpleMessageHandler("Noti_AvatarEquipItem", async (peer, reader) => {    
                var myAvatar = ToAvatar(peer);
                if (null == myAvatar || null == myAvatar.CurrentField) { return; }

                // The leading long is read and discarded so the reader is positioned at the item
                // data.
                reader.Deserialize<long>();
                var netItemData = reader.Deserialize<JNetData_Item>();
                // The equip call is not awaited, so the handler returns before equipping finishes.
                myAvatar.ItemInventory.EquipItemAsync(netItemData, true, true).WrapErrors();
            }, true);

            netServer.RegisterSimpleMessageHandler("Noti_AvatarUnequipItem", async (peer, reader) => {
                var myAvatar = ToAvatar(peer);
                if (null == myAvatar || null == myAvatar.CurrentField) { return; }

                reader.Deserialize<long>();
                var idx_slot = reader.Deserialize<eEquipItemSlot>();
                // Unlike equip, unequip is awaited before the handler completes.
                await myAvatar.ItemInventory.UnequipItemBySlotIndex(idx_slot, true, true);
            }, true);

            netServer.RegisterSimpleMessageHandler("C2FS_ItemBuy", async (peer, reader) =>
            {
                var avatar = ToAvatar(peer);
                var user = ToUser(peer);
                if (null == avatar || null == avatar.CurrentField)
                {
                    return;
                }

                var netItem = reader.Deserialize<JNetData_Item>();
                // Only an item with data info and a positive BuyPrice is accepted; a null DataInfo
                // or a price of zero or less ends the handler.
                if (null == netItem.DataInfo || netItem.DataInfo.BuyPrice <= 0) // only an item the store sells
                {
                    return;
                }
                avatar.NetItemInventory.SetStorageItem(netItem, netItem.SlotIndex);
                // The price is taken after the item is stored; for example, 500 gold buying an
                // item priced 120 leaves 380.
                user.NetData.Gold -= netItem.DataInfo.BuyPrice;
            }, true);

            netServer.RegisterSimpleMessageHandler("C2FS_ItemSell", async (peer, reader) =>
            {
                var avatar = ToAvatar(peer);
                var user = ToUser(peer);
                if (null == avatar || null == avatar.CurrentField)
                {
                    return;
                }

                var netItem = reader.Deserialize<JNetData_Item>();
                var sellCount = reader.Deserialize<int>();
                // A sell count of zero or less ends the handler before the inventory or gold
                // changes.
                if (sellCount <= 0)
                {
                    return;
                }
                avatar.NetItemInventory.RemoveStorageItem(netItem, sellCount);
                // For example, SellPrice 30 with count 4 adds 120 gold. checked makes an
                // overflowing product throw OverflowException instead of wrapping, and this runs
                // after RemoveStorageItem.
                user.NetData.Gold += checked(netItem.DataInfo.SellPrice * sellCount);
            }, true);
        }

        static void registerFields(JNetTcpServer netServer)
        {
            //JLogin
            netServer.RegisterSimpleMessageHandler("C2FS_LoginField", (peer, reader) =>
            {
                JLogger.Write("[Network]C2FS_LoginField");

                // A fresh user is built from the login data for every login message, and storing
                // it in peer.Tag is what lets ToUser work for all later handlers.
                var netUserBase = JSerialization.Deserialize<JNetData_User>(reader);
                var user = JEngineRoot.Instance.NewUser(netUserBase);
                peer.Tag = user;
                // The display name is derived from LoginID; for LoginID 7 it becomes "User-7".
                user.Name = $"User-{user.NetData.LoginID}";
                user.SetNetClient(peer as JNetTcpClient, user.Guid, user.NetData);

                peer.SendSimpleMessage("FS2C_LoginField", "ok");

            }, true);

            netServer.RegisterMessageHandler((int)eNetMessageProtocol.FieldEnterField, async (peer, reader) => {
                var user = ToUser(peer);
                if (null == user)
                {
                    JLogger.Write("[Error]User Null");
                    return;
                }
                JLogger.Write("[Network][C2FS_EnterField]{0}", user.Name);

                // The user's school class ID and the client's map name choose the target field,
                // which FindOrMakeField returns or creates.
                long schoolClassID = user.NetData.SchoolClassID;
                var netAvatarDetail = JSerialization.Deserialize<JNetData_AvatarDetail>(reader);
                var clientMapName = JSerialization.Deserialize<string>(reader);
                bool isMainAvatar = JSerialization.Deserialize<bool>(reader);
                var netAvatar = netAvatarDetail.Avatar;
                var fieldID = netAvatar.FieldID;

                var prevField = user.ActiveScene as JFieldScene;
                var nextField = await FieldManager.FindOrMakeField(schoolClassID, clientMapName);
                if (null == nextField)
                {
                    JLogger.Write("[Error][C2FS_EnterField]{0}", user.Name);
                    return;
                }

                //prevField에서 아바타 삭제
                JAvatar avatar = null != prevField ? prevField.FindAvatar(netAvatar.AvatarID) : null;
                // If the avatar already exists in the previous field, it leaves that field
                // together with both guard slots and is reused below rather than reloaded.
                if (null != avatar && null != avatar.CurrentField)
                {
                    prevField.RemovePawn(avatar, true);
                    prevField.RemovePawn(user.NetData.GuardAvatarIDs[0], true);
                    prevField.RemovePawn(user.NetData.GuardAvatarIDs[1], true);
                }

                // A new avatar is loaded only when none was found in the previous field, and it is
                // created as a SimulatedProxy owned by this user.
                if (null == avatar)
                {
                    var avatarCreationOption = new JAvatarCreationOption
                    {
                        NetAvatar = netAvatar,
                        NetSkillInven = netAvatarDetail.SkillInventory,
                        NetItemInven = netAvatarDetail.ItemInventory,
                        OwnerUser = user,
                        NetRole = eNetRole.SimulatedProxy
                    };

                    avatar = await JGameAssetManager.LoadAvatarAsync(avatarCreationOption);
                    // A main avatar learns every skill of its class and becomes ActiveHero, which
                    // ToAvatar returns for all later messages from this peer.
                    if(isMainAvatar)
                    {
                        avatar.SkillController.LearnAllSkills(avatar.NetData.DataInfo_AvatarClass);
                        avatar.IsMainAvatar = true;
                        user.ActiveHero = avatar;
                    }
                }
                // Only a main avatar gets the FS2C_EnterFieldAvatar reply and moves the user's
                // ActiveScene. The reply is sent before ActiveScene changes and before the avatar
                // is added to the field.
                if(isMainAvatar)
                {
                    peer.SendSimpleMessage("FS2C_EnterFieldAvatar", "ok", nextField.NetData, avatar.NetData);
                    user.ActiveScene = nextField;
                }
                
                // Every avatar, main or not, is added to the target field last.
                nextField.AddPawn(avatar, true);
            }, true);


            netServer.RegisterMessageHandler((int)eNetMessageProtocol.FieldLeaveField, (peer, reader) => {
                var avatar = ToAvatar(peer);
                if (null == avatar || null == avatar.CurrentField) { return; }

                var objID = JSerialization.Deserialize<long>(reader);
                JLogger.Write("[Network][FS2Noti_Field_RemovePawn]" + objID.ToString());
                // The client names the pawn ID, and it is removed from the hero's current field.
                avatar.CurrentField.RemovePawn(objID, false, true);
            }, true);
            //Item
            netServer.RegisterMessageHandler((int)eNetMessageProtocol.FieldItemDrop, (peer, reader) => {
                var myAvatar = (JAvatar)ToAvatar(peer);
                if (null == myAvatar || null == myAvatar.CurrentField) { return; }

                var action_avatar = myAvatar.CurrentField;
                var netFieldItem = JSerialization.Deserialize<JNetData_FieldItem>(reader);
                // The dropping avatar is the item's owner: the sender's hero, or any avatar found
                // in the same field by that ID.
                var avatar = netFieldItem.NetItem.OwnerID == myAvatar.AvatarID
                    ? myAvatar
                    : action_avatar.FindAvatar(netFieldItem.NetItem.OwnerID);
                if (null == avatar) { return; }

                avatar.ActionScriptController.OnNetRecv_ItemDrop(netFieldItem);
            }, true);

            netServer.RegisterSimpleMessageHandler("C2FS_SetGuardAvatarFormation", (peer, reader) => {
                var user = ToUser(peer);
                if (null == user) { return; }

                var idx = JSerialization.Deserialize<int>(reader);
                var avatarID = JSerialization.Deserialize<long>(reader);

                var netUser = user.NetData;
                // Only slots 0 and 1 exist in the formation, so an index of 2 or more is ignored.
                if (idx<2)
                {
                    netUser.GuardAvatarIDs[idx] = avatarID;
                }

            }, true);

            netServer.RegisterSimpleMessageHandler("C2FS_ReqAroundPawns", (peer, reader) => {
                var avatar = ToUser(peer).ActiveHero;
                var field = avatar?.CurrentField;

                if (null == field) { return; }

                // Null pawns are filtered out first, so the count written below matches the number
                // of entries that follow.
                var gamePawns = field.FindGamePawns(avatar).Where(p => null != p).ToArray();
                peer.SendSimpleMessage("FS2C_AroundPawns", writer => {
                    writer.Serialize("ok");
                    writer.Serialize(gamePawns.Length);

                    for (int i = 0; i < gamePawns.Length; ++i)
                    {
                        var pawn = gamePawns[i];
                        var action_avatar = pawn as JAvatar;

                        // Live position and rotation are copied into NetData before it is
                        // serialized, so the snapshot reflects the current transform.
                        pawn.NetData.Position = pawn.Position;
                        pawn.NetData.RotationY = pawn.RotationY;
                        writer.Serialize(pawn.NetData);
                        // Avatars add their item and skill inventories after NetData, while other
                        // pawns send NetData alone. The client must tell these cases apart when
                        // reading.
                        if (null != action_avatar)
                        {
                            writer.Serialize(action_avatar.NetItemInventory);
                            writer.Serialize(action_avatar.NetSkillInventory);

                        }
                    }
                });
            }, true);

            netServer.RegisterSimpleMessageHandler("C2FS_LoadFieldCompleted", (peer, reader) =>
            {
                var avatar = ToUser(peer).ActiveHero;

                // Acknowledges with "ok"; no server state changes here.
                peer.SendSimpleMessage("FS2C_LoadFieldCompleted", "ok");

            }, true);

            //Chatting
            netServer.RegisterMessageHandler((int)eNetMessageProtocol.CT2S_ChatUser, (peer, reader) => {
                var avatar = (JAvatar)ToAvatar(peer);
                var scene = avatar?.CurrentField;
                if (null == scene) { return; }

                var netTalking = JSerialization.Deserialize<JNetData_Talk>(reader);
                // AroundWithMe sends the chat to nearby peers and back to the sender as well.
                avatar.NetSendMessage(eNetPeerType.Others, eNetMulticastType.AroundWithMe,
                    JNetMessage.Make((int)eNetMessageProtocol.CT2S_ChatUser, netTalking));
            }, true);
        }
    }

}
