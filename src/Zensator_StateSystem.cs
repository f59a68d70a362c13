/*
 * Gives an entity and an entity component the same state list. Each keeps a serialized State array
 * that starts with one entry named Default, and SetState passes the owner, that array, the name
 * and the flag to StateManager. JStateEntity also calls StateManager.Initialize in Awake while the
 * application is playing, while the component's Awake only calls its base. StateWillChange and
 * StateChange are empty virtual hooks for subclasses.
 */
using UnityEngine;
using System;
using Zensator.StateSystem;

namespace Zensator
{
        public class JStateEntity : JEntity, IStateOwner
        {
                [HideInInspector]
                [SerializeField]
                protected State[] m_States = new State[] { new State("Default", true) };

                /// <summary>
                /// Exposes the array itself, so assigning States replaces the list that SetState
                /// passes to StateManager.
                /// </summary>
                [Zensator.Utility.NonSerialized]
                public State[] States { get { return m_States; } set { m_States = value; } }

                public void SetState(string stateName, bool active)
                {
                        StateManager.SetState(this, m_States, stateName, active);
                }

                public override void Awake()
                {
                        base.Awake();
                        // StateManager.Initialize runs only in play mode.
                        if (Application.isPlaying)
                                StateManager.Initialize(gameObject, this, m_States);
                }

                public virtual void StateWillChange() { }
                public virtual void StateChange() { }
        }

        public class JStateEntityComponent : JEntityComponent, IStateOwner
        {
                [HideInInspector]
                [SerializeField]
                protected State[] m_States = new State[] { new State("Default", true) };

                [Zensator.Utility.NonSerialized]
                public State[] States { get { return m_States; } set { m_States = value; } }

                public void SetState(string stateName, bool active)
                {
                        StateManager.SetState(this, m_States, stateName, active);
                }

                public override void Awake()
                {
                        base.Awake();
                }

                public virtual void StateWillChange() { }
                public virtual void StateChange() { }
        }
}
