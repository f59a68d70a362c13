using Zensator.StateSystem;
using UnityEngine;

namespace Zensator.Game.MovementTypes
{
    /// <summary>
    /// Abstract movement type class.
    /// </summary>
    public abstract class JMovementType : StateObject
    {
        /// <summary>
        /// These fields stay null until Initialize(JAvatarLocomotion) runs.
        /// </summary>
        protected GameObject m_GameObject;
        protected Transform m_Transform;
        protected JAvatarLocomotion m_CharacterLocomotion;
        protected ILookSource m_LookSource;
        /// <summary>
        /// This changes only through the "OnCharacterForceIndependentLook" event and starts as
        /// false.
        /// </summary>
        private bool m_ForceIndependentLook;

        public abstract bool FirstPersonPerspective { get; }

        /// <summary>
        /// Initializes this movement type with the specified CharacterLocomotion instance.
        /// </summary>
        /// <param name="characterLocomotion">The CharacterLocomotion instance that this movement type belongs ot.</param>
        public virtual void Initialize(JAvatarLocomotion characterLocomotion)
        {
            m_CharacterLocomotion = characterLocomotion;
            m_GameObject = characterLocomotion.gameObject;
            m_Transform = characterLocomotion.transform;
            // This takes whichever look source the locomotion holds now. Later attachments arrive
            // through OnAttachLookSource.
            m_LookSource = m_CharacterLocomotion.LookSource;

            // The fields are filled first, then the GameObject-based initialization runs.
            Initialize(m_GameObject);
        }

        /// <summary>
        /// Returns the yaw delta that will cause the character to rotate towards the targeted direction.
        /// </summary>
        /// <param name="characterHorizontalMovement">-1 to 1 value indicating the horizontal movement of the character.</param>
        /// <param name="characterForwardMovement">-1 to 1 value indicating the forward movement of the character.</param>
        /// <param name="cameraHorizontalMovement">The amount of horizontal input from the camera.</param>
        /// <param name="cameraVerticalMovement">The amount of vertical input from the camera.</param>
        /// <returns>The yaw delta required to rotate the character towards the targeted direction.</returns>
        public abstract float GetDeltaYawRotation(float characterHorizontalMovement, float characterForwardMovement, float cameraHorizontalMovement, float cameraVerticalMovement);

        /// <summary>
        /// Transforms the horizontal and forward movements in order to properly restrict movement.
        /// </summary>
        /// <param name="inputVector">The input vector.</param>
        /// <returns>The transformed input vector.</returns>
        public abstract Vector2 GetInputVector(Vector2 inputVector);

        /// <summary>
        /// Register for any events.
        /// </summary>
        public virtual void Awake()
        {
            // The events are registered on m_GameObject, which Initialize sets, so Initialize must
            // run before Awake. The event names must match the senders' strings exactly.
            JEventHandler.RegisterEvent<ILookSource>(m_GameObject, "OnCharacterAttachLookSource", OnAttachLookSource);
            JEventHandler.RegisterEvent<bool>(m_GameObject, "OnCharacterForceIndependentLook", OnForceIndependentLook);
        }

        /// <summary>
        /// The GameObject has been destroyed so unregister for any events.
        /// </summary>
        public virtual void OnDestroy()
        {
            // The names and handlers must stay identical to those in Awake, or the unregistration
            // does not match the registration.
            JEventHandler.UnregisterEvent<ILookSource>(m_GameObject, "OnCharacterAttachLookSource", OnAttachLookSource);
            JEventHandler.UnregisterEvent<bool>(m_GameObject, "OnCharacterForceIndependentLook", OnForceIndependentLook);
        }

        /// <summary>
        /// Change the active state of the movement type.
        /// </summary>
        /// <param name="activate">Should the state be activated?</param>
        public virtual void ChangeMovementType(bool activate)
        {

        }

        /// <summary>
        /// Returns the direction that the character is facing.
        /// </summary>
        /// <returns>The direction that the character is facing. Vector3.zero if the movement type doesn't define a direction.</returns>
        public Vector3 GetLookDirection()
        {
            // With no look source, there is no defined direction.
            if (m_LookSource == null) {
                return Vector3.zero;
            }
            return m_LookSource.LookDirection(true);
        }

        /// <summary>
        /// Should the look source be independent (can the look direction be rotated independently).
        /// </summary>
        /// <param name="characterLookDirection">The look direction of the character.</param>
        /// <returns>True if the look source can be independent.</returns>
        public virtual bool UseIndependentLook(bool characterLookDirection) { return m_ForceIndependentLook; }

        /// <summary>
        /// A new look source has been attached.
        /// </summary>
        /// <param name="lookSource">The look source that has been attached.</param>
        protected virtual void OnAttachLookSource(ILookSource lookSource)
        {
            // A null look source is accepted. GetLookDirection then returns zero and Combat
            // returns a yaw delta of 0.
            m_LookSource = lookSource;
        }

        /// <summary>
        /// Should the controller override the local value about if the look source is independent?
        /// </summary>
        /// <param name="forceIndependentLook">Force the look source to be independent?</param>
        private void OnForceIndependentLook(bool forceIndependentLook) { m_ForceIndependentLook = forceIndependentLook; }
    }
}
