/*
 * Keeps the pawns of one instance field in a JGamePawnGroup and, on the server, relays network
 * messages to the users standing in it. Awake gives the scene new net data with a fresh Guid,
 * names it after its GameObject and marks it InstanceField; on a network client it also becomes
 * the client's current field. AddPawn and RemovePawn move a pawn between fields, keep the pawn's
 * CurrentField and the group in step, raise the field added/removed events and, when netSync is
 * set, broadcast the change. On the server, a field that is not open removes itself from the scene
 * manager once its last user leaves. Every pawn property and lookup reads the same group, and
 * NetSendMessage sends multicasts to this field's users on the server.
 */
using System.Collections.Generic;
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game
{
    public class JInstanceFieldScene : JFieldScene
    {
        /// <summary>
        /// Holds every pawn of this scene. All pawn properties and Find/Contains methods below read
        /// from it, and only AddPawn, RemovePawn and ClearPawns change it.
        /// </summary>
        protected JGamePawnGroup _pawnGroup = new JGamePawnGroup();

        public override IDictionary<long, JGamePawn> GamePawnContainer => _pawnGroup.GamePawnContainer;
        /// <summary>
        /// The same sequence as GamePawns, typed as the base JPawn.
        /// </summary>
        public override IEnumerable<JPawn> Pawns => GamePawns;
        public override IEnumerable<JGamePawn> GamePawns => _pawnGroup.GamePawns;
        public override IEnumerable<JFieldObject> FieldObjects => _pawnGroup.FieldObjects;
        public override IEnumerable<JFieldItem> FieldItems => _pawnGroup.FieldItems;
        public override IEnumerable<JVillageNpc> VillageNpcs => _pawnGroup.VillageNpcs;
        public override IEnumerable<JAvatar> Avatars => _pawnGroup.Avatars;
        public override IEnumerable<JAvatarActionScriptController> AvatarActionScriptControls => _pawnGroup.AvatarActionScriptControls;

        /// <summary>
        /// The net data is created and given its Guid before base.Awake runs, so the base setup
        /// already finds a field record with an identity. Name, UnitySceneName and SceneType are
        /// written after it, so any value base.Awake leaves in those fields is replaced.
        /// </summary>
        public override void Awake()
        {
            _netdata_value = new JNetData_Field();
            _netdata_value.Guid = JUniqueID.NewID();
            base.Awake();
            // Both the field name and the Unity scene name take the GameObject's name.
            NetData.Name = NetData.UnitySceneName = gameObject.name;
            NetData.SceneType = eSceneType.InstanceField;
            // Only a network client registers the scene as
            // JGameInstance.ClientInstance.CurrentField; the server keeps no such single current
            // field here.
            if (JEngineBase.IsNetClient)
            {
                JGameInstance.ClientInstance.CurrentField = this;
            }
        }

        /// <summary>
        /// Pawns are cleared without being destroyed, so each one gets CurrentField null and an
        /// OnField_PawnRemoved event but stays alive. Then the base cleanup runs, and afterwards
        /// the client's CurrentField is reset to null.
        /// </summary>
        public override void OnDestroy()
        {
            ClearPawns(false);
            base.OnDestroy();
            JGameInstance.ClientInstance.CurrentField = null;
        }

        /// <summary>
        /// Returns false for anything that is not a JGamePawn (after logging an error) or for a
        /// pawn already in this field. A pawn in another field is first removed from there, with
        /// netSync passed on and destroy false. Example: a pawn in field A added to B with netSync
        /// true calls A.RemovePawn(pawn, true, false), then joins B and may be broadcast by B.
        /// </summary>
        public override bool AddPawn(JPawn newPawn, bool netSync = false)
        {
            var pawn = newPawn as JGamePawn;
            if (pawn == null)
            {
                JLogger.WriteError("[ERROR] pawn NULL ");
                return false;
            }
            if (pawn.CurrentField != null)
            {
                if (pawn.CurrentField == this)
                {
                    return false;
                }
                pawn.CurrentField.RemovePawn(pawn, netSync, false);
            }
            // CurrentField is set and the pawn grouped before OnField_PawnAdded fires, so handlers
            // already see it as part of this field.
            pawn.CurrentField = this;
            _pawnGroup.Add(pawn);

            // The pawn's transform moves under this scene's _gamePawnRoot, so in the hierarchy it
            // follows the field.
            pawn.transform.parent = _gamePawnRoot;

            JEventHandler.ExecuteEvent(JGameEvents.OnField_PawnAdded, pawn);

            // Only avatars and field items are announced; any other pawn kind joins silently even
            // when netSync is true.
            if (netSync)
            {
                if (newPawn is JAvatar newAvatar)
                {
                    // The avatar goes out as one record together with its item and skill
                    // inventories, followed by the field name and whether it is the main avatar.
                    var details = new JNetData_AvatarDetail()
                    {
                        Avatar = newAvatar.NetData,
                        ItemInventory = newAvatar.NetItemInventory,
                        SkillInventory = newAvatar.NetSkillInventory
                    };
                    NetBroadcast(JNetMessage.Make((int)eCommand.AvatarAdd, details, FieldName, newAvatar.IsMainAvatar));
                }
                else if (newPawn is JFieldItem)
                {
                    var itemData = (newPawn as JFieldItem).NetData;
                    // Items go out to the field's users as FieldObjectAppear, in the form the clients
                    // read it: the item with where it lies.
                    NetBroadcast(JNetMessage.Make((int)eCommand.FieldObjectAppear, new JNetData_FieldItem { NetItem = itemData, Position = newPawn.Position, RotationY = newPawn.RotationY }));
                }
            }

            return true;
        }

        /// <summary>
        /// The order matters: the network message and OnField_PawnRemoved go out while the pawn is
        /// still in the group and still has this field. Only then does it leave the group, lose its
        /// field and, if destroy is true, get destroyed. Returns false, with an error logged, only
        /// when the pawn is not a JGamePawn.
        /// </summary>
        public override bool RemovePawn(JPawn pawn, bool netSync = false, bool destroy = false)
        {
            var gamePawn = pawn as JGamePawn;
            if (gamePawn == null)
            {
                JLogger.WriteError("[ERROR] pawn NULL ");
                return false;
            }
            JLogger.WriteFormat("pawn remove:{0}", gamePawn.Name);
            if (netSync)
            {
                // The message carries only the pawn's Guid and uses the AvatarRemove command
                // whatever kind of pawn is removed.
                NetBroadcast(JNetMessage.Make((int)eCommand.AvatarRemove, pawn.Guid));
            }
            JEventHandler.ExecuteEvent(JGameEvents.OnField_PawnRemoved, gamePawn);
            _pawnGroup.Remove(gamePawn);
            gamePawn.CurrentField = null;
            if (destroy)
            {
                gamePawn.Destroy();
            }

            // Runs after the group removal, so the leaving pawn is no longer counted. Example: a
            // closed field with one user; that user is removed, GetUserCount returns 0, and the
            // scene is removed. An open field stays even when empty, and a client never removes
            // the scene here.
            if (JEngineBase.IsNetServer)
            {
                if (!FieldSetting.OpenField && GetUserCount() <= 0)
                {
                    JSceneManager.Instance.RemoveScene(this);
                }
            }

            return true;
        }

        /// <summary>
        /// Each non-null pawn loses its field and gets a removed event, optionally followed by
        /// Destroy. No network message is sent. The group is emptied once, after the loop, rather
        /// than pawn by pawn.
        /// </summary>
        public override void ClearPawns(bool destroy = false)
        {
            foreach (var pawn in GamePawns)
            {
                if (pawn == null)
                {
                    continue;
                }
                pawn.CurrentField = null;
                JEventHandler.ExecuteEvent(JGameEvents.OnField_PawnRemoved, pawn);
                if (destroy)
                {
                    pawn.Destroy();
                }
            }
            _pawnGroup.Clear();
        }

        /// <summary>
        /// This and every Find*, Contains* and GetUserCount method below pass their arguments
        /// straight to the group, so matching, ordering and the result when nothing matches all
        /// come from JGamePawnGroup.
        /// </summary>
        public override JGamePawn FindGamePawn(long guid)
        {
            return _pawnGroup.FindGamePawn(guid);
        }

        public override JGamePawn FindGamePawn(string name)
        {
            return _pawnGroup.FindGamePawn(name);
        }

        public override bool ContainsGamePawn(long guid)
        {
            return _pawnGroup.ContainsGamePawn(guid);
        }

        public override bool ContainsGamePawn(JGamePawn pawn)
        {
            return _pawnGroup.ContainsGamePawn(pawn);
        }

        public override JGamePawn FindGamePawn(Vector3 center, float range, JGamePawn except = null, bool nearstPawn = true)
        {
            return _pawnGroup.FindGamePawn(center, range, except, nearstPawn);
        }

        public override JGamePawn FindGamePawn(JGamePawn requester, float range, float maxAngle)
        {
            return _pawnGroup.FindGamePawn(requester, range, maxAngle);
        }

        public override JGamePawn FindGamePawn(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return _pawnGroup.FindGamePawn(center, direction, range, maxAngle, except);
        }

        public override IEnumerable<JGamePawn> FindGamePawns(JGamePawn except = null)
        {
            return _pawnGroup.FindGamePawns(except);
        }

        public override IEnumerable<JGamePawn> FindGamePawns(Vector3 center, eFieldTileSearchAreaType toat, JGamePawn except = null)
        {
            return _pawnGroup.FindGamePawns(center, toat, except);
        }

        public override IEnumerable<JGamePawn> FindGamePawns(Vector3 center, float range, JGamePawn except = null)
        {
            return _pawnGroup.FindGamePawns(center, range, except);
        }

        public override IEnumerable<JGamePawn> FindGamePawns(JGamePawn requester, float range, float maxAngle, JGamePawn except = null)
        {
            return _pawnGroup.FindGamePawns(requester, range, maxAngle, except);
        }

        public override IEnumerable<JGamePawn> FindGamePawns(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return _pawnGroup.FindGamePawns(center, direction, range, maxAngle, except);
        }

        public override JAvatar FindAvatar(long guid)
        {
            return _pawnGroup.FindAvatar(guid);
        }

        public override JAvatar FindAvatar(string name)
        {
            return _pawnGroup.FindAvatar(name);
        }

        public override bool ContainsAvatar(long guid)
        {
            return _pawnGroup.ContainsAvatar(guid);
        }

        public override bool ContainsAvatar(JAvatar pawn)
        {
            return _pawnGroup.ContainsAvatar(pawn);
        }

        public override JAvatar FindAvatar(Vector3 center, float range, JGamePawn except = null, bool nearstPawn = true)
        {
            return _pawnGroup.FindAvatar(center, range, except, nearstPawn);
        }

        public override JAvatar FindAvatar(JAvatar requester, float range, float maxAngle)
        {
            return _pawnGroup.FindAvatar(requester, range, maxAngle);
        }

        public override JAvatar FindAvatar(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return _pawnGroup.FindAvatar(center, direction, range, maxAngle, except);
        }

        public override IEnumerable<JAvatar> FindAvatars(JGamePawn except = null)
        {
            return _pawnGroup.FindAvatars(except);
        }

        public override IEnumerable<JAvatar> FindAvatars(Vector3 center, eFieldTileSearchAreaType toat, JGamePawn except = null)
        {
            return _pawnGroup.FindAvatars(center, toat, except);
        }

        public override IEnumerable<JAvatar> FindAvatars(Vector3 center, float range, JGamePawn except = null)
        {
            return _pawnGroup.FindAvatars(center, range, except);
        }

        public override IEnumerable<JAvatar> FindAvatars(JGamePawn requester, float range, float maxAngle, JGamePawn except = null)
        {
            return _pawnGroup.FindAvatars(requester, range, maxAngle, except);
        }

        public override IEnumerable<JAvatar> FindAvatars(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return _pawnGroup.FindAvatars(center, direction, range, maxAngle, except);
        }

        public override JAvatarActionScriptController FindAvatarActionScriptController(long avatarGuid)
        {
            return _pawnGroup.FindAvatarActionScriptController(avatarGuid);
        }

        public override JAvatarActionScriptPCController FindAvatarActionScriptPCController(long avatarGuid)
        {
            return _pawnGroup.FindAvatarActionScriptPCController(avatarGuid);
        }

        public override JAvatarActionScriptAIController FindAvatarActionScriptAIController(long avatarGuid)
        {
            return _pawnGroup.FindAvatarActionScriptAIController(avatarGuid);
        }

        public override IEnumerable<JAvatarActionScriptController> FindAllAvatarActionScriptController()
        {
            return _pawnGroup.FindAllAvatarActionScriptController();
        }

        public override IEnumerable<JAvatarActionScriptPCController> FindAllAvatarActionScriptPCController()
        {
            return _pawnGroup.FindAllAvatarActionScriptPCController();
        }

        public override IEnumerable<JAvatarActionScriptAIController> FindAllAvatarActionScriptAIController()
        {
            return _pawnGroup.FindAllAvatarActionScriptAIController();
        }

        public override IEnumerable<JUser> FindUsers(JUser except = null)
        {
            return _pawnGroup.FindUsers(except);
        }

        public override IEnumerable<JUser> FindUsers(Vector3 center, eFieldTileSearchAreaType oat, JUser except = null)
        {
            return _pawnGroup.FindUsers(center, oat, except);
        }

        public override IEnumerable<JUser> FindUsers(Vector3 center, float range, JUser except = null)
        {
            return _pawnGroup.FindUsers(center, range, except);
        }

        /// <summary>
        /// RemovePawn uses this count to decide whether a closed field is empty.
        /// </summary>
        public override int GetUserCount()
        {
            return _pawnGroup.GetUserCount();
        }

        public override JFieldObject FindObject(Vector3 center, float range, JGamePawn except = null, bool nearstPawn = true)
        {
            return _pawnGroup.FindObject(center, range, except, nearstPawn);
        }

        public override JFieldObject FindObject(JAvatar requester, float range, float maxAngle)
        {
            return _pawnGroup.FindObject(requester, range, maxAngle);
        }

        public override JFieldObject FindObject(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return _pawnGroup.FindObject(center, direction, range, maxAngle, except);
        }

        public override IEnumerable<JFieldObject> FindObjects(Vector3 center, eFieldTileSearchAreaType toat, JGamePawn except = null)
        {
            return _pawnGroup.FindObjects(center, toat, except);
        }

        public override IEnumerable<JFieldObject> FindObjects(Vector3 center, float range, JGamePawn except = null)
        {
            return _pawnGroup.FindObjects(center, range, except);
        }

        public override IEnumerable<JFieldObject> FindObjects(JAvatar requester, float range, float maxAngle, JGamePawn except = null)
        {
            return _pawnGroup.FindObjects(requester, range, maxAngle, except);
        }

        public override IEnumerable<JFieldObject> FindObjects(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return _pawnGroup.FindObjects(center, direction, range, maxAngle, except);
        }

        public override JFieldItem FindItem(Vector3 center, float range, JGamePawn except = null, bool nearstPawn = true)
        {
            return _pawnGroup.FindItem(center, range, except, nearstPawn);
        }

        public override JFieldItem FindItem(JAvatar requester, float range, float maxAngle)
        {
            return _pawnGroup.FindItem(requester, range, maxAngle);
        }

        public override JFieldItem FindItem(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return _pawnGroup.FindItem(center, direction, range, maxAngle, except);
        }

        public override IEnumerable<JFieldItem> FindItems(Vector3 center, eFieldTileSearchAreaType toat, JGamePawn except = null)
        {
            return _pawnGroup.FindItems(center, toat, except);
        }

        public override IEnumerable<JFieldItem> FindItems(Vector3 center, float range, JGamePawn except = null)
        {
            return _pawnGroup.FindItems(center, range, except);
        }

        public override IEnumerable<JFieldItem> FindItems(JAvatar requester, float range, float maxAngle, JGamePawn except = null)
        {
            return _pawnGroup.FindItems(requester, range, maxAngle, except);
        }

        public override IEnumerable<JFieldItem> FindItems(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return _pawnGroup.FindItems(center, direction, range, maxAngle, except);
        }

        /// <summary>
        /// On the server, a multicast goes to every user found in this field and always reports
        /// Sent. A non-multicast aimed at a Client goes only to the sender's own peer, and its
        /// result comes from that send. Any other non-multicast target leaves the result at
        /// UnknownError. On a client the base class handles the message.
        /// </summary>
        public override JNetSendResult NetSendMessage(JObject sender, eNetPeerType targetPeer, eNetMulticastType multicastType, JNetMessage message)
        {
            eNetSendResult nsr = eNetSendResult.UnknownError;
            if (JEngineBase.IsNetServer)
            {
                if (JNet.IsMulticast(multicastType))
                {
                    JNetPeer except = null;
                    // For AroundWithMe, except stays null, so the sender's own connection receives
                    // the message too. For every other multicast type, the sender's peer is
                    // skipped.
                    if (multicastType != eNetMulticastType.AroundWithMe)
                    {
                        except = sender.NetPeer;
                    }
                    foreach (var user in FindUsers())
                    {
                        // A user is matched against the sender by its _tcp_client, compared with
                        // the sender's NetPeer.
                        if (user._tcp_client != except)
                        {
                            user.NetSendMessage(message);
                        }
                    }
                    nsr = eNetSendResult.Sent;
                }
                else if (targetPeer == eNetPeerType.Client)
                {
                    nsr = sender.NetPeer.SendMessage(message);
                }
                // Both server branches report the sender and its peer together with the send
                // status.
                return new JNetSendResult(sender, sender.NetPeer, nsr);
            }
            return base.NetSendMessage(sender, targetPeer, multicastType, message);
        }
    }
}
