/*
 * Reads player input from Unity input-manager axes, a configurable jump key that counts while
 * held, and the left mouse button for actions.
 */
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DePlayerKeyboardInput : DePlayerInput
    {
        public string HorizontalInputAxis = "Horizontal";
        public string VerticalInputAxis = "Vertical";
        public KeyCode JumpKey = KeyCode.Space;
        /// <summary>
        /// Raw axes give -1, 0 or 1 with no smoothing; otherwise Unity's smoothed axis value is
        /// returned.
        /// </summary>
        public bool UseRawInput = true;

        public override float GetHorizontalMovementInput()
        {
            if (UseRawInput)
                return Input.GetAxisRaw(HorizontalInputAxis);
            return Input.GetAxis(HorizontalInputAxis);
        }

        public override float GetVerticalMovementInput()
        {
            if (UseRawInput)
                return Input.GetAxisRaw(VerticalInputAxis);
            return Input.GetAxis(VerticalInputAxis);
        }

        public override bool IsJumpKeyPressed()
        {
            return Input.GetKey(JumpKey);
        }

        public override bool IsActionKeyPressed()
        {
            // True only on the frame the left button goes down, unlike jump, which reports while
            // the key is held.
            return Input.GetMouseButtonDown(0);
        }

        public override Vector3 MousePosition { get { return Input.mousePosition; } }
    }
}
