/*
 * A game scene that keeps its pawns in a plain list and starts the game as soon as it is enabled.
 * Add and remove check membership first, so a pawn is never listed twice and removing an absent
 * pawn returns false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator
{
    public class JInstanceGameScene : JGameScene
    {
        private List<JPawn> _pawns = new List<JPawn>();
        public override IEnumerable<JPawn> Pawns => _pawns;

        public override void Awake()
        {
            base.Awake();
            NetData.SceneType = eSceneType.InstanceGame;

            // With the dedicated default-spawn architecture, the app mode is set to create pawns
            // automatically.
            if (eNetworkArchitectureType.DedicatedDefaultSpawn == JEngineRoot.Instance.NetSetting.NetworkArchitectureType)
            {
                AppMode.Setting.AutoCreatePawn = true;
            }
        }
        
        public override void OnEnable()
        {
            base.OnEnable();
            StartGame();
        }

        public override bool AddPawn(JPawn pawn, bool netSync = false)
        {
            if (ContainsPawn(pawn))
            {
                return false;
            }
            _pawns.Add(pawn);

            return true;
        }
        public override bool RemovePawn(JPawn pawn, bool netSync = false, bool destroy = false)
        {
            if (false == ContainsPawn(pawn))
            {
                return false;
            }

            _pawns.Remove(pawn);
            if (destroy)
            {
                pawn.Destroy();
            }

            return true;
        }

        public override void ClearPawns(bool destroy = false)
        {
            if (destroy)
            {
                // The loop runs over a copy, so it keeps working even if a pawn's Destroy removes
                // that pawn from _pawns.
                foreach (var pawn in new List<JPawn>(_pawns))
                {
                    pawn.Destroy();
                }
            }
            _pawns.Clear();
        }
    }
}
