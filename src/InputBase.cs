/*
 * Defines the abstract input source. Subclasses answer button and axis queries by name, and
 * Initialize stores the JPlayerInput they work for in m_PlayerInput. eButtonAction chooses between
 * held, pressed and released checks.
 */
using UnityEngine;

namespace Zensator
{
        public abstract class InputBase
        {
                public enum eButtonAction
                {
                        GetButton,
                        GetButtonDown,
                        GetButtonUp,
                }

                protected JPlayerInput m_PlayerInput;

                public void Initialize(JPlayerInput playerInput)
                {
                        m_PlayerInput = playerInput;
                }

                public abstract bool GetButton(string name, eButtonAction action);
                public abstract float GetAxis(string name);
                public abstract float GetAxisRaw(string axisName);
        }
}
