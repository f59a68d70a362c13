/*
 * Base for scenes that hold pawns. Subclasses supply the pawn collection and how pawns are added,
 * removed and cleared, while this class builds lookup by Guid, name or distance on top of Pawns.
 * StartGame marks the scene as started and records the start tick, from which RunningTick and
 * RunningTime are measured. The ground, line-of-sight and random-location queries have permissive
 * defaults for subclasses to override.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator
{
    public abstract class JGameScene : JScene
    {
        public static JGameScene ClientInstance;

        public abstract IEnumerable<JPawn> Pawns { get; }

        public abstract bool AddPawn(JPawn pawn, bool netSync = false);

        public abstract bool RemovePawn(JPawn pawn, bool netSync = false, bool destroy = false);

        public abstract void ClearPawns(bool destroy = false);

        public virtual bool IsTileMap { get { return false; } }

        protected eLoadingState _loadingState;
        public eLoadingState LoadingState { get => _loadingState; }

        public bool IsGameStarted { get => LoadingState == eLoadingState.GameStart; }
        protected long _gameStartTick;
        /// <summary>
        /// Before StartGame runs, the start tick still holds its default of zero.
        /// </summary>
        public long RunningTick { get => JTimer.GetElaspedTick(_gameStartTick); }
        public float RunningTime { get => JTimer.TickToTime(RunningTick); }

        public override void OnEnable()
        {
            base.OnEnable();
            ClientInstance = this;
        }
       
        public void StartGame()
        {
            _loadingState = eLoadingState.GameStart;
            _gameStartTick = JTimer.GetCurrentTick(false);
        }

        public virtual JPawn FindPawn(long guid)
        {
            var target = Pawns.FirstOrDefault(pawn => pawn.Guid == guid);
            return target;
        }

        public virtual JPawn FindPawn(string name)
        {
            var target = Pawns.FirstOrDefault(pawn => pawn.Name == name);
            return target;
        }

        public virtual bool ContainsPawn(long guid)
        {
            return null != FindPawn(guid);
        }

        public virtual bool ContainsPawn(JPawn pawn)
        {
            return Pawns.Contains(pawn);
        }

        public virtual IEnumerable<JPawn> FindPawns(Vector3 center, float range, JPawn except = null)
        {
            // Distances are compared squared, which avoids a square root. With range 3, range2 is
            // 9: a pawn 2 units away (4 < 9) is found, and one exactly 3 away (9 < 9 is false) is
            // not. The query is lazy, so it reads Pawns again each time it is enumerated.
            var range2 = range * range;
            var found = Pawns.Where(pawn => pawn != except && Vector3.SqrMagnitude(center - pawn.Position) < range2);

            return found;
        }

        public virtual JPawn FindPawn(Vector3 center, float range, JPawn except = null, bool nearstPawn = true)
        {
            var found = FindPawns(center, range, except);

            if (nearstPawn == true)
            {
                // Nearest by squared distance is also nearest by distance, because squaring keeps
                // the order of non-negative values.
                return found.MinBy((pawn) => Vector3.SqrMagnitude(pawn.Position - center));
            }
            else
            {
                return found.FirstOrDefault();
            }
        }

        public virtual bool RemovePawn(long guid, bool netSync = false, bool destroy = false)
        {
            // Zero is treated as no Guid and never matches a pawn.
            if (0L == guid)
            {
                return false;
            }

            var target = FindPawn(guid);
            if (null == target)
            {
                return false;
            }

            return RemovePawn(target, netSync, destroy);
        }

        public virtual Vector3 GetRandomLocation(Vector3 center, float range)
        {
            return center + JUtil.RandomVectorXZ(range, range, false);
        }

        public virtual bool GetGroundPosition(ref Vector3 pos, float checkHeight = 0.5f)
        {
            return true;
        }

        public virtual float GetGroundHeight(Vector3 pos, float checkHeight =  0.5f)
        {
            return pos.y;
        }

        public virtual bool IsLOSOkay(Vector3 c1, Vector3 c2)
        {
            return true;
        }
    }
}
