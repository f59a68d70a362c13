/*
 * Keeps named handlers in two registries: one global dictionary, and one dictionary per target
 * object held in a ConditionalWeakTable. A single lock guards both registries. Every Register
 * overload casts its typed Action to Delegate and stores it through add. Unregister either drops a
 * whole name or removes one registration through remove, which deletes the name once its list is
 * empty. Execute copies the handler list under the lock and then calls the handlers outside it
 * through invokeAll, and the ExecuteNetworkEvent overloads forward to ExecuteEvent unchanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Zensator
{
    /// <summary>
    /// Named events, either global or bound to a target object (a GameObject, an entity, a net
    /// client, ...). Handlers are kept per name in registration order and called with
    /// DynamicInvoke. A handler that takes fewer parameters than the event passes gets the
    /// leading arguments; one that takes more gets default values for the rest.
    /// Targets are held weakly, so a target that is no longer referenced takes its handlers
    /// with it.
    /// </summary>
    public class JEventHandler
    {
        /// <summary>
        /// One lock serves both registries, so every read or change of either dictionary, and of
        /// the handler lists inside them, happens while it is held.
        /// </summary>
        private static readonly object _sync = new object();
        /// <summary>
        /// Global handlers keyed by event name. add creates a name's list on its first handler and
        /// remove deletes it when the last one goes, so a name stays here only while it has
        /// handlers.
        /// </summary>
        private static readonly Dictionary<string, List<Delegate>> _globalEvents = new Dictionary<string, List<Delegate>>();
        /// <summary>
        /// Keys are compared by reference, so two equal but distinct objects are separate targets.
        /// An inner dictionary emptied by unregistering stays in the table until its target is
        /// collected.
        /// </summary>
        private static readonly ConditionalWeakTable<object, Dictionary<string, List<Delegate>>> _targetEvents =
            new ConditionalWeakTable<object, Dictionary<string, List<Delegate>>>();

        #region Register
        /// <summary>
        /// A null handler is dropped in add. Registering the same handler twice stores it twice, so
        /// it runs twice per raise and needs two removals.
        /// </summary>
        public static void RegisterEvent(string eventName, Delegate handler)
        {
            lock (_sync)
            {
                add(_globalEvents, eventName, handler);
            }
        }

        /// <summary>
        /// GetValue creates the target's inner dictionary on its first registration. A null target
        /// is ignored without error.
        /// </summary>
        public static void RegisterEvent(object target, string eventName, Delegate handler)
        {
            if (null == target)
            {
                return;
            }
            lock (_sync)
            {
                add(_targetEvents.GetValue(target, _ => new Dictionary<string, List<Delegate>>()), eventName, handler);
            }
        }

        /// <summary>
        /// The typed overloads only let lambdas and method groups convert; each one casts to
        /// Delegate and ends in the same add path.
        /// </summary>
        public static void RegisterEvent(object target, string eventName, Action handler)
        {
            RegisterEvent(target, eventName, (Delegate)handler);
        }

        public static void RegisterEvent(string eventName, Action handler)
        {
            RegisterEvent(eventName, (Delegate)handler);
        }

        public static void RegisterEvent<T1, T2>(string eventName, Action<T1, T2> handler)
        {
            RegisterEvent(eventName, (Delegate)handler);
        }

        public static void RegisterEvent<T1>(string eventName, Action<T1> handler)
        {
            RegisterEvent(eventName, (Delegate)handler);
        }

        public static void RegisterEvent<T1>(object target, string eventName, Action<T1> handler)
        {
            RegisterEvent(target, eventName, (Delegate)handler);
        }

        public static void RegisterEvent<T1, T2>(object target, string eventName, Action<T1, T2> handler)
        {
            RegisterEvent(target, eventName, (Delegate)handler);
        }

        public static void RegisterEvent<T1, T2, T3>(string eventName, Action<T1, T2, T3> handler)
        {
            RegisterEvent(eventName, (Delegate)handler);
        }

        public static void RegisterEvent<T1, T2, T3>(object target, string eventName, Action<T1, T2, T3> handler)
        {
            RegisterEvent(target, eventName, (Delegate)handler);
        }

        public static void RegisterEvent<T1, T2, T3, T4>(object target, string eventName, Action<T1, T2, T3, T4> handler)
        {
            RegisterEvent(target, eventName, (Delegate)handler);
        }

        public static void RegisterEvent<T1, T2, T3, T4, T5>(object target, string eventName, Action<T1, T2, T3, T4, T5> handler)
        {
            RegisterEvent(target, eventName, (Delegate)handler);
        }
        #endregion

        #region Unregister
        /// <summary>
        /// Removes every global handler of the event.
        /// </summary>
        public static void UnregisterEvent(string eventName)
        {
            lock (_sync)
            {
                // A name with no handlers makes this a no-op. Target-bound handlers of the same
                // name are untouched.
                _globalEvents.Remove(eventName);
            }
        }

        /// <summary>
        /// Removes every handler of the event on the target.
        /// </summary>
        public static void UnregisterEvent(object target, string eventName)
        {
            if (null == target)
            {
                return;
            }
            lock (_sync)
            {
                if (_targetEvents.TryGetValue(target, out var events))
                {
                    // A target that never registered has no dictionary, so nothing happens.
                    events.Remove(eventName);
                }
            }
        }

        /// <summary>
        /// Removes one registration of the handler from the event on the target.
        /// </summary>
        public static void UnregisterEvent(object target, string eventName, Delegate handler)
        {
            if (null == target)
            {
                return;
            }
            lock (_sync)
            {
                if (_targetEvents.TryGetValue(target, out var events))
                {
                    // Unlike the name-only overload, this removes just one matching registration
                    // and leaves the other handlers of the name in place.
                    remove(events, eventName, handler);
                }
            }
        }

        public static void UnregisterEvent(object target, string eventName, Action handler)
        {
            UnregisterEvent(target, eventName, (Delegate)handler);
        }

        /// <summary>
        /// Removes one registration of the handler from the global event.
        /// </summary>
        public static void UnregisterEvent(string eventName, Delegate handler)
        {
            lock (_sync)
            {
                remove(_globalEvents, eventName, handler);
            }
        }

        /// <summary>
        /// Removes one registration of the handler from the global event.
        /// </summary>
        public static void UnregisterEvent<T1>(string eventName, Action<T1> handler)
        {
            // Locks and calls remove directly instead of forwarding to the Delegate overload; the
            // result is the same.
            lock (_sync)
            {
                remove(_globalEvents, eventName, handler);
            }
        }

        public static void UnregisterEvent<T1>(object target, string eventName, Action<T1> handler)
        {
            UnregisterEvent(target, eventName, (Delegate)handler);
        }

        /// <summary>
        /// Removes one registration of the handler from the global event.
        /// </summary>
        public static void UnregisterEvent(string eventName, Action handler)
        {
            lock (_sync)
            {
                remove(_globalEvents, eventName, handler);
            }
        }

        public static void UnregisterEvent<T1, T2>(string eventName, Action<T1, T2> handler)
        {
            lock (_sync)
            {
                remove(_globalEvents, eventName, handler);
            }
        }

        public static void UnregisterEvent<T1, T2>(object target, string eventName, Action<T1, T2> handler)
        {
            UnregisterEvent(target, eventName, (Delegate)handler);
        }

        public static void UnregisterEvent<T1, T2, T3>(string eventName, Action<T1, T2, T3> handler)
        {
            lock (_sync)
            {
                remove(_globalEvents, eventName, handler);
            }
        }

        public static void UnregisterEvent<T1, T2, T3>(object target, string eventName, Action<T1, T2, T3> handler)
        {
            UnregisterEvent(target, eventName, (Delegate)handler);
        }

        public static void UnregisterEvent<T1, T2, T3, T4>(object target, string eventName, Action<T1, T2, T3, T4> handler)
        {
            UnregisterEvent(target, eventName, (Delegate)handler);
        }

        public static void UnregisterEvent<T1, T2, T3, T4, T5>(object target, string eventName, Action<T1, T2, T3, T4, T5> handler)
        {
            UnregisterEvent(target, eventName, (Delegate)handler);
        }
        #endregion

        #region Execute
        /// <summary>
        /// Handlers run after the lock is released, so other threads can register or raise events
        /// while they execute. A handler registered during this raise is called from the next raise
        /// on.
        /// </summary>
        public static void ExecuteEvent(string eventName, params object[] args)
        {
            Delegate[] handlers;
            lock (_sync)
            {
                handlers = snapshot(_globalEvents, eventName);
            }
            invokeAll(handlers, args);
        }

        /// <summary>
        /// Wrapping the argument explicitly keeps a T that is itself an object[] from being spread
        /// as the params array.
        /// </summary>
        public static void ExecuteEvent<T>(string eventName, T arg)
        {
            ExecuteEvent(eventName, new object[] { arg });
        }

        /// <summary>
        /// For a null or unknown target, handlers stays null and invokeAll returns without calling
        /// anything.
        /// </summary>
        public static void ExecuteEvent(object target, string eventName, params object[] args)
        {
            if (null == target)
            {
                return;
            }
            Delegate[] handlers = null;
            lock (_sync)
            {
                if (_targetEvents.TryGetValue(target, out var events))
                {
                    handlers = snapshot(events, eventName);
                }
            }
            invokeAll(handlers, args);
        }

        public static void ExecuteEvent<T>(object target, string eventName, T arg)
        {
            ExecuteEvent(target, eventName, new object[] { arg });
        }

        public static void ExecuteEvent<T1, T2>(string eventName, T1 arg1, T2 arg2)
        {
            ExecuteEvent(eventName, new object[] { arg1, arg2 });
        }

        public static void ExecuteEvent<T1, T2, T3>(string eventName, T1 arg1, T2 arg2, T3 arg3)
        {
            ExecuteEvent(eventName, new object[] { arg1, arg2, arg3 });
        }

        public static void ExecuteEvent<T1, T2, T3, T4>(string eventName, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            ExecuteEvent(eventName, new object[] { arg1, arg2, arg3, arg4 });
        }

        public static void ExecuteEvent<T1, T2>(object target, string eventName, T1 arg1, T2 arg2)
        {
            ExecuteEvent(target, eventName, new object[] { arg1, arg2 });
        }

        public static void ExecuteEvent<T1, T2, T3>(object target, string eventName, T1 arg1, T2 arg2, T3 arg3)
        {
            ExecuteEvent(target, eventName, new object[] { arg1, arg2, arg3 });
        }

        public static void ExecuteEvent<T1, T2, T3, T4>(object target, string eventName, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            ExecuteEvent(target, eventName, new object[] { arg1, arg2, arg3, arg4 });
        }

        /// <summary>
        /// Raises a global event meant for the network side: the handlers that the net layer
        /// registers under these names send it on (to the server, or from the server to its
        /// clients). Raised like ExecuteEvent, so a local listener of the name gets it as well.
        /// </summary>
        public static void ExecuteNetworkEvent(string eventName, params object[] args)
        {
            // The args array is passed on as received, so network and local listeners of the name
            // see the same arguments.
            ExecuteEvent(eventName, args);
        }

        public static void ExecuteNetworkEvent<T1>(string eventName, T1 arg1)
        {
            ExecuteEvent(eventName, new object[] { arg1 });
        }

        public static void ExecuteNetworkEvent<T1, T2>(string eventName, T1 arg1, T2 arg2)
        {
            ExecuteEvent(eventName, new object[] { arg1, arg2 });
        }

        public static void ExecuteNetworkEvent<T1, T2, T3>(string eventName, T1 arg1, T2 arg2, T3 arg3)
        {
            ExecuteEvent(eventName, new object[] { arg1, arg2, arg3 });
        }

        public static void ExecuteNetworkEvent<T1, T2, T3, T4, T5>(string eventName, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5)
        {
            ExecuteEvent(eventName, new object[] { arg1, arg2, arg3, arg4, arg5 });
        }
        #endregion

        private static void add(Dictionary<string, List<Delegate>> events, string eventName, Delegate handler)
        {
            if (null == handler)
            {
                return;
            }
            // The first handler of a name creates its list.
            if (!events.TryGetValue(eventName, out var handlers))
            {
                events[eventName] = handlers = new List<Delegate>();
            }
            // List order is registration order, which is the order invokeAll calls the handlers
            // in.
            handlers.Add(handler);
        }

        private static void remove(Dictionary<string, List<Delegate>> events, string eventName, Delegate handler)
        {
            if (events.TryGetValue(eventName, out var handlers))
            {
                // List.Remove uses delegate equality (same method and same target) and removes the
                // earliest equal entry. A handler that is not in the list leaves it unchanged.
                handlers.Remove(handler);
                // Deleting the emptied list means snapshot returns null rather than an empty array
                // for the name.
                if (handlers.Count == 0)
                {
                    events.Remove(eventName);
                }
            }
        }

        /// <summary>
        /// Handlers are copied before they run, so a handler may register or unregister events
        /// (its own included) while the event is being raised.
        /// </summary>
        private static Delegate[] snapshot(Dictionary<string, List<Delegate>> events, string eventName)
        {
            // ToArray copies the list, so later changes to the registry do not affect a raise
            // already in progress.
            return events.TryGetValue(eventName, out var handlers) ? handlers.ToArray() : null;
        }

        private static void invokeAll(Delegate[] handlers, object[] args)
        {
            if (null == handlers)
            {
                return;
            }
            // A null args array, as from ExecuteEvent("x", null) through params, is treated as no
            // arguments.
            args = args ?? new object[0];
            foreach (var handler in handlers)
            {
                // The delegate type's Invoke method has the handler's exact signature, so its
                // parameters give the count and types to match.
                var parameters = handler.GetType().GetMethod("Invoke").GetParameters();
                var callArgs = args;
                // Example: raised with (5, "a", true), an Action<int> gets {5}. Raised with (5,
                // "a"), an Action<int, string, bool, float> gets {5, "a", false, 0f}. Argument
                // types are not checked here, so a mismatch makes DynamicInvoke throw
                // ArgumentException.
                if (parameters.Length != args.Length)
                {
                    callArgs = new object[parameters.Length];
                    for (int i = 0; i < callArgs.Length; ++i)
                    {
                        var type = parameters[i].ParameterType;
                        // Activator.CreateInstance gives a zeroed value for structs (false, 0,
                        // 0f); reference-type parameters get null.
                        callArgs[i] = i < args.Length ? args[i] : (type.IsValueType ? Activator.CreateInstance(type) : null);
                    }
                }
                // An exception from one handler leaves the later handlers of this raise uncalled.
                try
                {
                    // DynamicInvoke wraps a handler's exception in TargetInvocationException; the
                    // catch rethrows the inner exception with its original stack trace kept.
                    handler.DynamicInvoke(callArgs);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    // The handler's own exception, as if it had been called directly.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }
}
