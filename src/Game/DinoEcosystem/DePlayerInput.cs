/*
 * Abstract source of player movement axes, jump and action presses, and pointer position,
 * implemented by the keyboard and touch inputs.
 */
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public abstract class DePlayerInput : DeBaseObject
    {
        public abstract float GetHorizontalMovementInput();
        public abstract float GetVerticalMovementInput();
        public abstract Vector3 MousePosition { get; }
        public abstract bool IsJumpKeyPressed();
        public abstract bool IsActionKeyPressed();
    }
}
