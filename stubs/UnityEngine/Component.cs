// Stand-in for UnityEngine's Component and Behaviour (the engine is not available here): parts attached to a
// GameObject. A component exists (is not == null) only while attached to a live GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;

        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : base.name; }
            set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        internal override bool IsAlive => !m_destroyed && m_gameObject != null && !m_gameObject.m_destroyed;

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>Fills results (cleared first) with the components of type T on this object and its active children.</summary>
        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(m_gameObject.GetComponentsInChildren<T>(false));
        }
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

        // ---- engine-side lifecycle, driven by GameObject and EngineLoop ----

        /// <summary>Brings the component's callbacks in line with its GameObject's state (Awake, OnEnable, OnDisable).</summary>
        internal virtual void SyncState() { }

        /// <summary>Runs OnDestroy (for scripts that were awoken).</summary>
        internal virtual void NotifyDestroy() { }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (this is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            m_destroying = true;
            SyncState();
            NotifyDestroy();
            m_destroyed = true;
            m_gameObject?.m_components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_gameObject != null) SyncState();
            }
        }

        public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
    }
}
