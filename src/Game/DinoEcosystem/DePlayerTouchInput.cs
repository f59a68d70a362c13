/*
 * Feeds on-screen controls into the player input interface: joystick axes scaled by
 * DeRoot.TimeScale, and a jump button whose click is queued as several consecutive true reads of
 * IsJumpKeyPressed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DePlayerTouchInput : DePlayerInput
    {
        private Queue<bool> _command = new Queue<bool>();

        public Joystick JoyStick;

        private float _lockDelay = 0.0f;
        private bool _isLockJump = false;

        public override float GetHorizontalMovementInput()
        {
            return JoyStick.Horizontal * DeRoot.TimeScale;
        }

        public override float GetVerticalMovementInput()
        {
            return JoyStick.Vertical * DeRoot.TimeScale;
        }

        public override bool IsJumpKeyPressed()
        {
            // The timer runs on every poll and resets every 0.5 s, clearing the lock, so a click
            // stays locked for up to 0.5 s of polling.
            _lockDelay += Time.deltaTime;
            if (0.5f < _lockDelay)
            {
                _isLockJump = false;
                _lockDelay = 0.0f;
            }
            return _command.Count > 0 ? _command.Dequeue() : false;
        }

        public override bool IsActionKeyPressed()
        {
            return false;
        }
    
        public void OnClickJump()
        {
            JSoundManager.Instance.PlayEffect("Click2.wav", 0.6f);
            if (_isLockJump) return;
            _isLockJump = true;

            // About a ninth of the frame rate, kept between 3 and 8: 60 fps gives 6 reads, 30 fps
            // gives 3 and 120 fps gives 8.
            int limit = Mathf.Max(Mathf.Min((int)((1.0f / Time.deltaTime) / 9), 8), 3);
            for (int i = 0; i < limit; i++)
                _command.Enqueue(true);
        }

        public void OnClickInteraction()
        {
            JSoundManager.Instance.PlayEffect("Click2.wav", 0.6f);
            // Does nothing when no quick slot is selected.
            if (null == DeQuickSlot.Selected) return;
            DeQuickSlot.Selected.Interaction();
        }
        public override Vector3 MousePosition { get { return Input.mousePosition; } }
    }
}
