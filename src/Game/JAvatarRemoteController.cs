/*
 * Smooths a remotely controlled pawn's transform. Awake builds a time-interpolated, angle-based
 * JSyncMovement on this transform with a 0.1 second sync duration, and Update advances it every
 * frame.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JAvatarRemoteController : JPawnController
    {
        protected JSyncMovement _syncMovement;

        public JSyncMovement SyncMovement => _syncMovement;
        public override void Awake()
        {
            base.Awake();

            _syncMovement = new JSyncMovement(this.transform, JSyncMovement.eInterpolationType.Time,
                JSyncMovement.eRotationType.Angle);

            _syncMovement._sync_duration = 0.1f;
        }

        public void Update()
        {
            _syncMovement.Update();
        }
    }
}
