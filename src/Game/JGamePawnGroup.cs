/*
 * Holds a field's game pawns and answers lookups over them: by Guid or name, by distance from a
 * point, and by distance plus a cone around a direction, over all pawns or only avatars, field
 * objects or field items, plus the users behind player-controlled avatars. Every range or cone
 * query is built by findInRange or findInAngle as a lazy LINQ filter, and single-result searches
 * hand that filter to pick, which returns the nearest match or simply the first. The typed views
 * come from OfType over the container's values. Nothing is cached, so each query walks the whole
 * container when it is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Game pawns of one field (or one spawn group), keyed by Guid, with the searches a field
    /// answers: by id or name, by range around a point, and by range within an angle of a
    /// direction. Ranges are measured on the XZ plane; the angle is the largest allowed angle
    /// between the search direction and the direction to the pawn.
    /// </summary>
    public class JGamePawnGroup : JObjectGroup<JGamePawn>
    {
        /// <summary>
        /// Search radii of the tile search areas (InnerCircle, OuterCircle).
        /// </summary>
        public const float InnerCircleRange = 3.0f;
        /// <summary>
        /// InnerCircleRange and OuterCircleRange are compared with inRange's inclusive test, so a
        /// pawn exactly 5.0 away on the ground plane is still inside OuterCircle.
        /// </summary>
        public const float OuterCircleRange = 5.0f;

        public IDictionary<long, JGamePawn> GamePawnContainer => _container;
        /// <summary>
        /// Each of these views is a deferred query that reads the container only when enumerated,
        /// so its results include pawns added or removed after the property was read.
        /// </summary>
        public IEnumerable<JGamePawn> GamePawns => _container.Values;
        /// <summary>
        /// OfType keeps pawns of that type or a subclass and drops null entries, so these typed
        /// views never yield null.
        /// </summary>
        public IEnumerable<JFieldObject> FieldObjects => _container.Values.OfType<JFieldObject>();
        public IEnumerable<JFieldItem> FieldItems => _container.Values.OfType<JFieldItem>();
        public IEnumerable<JVillageNpc> VillageNpcs => _container.Values.OfType<JVillageNpc>();
        public IEnumerable<JAvatar> Avatars => _container.Values.OfType<JAvatar>();
        /// <summary>
        /// Builds a new query over Avatars on every read; avatars without an action script
        /// controller are left out.
        /// </summary>
        public IEnumerable<JAvatarActionScriptController> AvatarActionScriptControls => FindAllAvatarActionScriptController();

        #region Search helpers
        protected static float searchRange(eFieldTileSearchAreaType toat)
        {
            // InnerCircle maps to 3.0, and every other area value, not only OuterCircle, falls
            // through to 5.0.
            return toat == eFieldTileSearchAreaType.InnerCircle ? InnerCircleRange : OuterCircleRange;
        }

        protected static bool inRange(JGamePawn pawn, Vector3 center, float range)
        {
            // The test is inclusive and ignores height: a pawn 2 units above the center and 3
            // across is at distance 3, not about 3.6, so a range of 3 includes it.
            return JUtil.DistanceXZ(center, pawn.Position) <= range;
        }

        /// <summary>
        /// A pawn standing on the center counts as inside any angle.
        /// </summary>
        protected static bool inAngle(JGamePawn pawn, Vector3 center, Vector3 direction, float maxAngle)
        {
            Vector3 toPawn = pawn.Position - center;
            // Height is dropped from both vectors, so the angle is measured in the ground plane
            // only.
            toPawn.y = 0;
            direction.y = 0;
            // A squared length below 0.0001 means a length under 0.01 units; a zero or purely
            // vertical search direction therefore admits every pawn that is in range.
            if (toPawn.sqrMagnitude < 0.0001f || direction.sqrMagnitude < 0.0001f)
                return true;
            // Vector3.Angle returns 0 to 180 degrees, so maxAngle is a half-angle. With direction
            // +Z and maxAngle 45, a pawn at (1,0,1) from the center is at 45 degrees and passes,
            // while one at (1,0,0) is at 90 and fails. A maxAngle of 180 or more admits every
            // direction.
            return Vector3.Angle(direction, toPawn) <= maxAngle;
        }

        protected static IEnumerable<T> findInRange<T>(IEnumerable<T> pawns, Vector3 center, float range, JGamePawn except) where T : JGamePawn
        {
            // except drops only that one pawn. A range of 0 keeps only the pawns standing on the
            // center's XZ spot.
            return pawns.Where(p => p != null && p != except && inRange(p, center, range));
        }

        protected static IEnumerable<T> findInAngle<T>(IEnumerable<T> pawns, Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except) where T : JGamePawn
        {
            // The range test runs first, so the angle is computed only for pawns already in range.
            return pawns.Where(p => p != null && p != except && inRange(p, center, range) && inAngle(p, center, direction, maxAngle));
        }

        /// <summary>
        /// The nearest pawn when nearstPawn is set, otherwise the first one found.
        /// </summary>
        protected static T pick<T>(IEnumerable<T> pawns, Vector3 center, bool nearstPawn) where T : JGamePawn
        {
            // Without nearest, the result is whichever match the container yields first, which
            // follows its enumeration order, not distance.
            if (!nearstPawn)
                return pawns.FirstOrDefault();
            // OrderBy sorts every match and is stable, so pawns at equal distance keep container
            // order; an empty set of matches gives null.
            return pawns.OrderBy(p => JUtil.DistanceXZ(center, p.Position)).FirstOrDefault();
        }
        #endregion

        #region GamePawn
        public JGamePawn FindGamePawn(long guid)
        {
            return Find(guid);
        }

        public JGamePawn FindGamePawn(string name)
        {
            // This is a linear scan; when several pawns share a name, the first one enumerated
            // wins, and no match gives null.
            return _container.Values.FirstOrDefault(p => p != null && p.Name == name);
        }

        public bool ContainsGamePawn(long guid)
        {
            return Contains(guid);
        }

        public bool ContainsGamePawn(JGamePawn pawn)
        {
            // A null pawn gives false before its Guid is read.
            return pawn != null && Contains(pawn.Guid);
        }

        public JGamePawn FindGamePawn(Vector3 center, float range, JGamePawn except = null, bool nearstPawn = true)
        {
            // Passing nearstPawn as false skips the sort, which is cheaper when any pawn in range
            // will do.
            return pick(findInRange(GamePawns, center, range, except), center, nearstPawn);
        }

        public JGamePawn FindGamePawn(JGamePawn requester, float range, float maxAngle)
        {
            // The cone starts at the requester's position and faces its forward direction. The
            // requester is excluded, since at distance 0 it would pass both tests.
            return pick(findInAngle(GamePawns, requester.Position, requester.ForwardDirection, range, maxAngle, requester), requester.Position, true);
        }

        public JGamePawn FindGamePawn(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return pick(findInAngle(GamePawns, center, direction, range, maxAngle, except), center, true);
        }

        public IEnumerable<JGamePawn> FindGamePawns(JGamePawn except = null)
        {
            // Unlike the range searches, this has no distance limit: it returns every non-null
            // pawn except the one given.
            return GamePawns.Where(p => p != null && p != except);
        }

        public IEnumerable<JGamePawn> FindGamePawns(Vector3 center, eFieldTileSearchAreaType toat, JGamePawn except = null)
        {
            // Tile search areas reduce to a plain radius through searchRange, so InnerCircle here
            // is the same as the range overload with 3.
            return findInRange(GamePawns, center, searchRange(toat), except);
        }

        public IEnumerable<JGamePawn> FindGamePawns(Vector3 center, float range, JGamePawn except = null)
        {
            return findInRange(GamePawns, center, range, except);
        }

        public IEnumerable<JGamePawn> FindGamePawns(JGamePawn requester, float range, float maxAngle, JGamePawn except = null)
        {
            // Here the requester is not excluded on its own. It sits at distance 0 from its own
            // position, so it passes both the range and the angle test and appears unless it is
            // also passed as except.
            return findInAngle(GamePawns, requester.Position, requester.ForwardDirection, range, maxAngle, except);
        }

        public IEnumerable<JGamePawn> FindGamePawns(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return findInAngle(GamePawns, center, direction, range, maxAngle, except);
        }
        #endregion

        #region Avatar
        public JAvatar FindAvatar(long guid)
        {
            // The as cast turns any non-avatar pawn under this guid into null, so a guid held by a
            // field object or NPC gives null.
            return Find(guid) as JAvatar;
        }

        public JAvatar FindAvatar(string name)
        {
            return Avatars.FirstOrDefault(p => p != null && p.Name == name);
        }

        public bool ContainsAvatar(long guid)
        {
            // This is false both when the guid is missing and when the guid belongs to a pawn that
            // is not an avatar.
            return Find(guid) is JAvatar;
        }

        public bool ContainsAvatar(JAvatar pawn)
        {
            return pawn != null && ContainsAvatar(pawn.Guid);
        }

        public JAvatar FindAvatar(Vector3 center, float range, JGamePawn except = null, bool nearstPawn = true)
        {
            return pick(findInRange(Avatars, center, range, except), center, nearstPawn);
        }

        public JAvatar FindAvatar(JAvatar requester, float range, float maxAngle)
        {
            return pick(findInAngle(Avatars, requester.Position, requester.ForwardDirection, range, maxAngle, requester), requester.Position, true);
        }

        public JAvatar FindAvatar(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return pick(findInAngle(Avatars, center, direction, range, maxAngle, except), center, true);
        }

        public IEnumerable<JAvatar> FindAvatars(JGamePawn except = null)
        {
            return Avatars.Where(p => p != null && p != except);
        }

        public IEnumerable<JAvatar> FindAvatars(Vector3 center, eFieldTileSearchAreaType toat, JGamePawn except = null)
        {
            return findInRange(Avatars, center, searchRange(toat), except);
        }

        public IEnumerable<JAvatar> FindAvatars(Vector3 center, float range, JGamePawn except = null)
        {
            return findInRange(Avatars, center, range, except);
        }

        public IEnumerable<JAvatar> FindAvatars(JGamePawn requester, float range, float maxAngle, JGamePawn except = null)
        {
            // As with FindGamePawns, the requester is skipped only when it is also given as
            // except.
            return findInAngle(Avatars, requester.Position, requester.ForwardDirection, range, maxAngle, except);
        }

        public IEnumerable<JAvatar> FindAvatars(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return findInAngle(Avatars, center, direction, range, maxAngle, except);
        }

        public JAvatarActionScriptController FindAvatarActionScriptController(long avatarGuid)
        {
            // Returns null when no avatar has this guid or when the avatar has no controller of
            // that kind; ?. stops the controller from being read off a missing avatar.
            return FindAvatar(avatarGuid)?.ActionScriptController;
        }

        public JAvatarActionScriptPCController FindAvatarActionScriptPCController(long avatarGuid)
        {
            return FindAvatar(avatarGuid)?.ActionScriptPCController;
        }

        public JAvatarActionScriptAIController FindAvatarActionScriptAIController(long avatarGuid)
        {
            return FindAvatar(avatarGuid)?.ActionScriptAIController;
        }

        public IEnumerable<JAvatarActionScriptController> FindAllAvatarActionScriptController()
        {
            // Avatars never yields null, so only the controller needs the null filter.
            return Avatars.Select(a => a.ActionScriptController).Where(c => c != null);
        }

        public IEnumerable<JAvatarActionScriptPCController> FindAllAvatarActionScriptPCController()
        {
            return Avatars.Select(a => a.ActionScriptPCController).Where(c => c != null);
        }

        public IEnumerable<JAvatarActionScriptAIController> FindAllAvatarActionScriptAIController()
        {
            return Avatars.Select(a => a.ActionScriptAIController).Where(c => c != null);
        }
        #endregion

        #region User
        /// <summary>
        /// Users are the owners of the player-controlled avatars in the group, each once.
        /// </summary>
        protected static IEnumerable<JUser> usersOf(IEnumerable<JAvatar> avatars, JUser except)
        {
            // Only avatars with IsPlayerControllerType set are read, so AI-driven avatars add no
            // user. except is compared against users, not avatars.
            return avatars.Where(a => a != null && a.IsPlayerControllerType)
                .Select(a => a.OwnerUser)
                .Where(u => u != null && u != except)
                .Distinct();
        }

        public IEnumerable<JUser> FindUsers(JUser except = null)
        {
            return usersOf(Avatars, except);
        }

        public IEnumerable<JUser> FindUsers(Vector3 center, eFieldTileSearchAreaType oat, JUser except = null)
        {
            // The avatar search excludes no pawn; the excluded user is dropped afterwards inside
            // usersOf.
            return usersOf(findInRange(Avatars, center, searchRange(oat), null), except);
        }

        public IEnumerable<JUser> FindUsers(Vector3 center, float range, JUser except = null)
        {
            return usersOf(findInRange(Avatars, center, range, null), except);
        }

        public int GetUserCount()
        {
            // Counts by enumerating the whole query on each call, which costs a full pass over the
            // container.
            return FindUsers().Count();
        }
        #endregion

        #region FieldObject
        public JFieldObject FindObject(Vector3 center, float range, JGamePawn except = null, bool nearstPawn = true)
        {
            return pick(findInRange(FieldObjects, center, range, except), center, nearstPawn);
        }

        public JFieldObject FindObject(JAvatar requester, float range, float maxAngle)
        {
            // The requester only supplies the cone's origin and facing; it is never a field
            // object, so it cannot appear in the result anyway.
            return pick(findInAngle(FieldObjects, requester.Position, requester.ForwardDirection, range, maxAngle, requester), requester.Position, true);
        }

        public JFieldObject FindObject(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return pick(findInAngle(FieldObjects, center, direction, range, maxAngle, except), center, true);
        }

        public IEnumerable<JFieldObject> FindObjects(Vector3 center, eFieldTileSearchAreaType toat, JGamePawn except = null)
        {
            return findInRange(FieldObjects, center, searchRange(toat), except);
        }

        public IEnumerable<JFieldObject> FindObjects(Vector3 center, float range, JGamePawn except = null)
        {
            return findInRange(FieldObjects, center, range, except);
        }

        public IEnumerable<JFieldObject> FindObjects(JAvatar requester, float range, float maxAngle, JGamePawn except = null)
        {
            return findInAngle(FieldObjects, requester.Position, requester.ForwardDirection, range, maxAngle, except);
        }

        public IEnumerable<JFieldObject> FindObjects(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return findInAngle(FieldObjects, center, direction, range, maxAngle, except);
        }
        #endregion

        #region FieldItem
        public JFieldItem FindItem(Vector3 center, float range, JGamePawn except = null, bool nearstPawn = true)
        {
            return pick(findInRange(FieldItems, center, range, except), center, nearstPawn);
        }

        public JFieldItem FindItem(JAvatar requester, float range, float maxAngle)
        {
            // This is the same cone search as FindObject, run over field items only.
            return pick(findInAngle(FieldItems, requester.Position, requester.ForwardDirection, range, maxAngle, requester), requester.Position, true);
        }

        public JFieldItem FindItem(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            return pick(findInAngle(FieldItems, center, direction, range, maxAngle, except), center, true);
        }

        public IEnumerable<JFieldItem> FindItems(Vector3 center, eFieldTileSearchAreaType toat, JGamePawn except = null)
        {
            return findInRange(FieldItems, center, searchRange(toat), except);
        }

        public IEnumerable<JFieldItem> FindItems(Vector3 center, float range, JGamePawn except = null)
        {
            return findInRange(FieldItems, center, range, except);
        }

        public IEnumerable<JFieldItem> FindItems(JAvatar requester, float range, float maxAngle, JGamePawn except = null)
        {
            return findInAngle(FieldItems, requester.Position, requester.ForwardDirection, range, maxAngle, except);
        }

        public IEnumerable<JFieldItem> FindItems(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null)
        {
            // All item searches reuse the shared helpers, so their range and angle rules match
            // those for every other pawn kind.
            return findInAngle(FieldItems, center, direction, range, maxAngle, except);
        }
        #endregion
    }
}
