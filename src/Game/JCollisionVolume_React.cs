/*
 * Collision volume that attack volumes look for on overlapped colliders; it adds a Body flag, true
 * by default, and caches the Rigidbody on its own GameObject.
 */
using UnityEngine;
using Zensator.Game;

namespace Zensator.Game
{
    public class JCollisionVolume_React : JCollisionVolume
    {
        public bool Body = true;
        Rigidbody _rigidbody;

        #region UNITY CALLBACK METHOD
        public override void Awake()
        {
            base.Awake();
            _rigidbody = GetComponent<Rigidbody>();
        }
        #endregion UNITY CALLBACK METHOD
    }
}
