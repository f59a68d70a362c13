using UnityEngine;

namespace Zensator.StateSystem
{
    /// <summary>
    /// Switches the states of an owner and tells the owner before and after each change.
    /// </summary>
    public static class StateManager
    {
        /// <summary>
        /// Starts the owner's states: default states active, the others inactive. A state without
        /// a name or with a name used twice is reported, since SetState could not reach it.
        /// </summary>
        public static void Initialize(GameObject gameObject, IStateOwner owner, State[] states)
        {
            if (null == states)
            {
                return;
            }
            for (int i = 0; i < states.Length; ++i)
            {
                var state = states[i];
                if (null == state)
                {
                    continue;
                }
                state.Active = state.Default;
                if (string.IsNullOrEmpty(state.Name))
                {
                    Debug.LogWarning("[StateManager] " + gameObject.name + ": state " + i + " has no name.");
                }
                else if (System.Array.FindIndex(states, s => s != null && s.Name == state.Name) != i)
                {
                    Debug.LogWarning("[StateManager] " + gameObject.name + ": state '" + state.Name + "' is listed more than once.");
                }
            }
        }

        /// <summary>
        /// Activates or deactivates the named state. StateWillChange runs before and StateChange
        /// after the change; nothing runs when the state is unknown, already as asked, or a
        /// default state that would be turned off.
        /// </summary>
        public static void SetState(IStateOwner owner, State[] states, string stateName, bool active)
        {
            var state = null == states ? null : System.Array.Find(states, s => s != null && s.Name == stateName);
            if (null == state || state.Active == active || (state.Default && !active))
            {
                return;
            }
            owner.StateWillChange();
            state.Active = active;
            owner.StateChange();
        }
    }
}
