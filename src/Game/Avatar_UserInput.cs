/*
 * Defines a timestamped avatar input record and a handler that keeps such records in a per-avatar
 * list. JAvatarController clears that list when it is disabled and calls DispatchInputCommands
 * every frame from Update.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    [JSerializable]
    public class JUserInputCommand
    {
        public float InputTime;
        public int MountSlot;
        public eButtonState ButtonState;
        public Vector3 InputDirection;
        public float InputRatio;
        public JGamePawn TargetPawn;
    }

    public class JUserInputCommandHandler
    {
        protected JAvatar _avatar;
        protected List<JUserInputCommand> _userInputCommands = new List<JUserInputCommand>();

        public JUserInputCommand LastInputCommand
        {
            get
            {
                // Reads index 0, so it returns whichever command sits at the front of the list. An
                // empty list gives null rather than an out-of-range exception.
                if (_userInputCommands.Count <= 0)
                    return null;

                return _userInputCommands[0];
            }
        }

        public JUserInputCommandHandler(JAvatar avatar)
        {
            this._avatar = avatar;
        }

        public void Clear()
        {
            _userInputCommands.Clear();
        }

        public void AddCommand(int slotIndex, eButtonState state, Vector3 direction, float ratio, JGamePawn target)
        {
        }

        public void DispatchInputCommands()
        {
        }
    }
}
