/*
 * Provides the default IPawnState, which JPawn adds when no other implementation is present. A
 * pawn starts with 100 of 100 HP, move speed 3 and rotation speed 30, and counts as live only
 * while HP is above 0.
 */
using UnityEngine;
using DG.Tweening;
using Zensator.Network;
using Zensator;

namespace Zensator
{
        public class JPawnState : JPawnComponent, IPawnState
        {
                public virtual eLoadingState LoadingState { get; set; }
                public virtual bool IsLive { get { return HP > 0; } }
                public virtual float HP { get; set; } = 100;
                public virtual float MaxHP { get; set; } = 100;
                public virtual float MoveSpeed { get; set; } = 3;
                public virtual float RotSpeed { get; set; } = 30;
        }
}
