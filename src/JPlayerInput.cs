using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Input of the local player, read from Unity's Input. It sits on the player's pawn, and
    /// ClientInstance is the one that woke last, or null once that one is destroyed.
    /// </summary>
    public class JPlayerInput : JEntityComponent
    {
        public static JPlayerInput ClientInstance;

        public override void Awake()
        {
            base.Awake();
            ClientInstance = this;
        }

        public override void OnDestroy()
        {
            if (ClientInstance == this)
            {
                ClientInstance = null;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// True while the key is held down.
        /// </summary>
        public virtual bool GetKey(KeyCode key)
        {
            return Input.GetKey(key);
        }

        /// <summary>
        /// True while the mouse button (0 left, 1 right, 2 middle) is held down.
        /// </summary>
        public virtual bool GetMouseButton(int button)
        {
            return Input.GetMouseButton(button);
        }

        public virtual Vector2 GetMouseScrollDelta()
        {
            return Input.mouseScrollDelta;
        }

        /// <summary>
        /// Mouse movement of this frame, from the "Mouse X" and "Mouse Y" axes.
        /// </summary>
        public virtual Vector2 MouseMovement
        {
            get { return new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")); }
        }

        public virtual bool IsPointerOverUI()
        {
            return JUtil.IsPointerOverUI();
        }

        /// <summary>
        /// True only in the frame the key went down.
        /// </summary>
        public virtual bool GetKeyDown(KeyCode key)
        {
            return Input.GetKeyDown(key);
        }

        /// <summary>
        /// Shows the mouse cursor, free to move, or hides it and locks it to the screen centre.
        /// </summary>
        public virtual void SetMouseVisible(bool visible)
        {
            Cursor.visible = visible;
            Cursor.lockState = visible ? CursorLockMode.None : CursorLockMode.Locked;
        }
    }
}
