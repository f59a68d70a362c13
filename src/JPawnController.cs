using UnityEngine;

namespace Zensator
{
        public class JPawnController : JPawnComponent
        {
                public override void Awake()
                {
                        base.Awake();
                        setPawn(LegacyEntity as JPawn);
                }

                /// <summary>
                /// Whether this side decides for the pawn: always offline and on the server,
                /// otherwise only when the pawn is controlled on this machine.
                /// </summary>
                public virtual bool HasControlAuthority
                {
                        get { return !JEngineBase.IsNetworkMode || JEngineBase.IsNetServer || NetRole >= eNetRole.LocalAuthority; }
                }

                /// <summary>
                /// Overrides must call base, or OnPawnControllerAttached is never raised.
                /// </summary>
                protected virtual void setPawn(JPawn pawn)
                {
                        LegacyEntity = pawn;
                        JEventHandler.ExecuteEvent<JPawnController>(Pawn, JEvents.OnPawnControllerAttached, this);
                }
        }
}
