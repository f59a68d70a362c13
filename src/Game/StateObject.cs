using System;
using UnityEngine;

namespace Zensator.StateSystem
{
    /// <summary>
    /// A plain (non-component) object with its own states, started for the GameObject that uses
    /// it. States start as a single entry named Default.
    /// </summary>
    [Serializable]
    public class StateObject : IStateOwner
    {
        [HideInInspector]
        [SerializeField]
        protected State[] m_States = new State[] { new State("Default", true) };

        public State[] States { get { return m_States; } set { m_States = value; } }

        /// <summary>
        /// Starts the states for gameObject. Must run before any state is switched.
        /// </summary>
        public virtual void Initialize(GameObject gameObject)
        {
            StateManager.Initialize(gameObject, this, m_States);
        }

        public void SetState(string stateName, bool active)
        {
            StateManager.SetState(this, m_States, stateName, active);
        }

        public virtual void StateWillChange() { }
        public virtual void StateChange() { }
    }
}
