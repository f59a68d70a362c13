/*
 * Keeps the pawns of a tile-map field in a JGamePawnGroup and forwards every pawn property and
 * lookup to it. Awake fills in the field's net data (a fresh Guid, the GameObject's name and the
 * TileField scene type) before the base Awake runs. AddPawn and RemovePawn move a pawn between
 * fields, keep its CurrentField and the group in step, and raise the field added/removed events.
 * ClearPawns does the same for all pawns at once. The file also declares JFieldTile, which holds
 * two distance constants, and a dictionary of tiles keyed by int.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Holds only two private constants, an inner distance of 3.0 and an outer of 5.0, and declares
    /// no other members.
    /// </summary>
    public class JFieldTile
    {
        const float c_distance_observe_inner = 3.0f;
        const float c_distance_observe_outer = 5.0f;
    }

    public class JTileFieldScene : JFieldScene
    {
        /// <summary>
        /// Public map from int keys to JFieldTile instances, reachable from outside the scene.
        /// </summary>
        public IDictionary<int, JFieldTile> _tiles = new Dictionary<int, JFieldTile>();
        /// <summary>
        /// Always true for this scene type.
        /// </summary>
        public override bool IsTileMap => true;

        /// <summary>
        /// Filled by AddPawn, RemovePawn and ClearPawns below, which only keep the group and the
        /// pawns' CurrentField; nothing is sent on the network.
        /// </summary>
        protected JGamePawnGroup _pawnGroup = new JGamePawnGroup();

        public override IDictionary<long, JGamePawn> GamePawnContainer => _pawnGroup.GamePawnContainer;
        public override IEnumerable<JPawn> Pawns => GamePawns;
        public override IEnumerable<JGamePawn> GamePawns => _pawnGroup.GamePawns;
        public override IEnumerable<JFieldObject> FieldObjects => _pawnGroup.FieldObjects;
        public override IEnumerable<JFieldItem> FieldItems => _pawnGroup.FieldItems;
        public override IEnumerable<JVillageNpc> VillageNpcs => _pawnGroup.VillageNpcs;
        public override IEnumerable<JAvatar> Avatars => _pawnGroup.Avatars;
        public override IEnumerable<JAvatarActionScriptController> AvatarActionScriptControls => _pawnGroup.AvatarActionScriptControls;

        /// <summary>
        /// Unlike the instance field, all net data, name and SceneType included, is written before
        /// base.Awake, so the base setup already sees a TileField with its name. No client
        /// registration as current field happens here.
        /// </summary>
        public override void Awake()
        {
            _netdata_value = new JNetData_Field();
            NetData.Guid = JUniqueID.NewID();
            NetData.Name = NetData.UnitySceneName = gameObject.name;
            NetData.SceneType = eSceneType.TileField;
            base.Awake();
        }

        /// <summary>
        /// Returns false, without logging, for anything that is not a JGamePawn or for a pawn
        /// already in this field. Unlike the instance field, the pawn's transform is not reparented
        /// and nothing is broadcast, whatever netSync says. Example: a pawn in field A added here
        /// calls A.RemovePawn(pawn, netSync, false) first, so A may still send its own removal
        /// message.
        /// </summary>
        public override bool AddPawn(JPawn newPawn, bool netSync = false)
        {
            var pawn = newPawn as JGamePawn;
            if (pawn == null || pawn.CurrentField == this)
                return false;
            // A pawn with no current field skips the removal step.
            pawn.CurrentField?.RemovePawn(pawn, netSync, false);
            // CurrentField is set and the pawn grouped before OnField_PawnAdded fires, so handlers
            // see it as part of this field.
            pawn.CurrentField = this;
            _pawnGroup.Add(pawn);
            JEventHandler.ExecuteEvent(JGameEvents.OnField_PawnAdded, pawn);
            return true;
        }

        /// <summary>
        /// OnField_PawnRemoved fires while the pawn is still grouped and still points at this
        /// field; then it is removed, unlinked and, if destroy is true, destroyed. netSync has no
        /// effect here. The scene is never removed when it empties, unlike a closed instance field
        /// on the server.
        /// </summary>
        public override bool RemovePawn(JPawn pawn, bool netSync = false, bool destroy = false)
        {
            var gamePawn = pawn as JGamePawn;
            if (gamePawn == null)
                return false;
            JEventHandler.ExecuteEvent(JGameEvents.OnField_PawnRemoved, gamePawn);
            _pawnGroup.Remove(gamePawn);
            gamePawn.CurrentField = null;
            if (destroy)
                gamePawn.Destroy();
            return true;
        }

        /// <summary>
        /// Each non-null pawn loses its field and gets a removed event, optionally followed by
        /// Destroy. The group itself is only cleared after the loop.
        /// </summary>
        public override void ClearPawns(bool destroy = false)
        {
            foreach (var pawn in GamePawns)
            {
                if (pawn == null)
                    continue;
                pawn.CurrentField = null;
                JEventHandler.ExecuteEvent(JGameEvents.OnField_PawnRemoved, pawn);
                if (destroy)
                    pawn.Destroy();
            }
            _pawnGroup.Clear();
        }

        /// <summary>
        /// This and every Find*, Contains* and GetUserCount method below hand their arguments
        /// unchanged to the group, so matching rules, ordering and the result when nothing matches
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
        /// Reports the group's user count.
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
    }
}
