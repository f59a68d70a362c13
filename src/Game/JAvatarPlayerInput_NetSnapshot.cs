/*
 * Turns local Unity input into numbered snapshot records. Input queries are then answered from the
 * snapshot last passed to SetCurrentNetSyncInput rather than from live devices. Mouse button down
 * and up are the exception and still read Unity directly. Pending records sit in a list, and the
 * entries from NetSendingInputIndex onward form the sending set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.Game
{
    [JNonSerialized]
    public class JAvatarPlayerInput_NetSnapshot : JUnityInput
    {
        private int _netInputSequenceNumber = 0;
        private List<JNetData_NetSnapshotInput> _netPendingInputs = new List<JNetData_NetSnapshotInput>();
        private int _netSendingInputIndex = 0;
        private JNetData_NetSnapshotInput _currentNetSyncInput = new JNetData_NetSnapshotInput();
        /// <summary>
        /// The as-cast gives null when the shared client input object is some other JPlayerInput
        /// type.
        /// </summary>
        public static JAvatarPlayerInput_NetSnapshot ClientInstance { get { return JPlayerInput.ClientInstance as JAvatarPlayerInput_NetSnapshot; } }

        public List<JNetData_NetSnapshotInput> NetPendingInputs => _netPendingInputs;

        public int NetSendingInputIndex
        {
            get => _netSendingInputIndex;
            set => _netSendingInputIndex = value;
        }
        /// <summary>
        /// Skip is lazy and re-reads the list on each enumeration. With five pending inputs and an
        /// index of 3 it yields the last two; an index past the end yields nothing.
        /// </summary>
        public IEnumerable<JNetData_NetSnapshotInput> NetSendingInputs => _netPendingInputs.Skip(_netSendingInputIndex);
        public virtual JAvatar Avatar { get { return LegacyEntity as JAvatar; } }

        public JNetData_NetSnapshotInput GetCurrentNetInput()
        {
            JClientCamera camera = this.Avatar.ClientCamera;

            // Mouse buttons count as touched only while the action script controller is processing
            // mouse input; otherwise they are recorded as 0.
            bool mouseLeftTouch = Avatar.ActionScriptController.UsingMouseProcessInput && Input.GetMouseButton(0);
            bool mouseRightTouch = Avatar.ActionScriptController.UsingMouseProcessInput && Input.GetMouseButton(1);

            // Post-increment gives the first snapshot sequence number 0 and each later call the
            // next integer. The wheel delta is truncated to int, so a scroll of 0.5 is stored as
            // 0.
            JNetData_NetSnapshotInput input = new JNetData_NetSnapshotInput
            {
                InputSequenceNumber = _netInputSequenceNumber++,
                DeltaTime = Time.deltaTime,
                GamePawnID = Avatar.AvatarID,

                MousePosition = Input.mousePosition,
                MouseMovement = _mouseMovement,
                MouseLeftTouch = mouseLeftTouch ? 1 : 0,
                MouseRightTouch = mouseRightTouch ? 1 : 0,
                MouseWheel = (int)Input.mouseScrollDelta.y,

                CameraPosition = camera.Position,
                CameraRotation = camera.Rotation,
                CameraRotationYAxis = camera.m_MouseKeyboardData.m_fRotationYAxis,
                CameraAddRotationXAxis = camera.m_MouseKeyboardData.m_fAddRotationXAxis
            };

            // Checks each KeyCode from None up to but excluding Mouse6. A key pressed this frame
            // also counts as held, so it lands in both PressedKeys and HoldKeys.
            for (KeyCode key = KeyCode.None; key < KeyCode.Mouse6; ++key)
            {
                if (Input.GetKeyDown(key))
                    input.PressedKeys.Add(key);
                if (Input.GetKey(key))
                    input.HoldKeys.Add(key);
                if (Input.GetKeyUp(key))
                    input.ReleasedKeys.Add(key);
                // base is required here because this class overrides GetKeyDouble to read the
                // replayed snapshot. Only the base implementation sees the local double press.
                if (base.GetKeyDouble(key))
                    input.DoubleKeys.Add(key);
            }

            return input;
        }

        public bool ValidateInput(JNetData_NetSnapshotInput input)
        {
            return true;
        }

        public void SetCurrentNetSyncInput(JNetData_NetSnapshotInput input)
        {
            _currentNetSyncInput = input;
        }

        public override bool GetMouseButton(int button)
        {
            // A null snapshot reads as no button held. Only buttons 0 and 1 are carried, so any
            // other index gives false.
            if (_currentNetSyncInput == null)
                return false;

            // left button
            if (button == 0)
                return _currentNetSyncInput.MouseLeftTouch != 0;
            // right button
            else if (button == 1)
                return _currentNetSyncInput.MouseRightTouch != 0;

            return false;
        }

        public override bool GetMouseButtonDown(int button)
        {
            return UnityEngine.Input.GetMouseButtonDown(button);
        }
        public override bool GetMouseButtonUp(int button)
        {
            return UnityEngine.Input.GetMouseButtonUp(button);
        }

        public override Vector2 GetMousePosition()
        {
            return _currentNetSyncInput.MousePosition;
        }
        public override Vector2 GetMouseScrollDelta()
        {
            return new Vector2(0f, _currentNetSyncInput.MouseWheel);
        }

        public override Vector2 MouseMovement { get {return _currentNetSyncInput.MouseMovement; }}
        
        public override bool GetKey(KeyCode key)
        {
            return _currentNetSyncInput.HoldKeys.Contains(key);
        }
        public override bool GetKeyDown(KeyCode key)
        {
            return _currentNetSyncInput.PressedKeys.Contains(key);
        }
        public override bool GetKeyUp(KeyCode key)
        {
            return _currentNetSyncInput.ReleasedKeys.Contains(key);
        }
        public override bool GetKeyDouble(KeyCode key)
        {
            return _currentNetSyncInput.DoubleKeys.Contains(key);
        }

    }
}
