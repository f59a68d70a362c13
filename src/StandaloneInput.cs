/*
 * Answers InputBase queries directly from Unity's Input class by button or axis name, so the names
 * must be defined in the Input Manager.
 */
using UnityEngine;

namespace Zensator
{
        public class StandaloneInput : InputBase
        {
                public override bool GetButton(string name, eButtonAction action)
                {
                        // Each eButtonAction maps to the Input method with the same name. Any
                        // other value returns false.
                        switch (action)
                        {
                                case eButtonAction.GetButton:
                                        return Input.GetButton(name);
                                case eButtonAction.GetButtonDown:
                                        return Input.GetButtonDown(name);
                                case eButtonAction.GetButtonUp:
                                        return Input.GetButtonUp(name);
                        }
                        return false;
                }

                public override float GetAxis(string name)
                {
                        return Input.GetAxis(name);
                }

                /// <summary>
                /// Returns the value without Unity's axis smoothing.
                /// </summary>
                public override float GetAxisRaw(string name)
                {
                        return Input.GetAxisRaw(name);
                }
        }
}
