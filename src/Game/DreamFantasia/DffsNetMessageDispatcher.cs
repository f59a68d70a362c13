/*
 * Registers the field server's handlers for client messages and sends each message to the user,
 * avatar or field it concerns. RegisterAll hooks the connect and disconnect events, then adds the
 * field handlers and the avatar handlers. The login handler stores the user in the peer's Tag, and
 * ToUser and ToAvatar read it back from there, so any handler that needs a user depends on login
 * having run first for that peer. Most handlers return early when the sender has no hero in a
 * field. Movement and state updates are passed on to the other peers around the sender.
 */
using Zensator.Network;
using Net.Game.DreamFantasia;
using System;
using System.Linq;
using UnityEngine;

namespace Zensator.Game.DreamFantasia
{
	public class DffsNetMessageDispatcher : JNetMessageDispatcher
	{
		#region Properties

		/// <summary>
		/// Both accessors go through the singleton on every read, so they always reflect the
		/// current root and field manager.
		/// </summary>
		public static DffsServerRoot ServerRoot => DffsServerRoot.Instance;

		public static DffsFieldManager FieldManager => ServerRoot.FieldManager;

		#endregion Properties

		#region Methods

		/// <summary>
		/// Event hooks come first, then field handlers, then avatar handlers; each handler is keyed
		/// by a packet type or a message name.
		/// </summary>
		public static void RegisterAll(JNetTcpServer netServer)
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

		public static void OnNetClientDisconnected(JNetPeer netClient)
		{
			// Removal needs both avatar and field; the user is removed even when its hero never
			// reached a field.
			JAvatar avatar = ToAvatar(netClient);
			JGameUser user = ToUser(netClient);
			JFieldScene field = avatar?.CurrentField;

			JLogger.Write("[OnClientDisconnected] {0}", avatar != null ? avatar.Name : "Unknown");

			if (avatar != null && field != null)
			{
				field.RemovePawn(avatar, true, true);
				// Guard IDs are read at indices 0 and 1, the two slots that
				// C2FS_SetGuardAvatarFormation writes.
				field.RemovePawn(user.NetData.GuardAvatarIDs[0], true, false);
				field.RemovePawn(user.NetData.GuardAvatarIDs[1], true, false);
			}
			if (user != null)
			{
				ServerRoot.UserManager.Remove(user, true);
			}
		}

		public static JGameUser ToUser(JNetPeer peer)
		{
			// Tag holds the user only after C2FS_LoginField; otherwise the cast yields null and
			// the assert fires.
			JGameUser the_user = peer.Tag as JGameUser;
			JDebug.Assert(the_user != null, "");
			return the_user;
		}

		public static JAvatar ToAvatar(JNetPeer peer)
		{
			JGameUser user = ToUser(peer);
			// ToAvatar returns null for a peer with no user, so callers can test the avatar alone.
			if (user == null) return null;

			return user.ActiveHero;
		}

