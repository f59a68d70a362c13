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
                /// Overrides must call base, or OnPawnControllerAttached is never raised.
                /// </summary>
                protected virtual void setPawn(JPawn pawn)
                {
                        LegacyEntity = pawn;
                        JEventHandler.ExecuteEvent<JPawnController>(Pawn, JEvents.OnPawnControllerAttached, this);
                }
        }
}
