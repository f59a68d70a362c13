/*
 * Marks an attack frame event as the bomb type and reuses all of the normal attack loading.
 */
using Zensator.Network;

using PlayNCSDK;

using UnityEngine;

namespace Zensator.Game
{
    public class JActionFrameEventAttackBomb : JActionFrameEventAttackNormal
    {
        public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.AttackBomb;
    }
}
