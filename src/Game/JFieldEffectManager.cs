
/*
 * Stores itself as the static Instance in Awake and adds spawn helpers typed to JFieldEffect. The
 * string overload packs its arguments into a JEffectCreateOption with the Stage pool level. It
 * then forwards to the option overload, which calls the base class's generic SpawnAsync.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game
{
    public class JFieldEffectManager : JEffectManager
    {
        /// <summary>
        /// This holds whichever manager ran Awake most recently, and it stays null until one does.
        /// </summary>
        public static JFieldEffectManager Instance;

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }


        public async Task<JFieldEffect> SpawnAsync(JEffectCreateOption option)
        {
            return await this.SpawnAsync<JFieldEffect>(option);
        }
        
        /// <summary>
        /// The pool level is always Stage for effects spawned through this overload.
        /// </summary>
        public async Task<JFieldEffect> SpawnAsync(string effectName, Vector3 pos, Quaternion rot, Transform parentTM = null,  object customData = null)
        {
            return await this.SpawnAsync(new JEffectCreateOption
            {
                EffectName = effectName,
                Position = pos,
                Rotation = rot,
                ParentTM = parentTM,
                CustomData = customData,
                PoolLevel = eEffectPoolLevel.Stage
            });
        }

        public void SetMapLoadThreadID(int MapLoadThreadID)
        {
        }

        public int AddMissileTrail(JProjectile pShootElement)
        {
            return 0;
        }
    }
}