		private static void registerAvatars(JNetTcpServer netServer)
		{
			netServer.RegisterMessageHandler((int)ePacketType.AvatarMovement, (peer, reader) =>
			{
				JAvatar my = ToAvatar(peer);
				if (null == my || null == my.CurrentField) return;

				JFieldScene field = my.CurrentField;
				long avatar_guid = reader.ReadInt64();
				// The id is accepted only as the sender's hero or one of its guards, and a guard
				// is looked up in the hero's field. Example: hero 100 and guards {200, 300}; id
				// 200 resolves through FindAvatar(200), while id 400 gives null and the message is
				// dropped.
				JAvatar avatar = (avatar_guid == my.AvatarID) ? my : (ToUser(peer).NetData.GuardAvatarIDs.Contains(avatar_guid) ? field.FindAvatar(avatar_guid) : null);
				if (null == avatar) return;

				Vector3 pos = reader.ReadVector3();
				float rot_y = reader.ReadSingle();
				int action_code = reader.ReadInt32();

				// In EventSync mode the server updates its own copy of the pose; in any other mode
				// it only passes the update on.
				if (JEngineBase.NetSyncMode == eNetSyncMode.EventSync)
				{
					avatar.Position = pos;
					avatar.RotationY = rot_y;
				}
				// The update goes to other peers around the sender and carries the resolved
				// avatar's Guid.
				my.NetSendMessage(eNetPeerType.Others, eNetMulticastType.Around, JNetMessage.Make((int)ePacketType.AvatarMovement, (writer) =>
				{
					writer.Write(avatar.Guid);
					writer.Write(pos);
					writer.Write(rot_y);
					writer.Write(action_code);
				}));
			}, true);

			netServer.RegisterMessageHandler((int)ePacketType.AvatarStateChange, (peer, reader) =>
			{
				JAvatar my = ToAvatar(peer);
				if (null == my || null == my.CurrentField) return;

				JFieldScene field = my.CurrentField;
				long avatar_guid = reader.ReadInt64();
				JAvatar avatar = (avatar_guid == my.AvatarID) ? my : (ToUser(peer).NetData.GuardAvatarIDs.Contains(avatar_guid) ? field.FindAvatar(avatar_guid) : null);
				if (null == avatar) return;

				Vector3 pos = reader.ReadVector3();
				float rot_y = reader.ReadSingle();
				int next_action_code = reader.ReadInt32();
				int blend_time = reader.ReadInt32();
				long input_state = reader.ReadInt64();

				if (JEngineBase.NetSyncMode == eNetSyncMode.EventSync)
				{
					avatar.Position = pos;
					avatar.RotationY = rot_y;
					// Besides the pose, the server switches the action chart, using the blend time
					// the client sent.
					avatar.ActionScriptController.ChangeActionChart(next_action_code, false, blend_time);
				}
				my.NetSendMessage(eNetPeerType.Others, eNetMulticastType.Around, JNetMessage.Make((int)ePacketType.AvatarStateChange, (writer) =>
				{
					writer.Write(avatar_guid);
					writer.Write(pos);
					writer.Write(rot_y);
					writer.Write(next_action_code);
					writer.Write(blend_time);
					writer.Write(input_state);
				}));
			}, true);

			netServer.RegisterMessageHandler((int)ePacketType.AvatarApplyAttackDamage, (peer, reader) =>
			{
				JAvatar my = ToAvatar(peer);
				if (null == my || null == my.CurrentField) return;
				JFieldScene field = my.CurrentField;

				JNetData_Damage net_damage = JSerialization.Deserialize<JNetData_Damage>(reader);
				// The attacker is the sender's hero or any avatar found in the field; its
				// controller applies the damage, and an unknown attacker ends the handler.
				JAvatar attacker = (net_damage.Attacker == my.AvatarID) ? my : field.FindAvatar(net_damage.Attacker);

				if (null == attacker) return;
				attacker.ActionScriptController.OnNetRecv_ApplyAttackDamage(net_damage);
			}, true);

			netServer.RegisterSimpleMessageHandler("Noti_AvatarEquipItem", async (peer, reader) =>
			{
				JAvatar avatar = ToAvatar(peer);
				if (null == avatar || null == avatar.CurrentField) return;

				// This long is read only to move the reader past it; its value is not used.
				JSerialization.Deserialize<long>(reader);
				JNetData_Item net_item = JSerialization.Deserialize<JNetData_Item>(reader);
				// The equip task is handed to WrapErrors instead of awaited, so the handler
				// returns before equipping finishes.
				avatar.ItemInventory.EquipItemAsync(net_item, true, true).WrapErrors();
			}, true);

			netServer.RegisterSimpleMessageHandler("Noti_AvatarUnequipItem", async (peer, reader) =>
			{
				JAvatar avatar = ToAvatar(peer);
				if (null == avatar || null == avatar.CurrentField) return;

				JSerialization.Deserialize<long>(reader);
				eEquipItemSlot slot_index = JSerialization.Deserialize<eEquipItemSlot>(reader);
				await avatar.ItemInventory.UnequipItemBySlotIndex(slot_index, true, true);
			}, true);

			netServer.RegisterSimpleMessageHandler("C2FS_ItemBuy", async (peer, reader) =>
			{
				JAvatar avatar = ToAvatar(peer);
				JGameUser user = ToUser(peer);
				if (null == avatar || null == avatar.CurrentField) return;

				JNetData_Item net_item = JSerialization.Deserialize<JNetData_Item>(reader);
				if (null == net_item.DataInfo || net_item.DataInfo.BuyPrice <= 0) return; // only an item the store sells
				// The item goes into the slot named in the message, then BuyPrice is taken from
				// gold: a price of 50 on 120 gold leaves 70.
				avatar.NetItemInventory.SetStorageItem(net_item, net_item.SlotIndex);
				user.NetData.Gold -= net_item.DataInfo.BuyPrice;
			}, true);

			netServer.RegisterSimpleMessageHandler("C2FS_ItemSell", async (peer, reader) =>
			{
				JAvatar avatar = ToAvatar(peer);
				JGameUser user = ToUser(peer);
				if (null == avatar || null == avatar.CurrentField) return;

				JNetData_Item net_item = JSerialization.Deserialize<JNetData_Item>(reader);
				int amount = JSerialization.Deserialize<int>(reader);
				// A zero or negative amount ends the handler before anything changes.
				if (amount <= 0) return;
				avatar.NetItemInventory.RemoveStorageItem(net_item, amount);
				// checked makes an overflowing product throw instead of wrap, and the storage
				// removal has already run by then. Example: SellPrice 30 with amount 4 adds 120.
				user.NetData.Gold += checked(net_item.DataInfo.SellPrice * amount);
			}, true);
		}

