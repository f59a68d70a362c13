using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Player input read straight from Unity's Input each frame. Adds key releases, double
    /// presses and mouse movement measured from the cursor position, and can lock the cursor.
    /// </summary>
    public class JUnityInput : JPlayerInput
    {
        /// <summary>
        /// Two presses of a key at most this many seconds apart make a double press.
        /// </summary>
        public float DoubleKeyInterval = 0.25f;

        /// <summary>
        /// A disabled cursor is locked in the middle of the screen: it is never over UI, its
        /// position reads as the screen centre, and only its movement is used.
        /// </summary>
        public bool DisableCursor { get; set; }

        /// <summary>
        /// The on-screen stick of the field windows (touch play), set when the window binds it.
        /// </summary>
        public Joystick VirtualJoystick;

        protected Vector2 _mouseMovement;
        protected Vector3 _prevMousePosition;
        protected bool _hasPrevMousePosition;
        protected Dictionary<KeyCode, (float time, int frame, bool isDouble)> _keyPresses = new Dictionary<KeyCode, (float, int, bool)>();

        public virtual void Update()
        {
            Vector3 mousePosition = Input.mousePosition;
            _mouseMovement = _hasPrevMousePosition ? (Vector2)(mousePosition - _prevMousePosition) : Vector2.zero;
            _prevMousePosition = mousePosition;
            _hasPrevMousePosition = true;
        }

        /// <summary>
        /// The on-screen stick, pushed past half way, holds W/S (up/down) and A/D (left/right)
        /// down as the keyboard would.
        /// </summary>
        public override bool GetKey(KeyCode key)
        {
            if (VirtualJoystick != null)
            {
                if ((key == KeyCode.W && VirtualJoystick.Vertical > 0.5f) || (key == KeyCode.S && VirtualJoystick.Vertical < -0.5f)
                    || (key == KeyCode.D && VirtualJoystick.Horizontal > 0.5f) || (key == KeyCode.A && VirtualJoystick.Horizontal < -0.5f))
                    return true;
            }
            return base.GetKey(key);
        }

        public virtual bool GetKeyDown(KeyCode key)
        {
            return Input.GetKeyDown(key);
        }

        public virtual bool GetKeyUp(KeyCode key)
        {
            return Input.GetKeyUp(key);
        }

        /// <summary>
        /// True in the frame of a press that follows the previous press of the same key within
        /// DoubleKeyInterval. Presses are seen through this call, so it has to be asked every frame
        /// for the keys it watches.
        /// </summary>
        public virtual bool GetKeyDouble(KeyCode key)
        {
            if (!Input.GetKeyDown(key))
                return false;

            int frame = Time.frameCount;
            if (!_keyPresses.TryGetValue(key, out var press) || press.frame != frame)
            {
                bool isDouble = press.frame != 0 && Time.time - press.time <= DoubleKeyInterval && !press.isDouble;
                press = (Time.time, frame, isDouble);
                _keyPresses[key] = press;
            }
            return press.isDouble;
        }

        public virtual bool GetMouseButtonDown(int button)
        {
            return Input.GetMouseButtonDown(button);
        }

        public virtual bool GetMouseButtonUp(int button)
        {
            return Input.GetMouseButtonUp(button);
        }

        public virtual Vector2 GetMousePosition()
        {
            if (DisableCursor)
                return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            return Input.mousePosition;
        }

        public override Vector2 MouseMovement
        {
            get { return _mouseMovement; }
        }

        public override bool IsPointerOverUI()
        {
            return !DisableCursor && base.IsPointerOverUI();
        }
    }
}
