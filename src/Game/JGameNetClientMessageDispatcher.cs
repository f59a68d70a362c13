/*
 * Turns server notifications received over the TCP client into changes on the client's current
 * field scene. RegisterAll is the entry point; it attaches handlers keyed either by a string name
 * or by a numeric id. Each handler reads its payload from the reader in a fixed order that must
 * match how the sender wrote it. Most handlers then look up the target avatar or pawn through
 * CurrentField and drop the message without effect when no field is loaded or no match is found.
 * CurrentField is re-read on every access, so code after an await sees whichever field exists at
 * that moment.
 */
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game
{
    public class JGameNetClientMessageDispatcher : JNetMessageDispatcher
    {
        /// <summary>
        /// Not cached: each read returns JFieldScene.ClientInstance as it is at that instant, so
        /// two reads in one handler can differ if an await lies between them.
        /// </summary>
        public static JFieldScene CurrentField
        {
            get
            {
                return JFieldScene.ClientInstance;
            }
        }
        
        /// <summary>
        /// Delegates all registration to registerFields, so one call attaches every handler below;
        /// it should run before the client starts receiving these messages.
        /// </summary>
        public static void RegisterAll(JNetTcpClient netClient)
        {
            registerFields(netClient);
        }

        private static void registerFields(JNetTcpClient netClient)
        {
            //Game
            netClient.RegisterSimpleMessageHandler("FS2Noti_Field_StartBattle", async (peer, reader) =>
            {
                JLogger.Write("[Network][FS2Noti_Field_StartBattle]");
                
                // A repeated start notice while a field already exists is ignored, so
                // EnterFieldAsync is not started a second time.
                if(null != JFieldScene.ClientInstance) return;

                await JGameNetClient.EnterFieldAsync();
            });

            // Only logs; ending a battle changes no client state here.
            netClient.RegisterSimpleMessageHandler("FS2Noti_Field_EndBattle", (peer, reader) =>
            {
                JLogger.Write("[Network][FS2Noti_Field_EndBattle]");
            });

            //Talk
            netClient.RegisterMessageHandler(1003, (peer, reader) =>
            {
                // Needs no field: the talk payload is deserialized and raised as the global
                // OnNetEvent_Talk event.
                var netData = JSerialization.Deserialize<JNetData_Talk>(reader);
                JEventHandler.ExecuteEvent("OnNetEvent_Talk", netData);
            });

            //Character
            netClient.RegisterMessageHandler(1001, async (peer, reader) =>
            {
                JLogger.Write($"[Network][FS2Noti_Field_EnterAvatar]");
                // Three values come off the same reader in sequence (avatar detail, group id,
                // flag), and that order must match the sender's.
                var netAvatarDetail = JSerialization.Deserialize<JNetData_AvatarDetail>(reader);
                var avatarGroupID = JSerialization.Deserialize<string>(reader);
                var isAlreadyAdded = JSerialization.Deserialize<bool>(reader); //이미 추가된 것에 대한 메시지인지?

                var netAvatar = netAvatarDetail.Avatar;
                var netInventory = netAvatarDetail.ItemInventory;
                var netSkill = netAvatarDetail.SkillInventory;

                // The local player's own avatar is never spawned from this message; only other
                // players become simulated proxies.
                if (netAvatar.AvatarID == JNetDataCenter.ClientInstance.MyAvatarID)
                {
                    JLogger.Write($"[Network][FS2Noti_Field_EnterAvatar] MyAvatar");
                    return;
                }

                // With no field loaded, the enter notice is dropped entirely and no avatar is
                // created.
                if(CurrentField != null)
                {
                    //이미 Pawn있거나, Load 진행 중
                    if (CurrentField.FindGamePawn(netAvatar.AvatarID) || JGameAssetManager.LoadingAvatarIds.Contains(netAvatar.AvatarID))
                    {
                        // The loading-set check stops a second notice for the same id from
                        // starting a parallel load while the first one is still awaiting
                        // LoadAvatarAsync.
                        return;
                    }
            
                    // 지면 길 찾기
                    CurrentField.GetGroundPosition(ref netAvatar.Position, 2f);
                    
                    //생성
                    var avatar = await JGameAssetManager.LoadAvatarAsync(new JAvatarCreationOption(netAvatar, netSkill, netInventory) { NetRole = eNetRole.SimulatedProxy});

                    // CurrentField is read again after the await; this reads ClientInstance at
                    // that later moment, not the field checked earlier. A field that unloaded
                    // meanwhile takes the avatar with it.
                    if (null == CurrentField)
                    {
                        avatar.Destroy();
                        return;
                    }
                    CurrentField.AddPawn(avatar);
                }
            });

            netClient.RegisterMessageHandler(1002, (peer, reader) =>
            {
                // The payload is a single long avatar id; with no field loaded, the removal is
                // skipped.
                var avatarId = JSerialization.Deserialize<long>(reader);
                JLogger.Write($"[Network][FS2Noti_Field_RemovePawn]{avatarId}");

                if(CurrentField != null)
                {
                    CurrentField.RemovePawn(avatarId);
                }
            });

            //Item
            netClient.RegisterMessageHandler(1007, (peer, reader) =>
            {
                JLogger.Write($"[Network][Noti_FieldItem]");

                // Returns before reading the payload, so nothing is deserialized when no field is
                // loaded.
                if (null == CurrentField) return;
                
                var netItem = JSerialization.Deserialize<JNetData_FieldItem>(reader);
                // The drop is routed through the owning avatar's action controller; if the owner
                // is not in the field, the item notice is ignored.
                var avatar = CurrentField.FindAvatar(netItem.NetItem.OwnerID);

                if (null == avatar) return;

                //세이브하지 않는다. 나중에 서버의 DB에서 얻을 수 있기때문
                avatar.ActionScriptController.OnNetRecv_ItemDrop(netItem);
            });

            netClient.RegisterMessageHandler(2006, (peer, reader) =>
            {
                // Each snapshot is applied to the pawn whose GamePawnID matches; unknown ids are
                // skipped with continue, so one missing pawn does not stop the rest of the array.
                if(CurrentField == null) return;
                var netDatas = JSerialization.Deserialize<JNetData_NetSnapshotGamePawn[]>(reader);

                foreach (var netData in netDatas)
                {
                    var avatar = CurrentField.FindGamePawn(netData.GamePawnID);

                    if (null == avatar) continue;

                    avatar.ApplyNetSnapshot(netData);
                }
            });

            //Move
            netClient.RegisterMessageHandler(1004, (peer, reader) =>
            {
                if (null == CurrentField) return;

                // Raw reads in a fixed order: long id, Vector3 position, float yaw, int next
                // action index.
                var avatarId = reader.ReadInt64();
                var position = reader.ReadVector3();
                var directionY = reader.ReadSingle();
                var nextActionIndex = reader.ReadInt32();

                // The payload is consumed first, but position interpolation is applied only in
                // EventSync mode; in every other sync mode the move is ignored.
                if(JEngineBase.NetSyncMode != eNetSyncMode.EventSync)
                {
                    return;
                }
                
                var avatar = CurrentField.FindAvatar(avatarId);

                if (null == avatar) return;

                avatar.ActionScriptController.SetNetworkInterpolationPos(position, directionY, nextActionIndex);
            });

            //Action
            netClient.RegisterMessageHandler(1005, (peer, reader) =>
            {
                JLogger.Write($"[Network][FS2Noti_PlayerAction]");

                if (null == CurrentField) return;

                // Six values are read in order; the trailing long is the input state that feeds
                // velocity actions.
                var avatarPawnId = reader.ReadInt64();
                var position = reader.ReadVector3();
                var directionY = reader.ReadSingle();
                var actionIndex = reader.ReadInt32();
                var subActionIndex = reader.ReadInt32();
                var inputState = reader.ReadInt64(); //Velocity Action 넷동기화에 사용
                
                var avatar = CurrentField.FindAvatar(avatarPawnId);

                if (null == avatar) return;

                var actionPc = avatar.ActionScriptController;
                var pcController = avatar.ActionScriptPCController;

                // The input state is stored only when the avatar has a PC controller, and it is
                // set even if the action lookup below fails.
                if (null != pcController)
                {
                    pcController.NowInputState = inputState;
                }

                // An unknown action index leaves the position and action untouched; only the input
                // state set above has taken effect.
                var action = actionPc.FindActionChart(actionIndex);
                if (null != action)
                {
                    if (JEngineBase.NetSyncMode == eNetSyncMode.EventSync)
                    {
                        // In EventSync mode the position is snapped to the sender's before the
                        // action changes, so the new action starts from the synced spot.
                        actionPc.SetNetworkInterpolationPos(position, directionY, actionIndex, true, true);
                    }
                    
                    JLogger.WriteFormat("수신 . 액션 변경[%s]\n", action.ActionName);
                    actionPc.ChangeActionChart(action, false, subActionIndex);
                    actionPc.AvatarStatus.SetStartActionOk(true);
                }
            });

            //Damage
            netClient.RegisterMessageHandler(1006, (peer, reader) =>
            {
                JLogger.Write($"[Network][FS2Noti_AvatarDamage]");

                if (null == CurrentField) return;

                // Damage is applied through the attacker's controller, not the target's, so it is
                // lost if the attacker is not in the field.
                var netDamage = JSerialization.Deserialize<JNetData_Damage>(reader);
                var attacker = CurrentField.FindAvatar(netDamage.Attacker);

                if (null == attacker) return;

                attacker.ActionScriptController.OnNetRecv_ApplyAttackDamage(netDamage);
            });

            //인벤토리시스템
            netClient.RegisterSimpleMessageHandler("Noti_AvatarEquipItem", (peer, reader) =>
            {
                // Unlike the item-drop handler, both values are read before the field check.
                var avatarId = JSerialization.Deserialize<long>(reader);
                var netItem = JSerialization.Deserialize<JNetData_Item>(reader);

                JLogger.Write($"[Network][Noti_AvatarEquipItem]{avatarId}");

                if (null == CurrentField) return;

                var avatar = CurrentField.FindAvatar(avatarId);
                var item = CurrentField.FindItem(netItem.ItemID);

                if (avatar != null)
                {
                    if (null == netItem && null != item)
                        netItem = item.NetData;

                    // The equip is started without awaiting; WrapErrors handles its failures so
                    // the handler returns at once.
                    avatar.ItemInventory.EquipItemAsync(netItem.EquipItemSlot, netItem, true, false).WrapErrors();
                }

                // The field item object is destroyed whenever it is found, whether or not the
                // avatar was found.
                if (item != null)
                {
                    item.Destroy();
                }
            });

            netClient.RegisterSimpleMessageHandler("Noti_AvatarUnequipItem", (peer, reader) =>
            {
                var avatarId = JSerialization.Deserialize<long>(reader);
                var slotIndex = JSerialization.Deserialize<eEquipItemSlot>(reader);

                JLogger.Write($"[Network][FS2Noti_AvatarUnequipItem]{avatarId.ToString()}");

                // The null-conditional makes a missing field behave like a missing avatar: no
                // unequip happens.
                var avatar = CurrentField?.FindAvatar(avatarId);

                if (avatar != null)
                {
                    avatar.ItemInventory.UnequipItemBySlotIndex(slotIndex, true, false).WrapErrors();
                }
            });
            
            //어빌리티
            netClient.RegisterSimpleMessageHandler("FS2Noti_AbnormalStateAdd", (peer, reader) =>
            {
                // Seven values are read in order, and the reads happen even when the avatar is not
                // found afterwards.
                var ownerId = JSerialization.Deserialize<long>(reader);
                var abnormalType = (eAbnormalStateType)JSerialization.Deserialize<int>(reader);
                var uuid = JSerialization.Deserialize<int>(reader);
            
                var dataId = JSerialization.Deserialize<int>(reader);
                var dataLevel = JSerialization.Deserialize<int>(reader);
            
                var durationTime = JSerialization.Deserialize<float>(reader);
                var initiativeChance = JSerialization.Deserialize<bool>(reader);

                var avatar = CurrentField?.FindAvatar(ownerId);
                if(avatar == null) return;
                
                var abnormalStateTask = avatar.AvatarStatus.AddAbnormalState(abnormalType, uuid, dataId, dataLevel, durationTime);
                // The state created by AddAbnormalState is taken from the task's Result and sent
                // to the avatar's game object as the OnAbnormalStateAdd argument.
                JEventHandler.ExecuteEvent(avatar.gameObject, "OnAbnormalStateAdd", abnormalStateTask.Result); 
            });
            
            netClient.RegisterSimpleMessageHandler("FS2Noti_AbnormalStateRemove", (peer, reader) =>
            {
                var ownerId = JSerialization.Deserialize<long>(reader);
                var abnormalType = (eAbnormalStateType)JSerialization.Deserialize<int>(reader);
                var uuid = JSerialization.Deserialize<int>(reader);
                
                var avatar = CurrentField?.FindAvatar(ownerId);
                if(avatar == null) return;
                
                // The state is matched by both type and uuid, and whatever the lookup returns is
                // passed to OnAbnormalStateRemove on the avatar's game object.
                var abnormalState = avatar.AvatarStatus.FindAbnormalState(abnormalType, uuid);
                JEventHandler.ExecuteEvent(avatar.gameObject, "OnAbnormalStateRemove", abnormalState); 
            });
        }
    }
}
