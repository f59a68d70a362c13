using UnityEngine;

namespace Zensator.Game
{
    //--------------------------------------------------------------------
    /// <summary>
    /// A physics bone of a character (its ragdoll or attack rigid body): where it is, and how
    /// much of a hit on it counts as damage.
    /// </summary>
    public class C9PhysicsBoneActor
    {
        public Transform Bone;

        /// <summary>
        /// Damage multiplier of a hit on this bone; -1 when hits on it do no damage.
        /// </summary>
        public float DamageRate = -1.0f;

        public Vector3 GetActorPosition()
        {
            return null != Bone ? Bone.position : Vector3.zero;
        }

        public float GetDamageRate()
        {
            return DamageRate;
        }
    }
}