		private static void registerFields(JNetTcpServer netServer)
		{
			// Login builds the user from the message and links it to the peer. A LoginID of 42
			// gives the name "User-42".
			netServer.RegisterSimpleMessageHandler("C2FS_LoginField", (peer, reader) =>
			{
				JLogger.Write("[Network]C2FS_LoginField");
				JNetData_User net_user = JSerialization.Deserialize<JNetData_User>(reader);
				JUser user = JEngineRoot.Instance.NewUser(net_user);
				peer.Tag = user;
				user.Name = $"User-{user.NetData.LoginID}";
				user.SetNetClient(peer as JNetTcpClient, user.Guid, user.NetData);

				peer.SendSimpleMessage("FS2C_LoginField", "ok");
			}, true);

			netServer.RegisterMessageHandler((int)Net.Game.DreamFantasia.ePacketType.FieldEnter, async (peer, reader) =>
			{
				JGameUser user = ToUser(peer);
				if (null == user)
				{
					JLogger.Write("[Error]User Null");
					return;
				}
				JLogger.Write("[Network][C2FS_EnterField]{0}", user.Name);

				long school_class_id = user.NetData.SchoolClassID;
				JNetData_AvatarDetail net_avatar_detail = JSerialization.Deserialize<JNetData_AvatarDetail>(reader);
				string map_name = JSerialization.Deserialize<string>(reader);
				bool is_main_avatar = JSerialization.Deserialize<bool>(reader);
				JNetData_Avatar net_avatar = net_avatar_detail.Avatar;
				long field_id = net_avatar.FieldID;
				// The previous scene is captured before the await, so an avatar still in it can be
				// found and moved across.
				JFieldScene prev_field = user.ActiveScene as JFieldScene;

				// Fields are found or made by class ID and map name; a null result logs an error
				// and abandons the entry.
				JFieldScene next_field = await FieldManager.FindOrMakeField(school_class_id, map_name);
				if (null == next_field)
				{
					JLogger.Write("[Error][C2FS_EnterField]{0}", user.Name);
					return;
				}

				// An avatar already in the previous field is reused. It and both guards are
				// removed there before being added to the new field.
				JAvatar avatar = (prev_field != null) ? prev_field.FindAvatar(net_avatar.AvatarID) : null;
				if (avatar != null && avatar.CurrentField != null)
				{
					prev_field.RemovePawn(avatar, true, false);
					prev_field.RemovePawn(user.NetData.GuardAvatarIDs[0], true, false);
					prev_field.RemovePawn(user.NetData.GuardAvatarIDs[1], true, false);
				}
				if (null == avatar)
				{
					// Otherwise the avatar is loaded fresh as a simulated proxy. Only a main
					// avatar learns every skill of its class and becomes the user's ActiveHero.
					avatar = await JGameAssetManager.LoadAvatarAsync(new JAvatarCreationOption
					{
						NetAvatar = net_avatar,
						NetSkillInven = net_avatar_detail.SkillInventory,
						NetItemInven = net_avatar_detail.ItemInventory,
						OwnerUser = user,
						NetRole = eNetRole.SimulatedProxy
					});
					if (is_main_avatar)
					{
						avatar.SkillController.LearnAllSkills(avatar.NetData.DataInfo_AvatarClass);
						avatar.IsMainAvatar = true;
						user.ActiveHero = avatar;
					}
				}
				// Only a main avatar's entry sends the reply and switches the user's active scene;
				// guard avatars are only added.
				if (is_main_avatar)
				{
					peer.SendSimpleMessage("FS2C_EnterFieldAvatar", "ok", next_field.NetData, avatar.NetData);
					user.ActiveScene = next_field;
				}
				// Every entry that gets this far adds the avatar to the new field, whether it was
				// reused or loaded.
				next_field.AddPawn(avatar, true);
			}, true);

			netServer.RegisterMessageHandler((int)ePacketType.FieldLeave, (peer, reader) =>
			{
				JAvatar avatar = ToAvatar(peer);
				if (null == avatar || null == avatar.CurrentField) return;

				long target_id = JSerialization.Deserialize<long>(reader);

				JLogger.Write("[Network][FS2Noti_Field_RemovePawn]" + target_id);
				// The pawn id comes from the client and is removed from the sender's current
				// field.
				avatar.CurrentField.RemovePawn(target_id, false, true);
			}, true);

			netServer.RegisterMessageHandler((int)ePacketType.DropItemCreate, (peer, reader) =>
			{
				JAvatar my = ToAvatar(peer);
				if (null == my || null == my.CurrentField) return;
				JFieldScene field = my.CurrentField;

				JNetData_FieldItem net_field_item = JSerialization.Deserialize<JNetData_FieldItem>(reader);
				// The owner is found as the attacker is for damage: the sender's own hero first,
				// otherwise a lookup in the field.
				JAvatar owner = (net_field_item.NetItem.OwnerID == my.AvatarID) ? my : field.FindAvatar(net_field_item.NetItem.OwnerID);

				if (null == owner) return;
				owner.ActionScriptController.OnNetRecv_ItemDrop(net_field_item);
			}, true);

			netServer.RegisterSimpleMessageHandler("C2FS_SetGuardAvatarFormation", (peer, reader) =>
			{
				JGameUser user = ToUser(peer);
				if (null == user) return;

				int idx = JSerialization.Deserialize<int>(reader);
				long guard_avatar_id = JSerialization.Deserialize<long>(reader);

				JNetData_User net_user = user.NetData;
				// Index 0 or 1 picks the guard slot that disconnect and field entry later read.
				if (idx < 2) net_user.GuardAvatarIDs[idx] = guard_avatar_id;
			}, true);

			netServer.RegisterSimpleMessageHandler("C2FS_ReqAroundPawns", (peer, reader) =>
			{
				JGameUser user = ToUser(peer);
				JAvatar avatar = user.ActiveHero;
				JFieldScene field = avatar?.CurrentField;
				if (null == field) return;

				// Nulls are filtered into an array first, so the count written matches the entries
				// that follow.
				JGamePawn[] pawns = field.FindGamePawns(avatar).Where(p => p != null).ToArray();
				peer.SendSimpleMessage("FS2C_AroundPawns", (writer) =>
				{
					JSerialization.Serialize(writer, "ok");
					JSerialization.Serialize(writer, pawns.Length);
					for (int ii = 0; ii < pawns.Length; ++ii)
					{
						JGamePawn p = pawns[ii];
						JAvatar aa = p as JAvatar;
						// The live position and rotation are copied into NetData so the snapshot
						// carries the current pose.
						p.NetData.Position = p.Position;
						p.NetData.RotationY = p.RotationY;

						JSerialization.Serialize(writer, p.NetData);
						// Only avatars add item and skill inventories, so the layout of each entry
						// depends on the pawn's type.
						if (aa != null)
						{
							JSerialization.Serialize(writer, aa.NetItemInventory);
							JSerialization.Serialize(writer, aa.NetSkillInventory);
						}
					}
				});
			}, true);

			netServer.RegisterSimpleMessageHandler("C2FS_LoadFieldCompleted", (peer, reader) =>
			{
				JGameUser user = ToUser(peer);
				JAvatar avatar = user.ActiveHero;
				// The reply is a plain "ok"; the handler changes no state.
				peer.SendSimpleMessage("FS2C_LoadFieldCompleted", "ok");
			}, true);

			netServer.RegisterMessageHandler((int)ePacketType.FieldChat, (peer, reader) =>
			{
				JAvatar avatar = ToAvatar(peer);
				if (null == avatar || null == avatar.CurrentField) return;

				JFieldScene field = avatar.CurrentField;
				JNetData_Talk net_talk = JSerialization.Deserialize<JNetData_Talk>(reader);
				// Chat is passed on to nearby peers with the AroundWithMe multicast type.
				avatar.NetSendMessage(eNetPeerType.Others, eNetMulticastType.AroundWithMe, JNetMessage.Make((int)ePacketType.FieldChat, net_talk));
			}, true);

			netServer.RegisterSimpleMessageHandler("C2FS_GuildNotice", (peer, reader) =>
			{
				JGameUser user = ToUser(peer);
				if (null == user) return;

				string message = JSerialization.Deserialize<string>(reader);
				// The notice is built once as a FieldChat packet with the Guild talk type and then
				// sent to every member.
				JNetMessage net_notice = JNetMessage.Make((int)ePacketType.FieldChat, new JNetData_Talk()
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
					// A connection without a logged-in user compares as null, so it never matches
					// and is skipped.
					member.SendMessage(net_notice);
				}
			}, true);
		}
		#endregion Methods
	}
}
