using Zensator.Game.MovementTypes;
using Zensator.Utility;
using UnityEngine;

namespace Zensator.Game.ThirdPersonController.Character.MovementTypes
{
    /// <summary>
    /// Character uses the combat movement type. In the combat movement type the character is restricted in the direction that they can move.
    /// The character will always face towards the look source's look direction and only be able to move left, right, forward, and backwards.
    /// </summary>
    public class Combat : JMovementType
    {
        /// <summary>
        /// Always reports a third-person perspective.
        /// </summary>
        public override bool FirstPersonPerspective { get { return false; } }

        /// <summary>
        /// Returns the yaw delta that will cause the character to rotate towards the targeted direction.
        /// </summary>
        /// <param name="characterHorizontalMovement">-1 to 1 value indicating the horizontal movement of the character.</param>
        /// <param name="characterForwardMovement">-1 to 1 value indicating the forward movement of the character.</param>
        /// <param name="cameraHorizontalMovement">The amount of horizontal input from the camera.</param>
        /// <param name="cameraVerticalMovement">The amount of vertical input from the camera.</param>
        /// <returns>The yaw delta required to rotate the character towards the targeted direction.</returns>
        public override float GetDeltaYawRotation(float characterHorizontalMovement, float characterForwardMovement, float cameraHorizontalMovement, float cameraVerticalMovement)
        {
            // With no look source attached yet, the character does not turn.
            if (m_LookSource == null) {
                return 0;
            }

            // The target facing is built from the look direction and the locomotion's up
            // direction. It is then taken relative to the current rotation, so the result is the
            // remaining turn, not an absolute heading. The movement and camera inputs are not
            // used.
            var characterYawRotation = Quaternion.LookRotation(m_LookSource.LookDirection(true), m_CharacterLocomotion.UpDirection);
            return MathUtility.ClampInnerAngle(MathUtility.InverseTransformQuaternion(m_Transform.rotation, characterYawRotation).eulerAngles.y);
        }

        /// <summary>
        /// Transforms the horizontal and forward movements in order to properly restrict movement.
        /// </summary>
        /// <param name="inputVector">The input vector.</param>
        /// <returns>The transformed input vector.</returns>
        public override Vector2 GetInputVector(Vector2 inputVector)
        {
            // The character always faces the same direction.
            return inputVector;
        }
    }
}
