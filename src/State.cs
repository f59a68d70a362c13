using System;
using UnityEngine;

namespace Zensator.StateSystem
{
    /// <summary>
    /// A named state of an IStateOwner. A default state is active from the start and stays
    /// active; the others are switched by StateManager.SetState.
    /// </summary>
    [Serializable]
    public class State
    {
        [SerializeField] protected string m_Name;
        [SerializeField] protected bool m_Default;
        [NonSerialized] protected bool m_Active;

        public string Name { get { return m_Name; } }
        public bool Default { get { return m_Default; } }
        public bool Active { get { return m_Active; } set { m_Active = value; } }

        public State(string name, bool defaultState)
        {
            m_Name = name;
            m_Default = defaultState;
            m_Active = defaultState;
        }
    }
}
