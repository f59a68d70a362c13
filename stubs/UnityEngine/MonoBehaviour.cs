// Stand-in for UnityEngine's MonoBehaviour (the engine is not available here): a script component whose Awake,
// OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit and OnApplicationPause are found by name and
// called by reflection from the frame loop, as the engine does; coroutines and Invoke run on the same loop.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>The engine messages a script class declares (looked up once per class).</summary>
        internal sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit, OnApplicationPause;
            public Type Type;
            readonly ConcurrentDictionary<string, MethodInfo> m_contacts = new ConcurrentDictionary<string, MethodInfo>();

            /// <summary>The contact message of that name (OnCollision... takes a Collision, OnTrigger... a Collider, or nothing).</summary>
            public MethodInfo Contact(string name) => m_contacts.GetOrAdd(name, n =>
                FindMessage(Type, n, n.StartsWith("OnTrigger") ? typeof(Collider) : typeof(Collision)) ?? FindMessage(Type, n));

            /// <summary>Whether the script takes any contact message.</summary>
            public bool TakesContacts => m_takesContacts ??= Array.Exists(ContactMessages, n => Contact(n) != null);
            bool? m_takesContacts;

            static readonly string[] ContactMessages = { "OnCollisionEnter", "OnCollisionStay", "OnCollisionExit", "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" };
        }

        static readonly ConcurrentDictionary<Type, Messages> s_messages = new ConcurrentDictionary<Type, Messages>();

        internal static Messages MessagesOf(Type type)
        {
            return s_messages.GetOrAdd(type, t => new Messages
            {
                Type = t,
                Awake = FindMessage(t, "Awake"),
                OnEnable = FindMessage(t, "OnEnable"),
                Start = FindMessage(t, "Start"),
                FixedUpdate = FindMessage(t, "FixedUpdate"),
                Update = FindMessage(t, "Update"),
                LateUpdate = FindMessage(t, "LateUpdate"),
                OnDisable = FindMessage(t, "OnDisable"),
                OnDestroy = FindMessage(t, "OnDestroy"),
                OnApplicationQuit = FindMessage(t, "OnApplicationQuit"),
                OnApplicationPause = FindMessage(t, "OnApplicationPause", typeof(bool)),
            });
        }

        /// <summary>The most derived instance method of that name and parameters (none by default), public or not, below MonoBehaviour.</summary>
        static MethodInfo FindMessage(Type type, string name, params Type[] parameters)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
                if (m != null) return m;
            }
            return null;
        }

        internal Messages m_messages;
        internal bool m_awoken;
        internal bool m_enabledState;
        internal bool m_started;
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        internal Messages messages => m_messages ??= MessagesOf(GetType());

        /// <summary>Calls an engine message, logging (not throwing) what the script throws, as the engine does.</summary>
        internal object InvokeSafe(MethodInfo method, object[] args = null)
        {
            // what the script awaits resumes on the frame loop, whoever called
            var previous = EngineLoop.Enter();
            try
            {
                return method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Write("Exception: ", e.InnerException ?? e, this);
            }
            finally
            {
                EngineLoop.Exit(previous);
            }
            return null;
        }

        internal override void SyncState()
        {
            var go = m_gameObject;
            if (go == null || go.m_isAsset) return;
            bool active = !m_destroyed && !m_destroying && !go.m_destroyed && !go.m_destroying && go.activeInHierarchy;
            if (active && !m_awoken)
            {
                m_awoken = true;
                EngineLoop.Register(this);
                if (messages.Awake != null) InvokeSafe(messages.Awake);
                // Awake may have deactivated or destroyed the object
                active = !m_destroyed && !m_destroying && !go.m_destroyed && !go.m_destroying && go.activeInHierarchy;
            }
            if (!active && m_coroutines.Count > 0) StopAllCoroutines();
            bool enabledNow = active && enabled;
            if (enabledNow == m_enabledState) return;
            m_enabledState = enabledNow;
            if (enabledNow)
            {
                if (messages.OnEnable != null) InvokeSafe(messages.OnEnable);
            }
            else
            {
                if (messages.OnDisable != null) InvokeSafe(messages.OnDisable);
            }
        }

        internal override void NotifyDestroy()
        {
            StopAllCoroutines();
            EngineLoop.CancelInvokes(this);
            if (m_awoken && messages.OnDestroy != null) InvokeSafe(messages.OnDestroy);
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_gameObject == null || !m_gameObject.activeInHierarchy || m_destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_coroutines.Add(co);
            EngineLoop.AddCoroutine(co);
            co.Advance();
            return co;
        }

        /// <summary>Starts the named IEnumerator method of this script, passing it <paramref name="value"/> if it takes one parameter.</summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = null;
            for (var t = GetType(); t != null && method == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName && m.GetParameters().Length <= 1 && typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { method = m; break; }
            if (method == null)
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            return StartCoroutine(routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var co in m_coroutines.ToArray()) co.Stop();
        }

        // ---- delayed calls ----

        /// <summary>Calls the named method after <paramref name="time"/> seconds (scaled time).</summary>
        public void Invoke(string methodName, float time)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null)
            {
                Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called.");
                return;
            }
            EngineLoop.AddInvoke(this, method, time);
        }
    }
}
