using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Main-thread scheduler. The first Instance access creates it on a GameObject of its own
    /// that survives scene loads, so the engine calls its Update every frame (the roots touch
    /// Instance in Awake so that this happens on the main thread). A headless loop may call
    /// Update itself instead.
    /// Update runs, in order: the commands queued from any thread, the continuations waiting for
    /// a later frame, and the scheduled events whose time has come.
    /// </summary>
    public class JScheduler : MonoBehaviour
    {
        private static readonly object _sync = new object();
        private static JScheduler _instance;

        private readonly ConcurrentQueue<Action> _mainThreadCommands = new ConcurrentQueue<Action>();
        private readonly List<(int frame, Action action)> _nextFrameCommands = new List<(int, Action)>();
        private readonly List<JScheduledEvent> _events = new List<JScheduledEvent>();
        private int _mainThreadId;

        public static JScheduler Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_sync)
                    {
                        if (_instance == null)
                        {
                            var go = new GameObject(typeof(JScheduler).Name);
                            DontDestroyOnLoad(go);
                            _instance = go.AddComponent<JScheduler>();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// True on the thread that created the scheduler.
        /// </summary>
        internal bool IsMainThread => Thread.CurrentThread.ManagedThreadId == _mainThreadId;

        public void Awake()
        {
            _mainThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Runs action once, delay seconds of game time from now. The returned event can be
        /// paused, stopped or rewound.
        /// </summary>
        public JScheduledEvent Schedule(float delay, Action action)
        {
            var ev = new JScheduledEventInst(this, delay, action);
            ev.Play();
            return ev;
        }

        /// <summary>
        /// Runs action(owner) every interval seconds of game time until the returned event is
        /// stopped. A run still awaiting when the next one is due does not hold it back.
        /// </summary>
        public JScheduledEvent Repeat<T>(float interval, Func<T, Task> action, T owner)
        {
            JScheduledEventInst ev = null;
            ev = new JScheduledEventInst(this, interval, () =>
            {
                // Played again before the action runs, so the action may stop it for good.
                ev.Reset(interval);
                ev.Play();
                action(owner).WrapErrors();
            });
            ev.Play();
            return ev;
        }

        /// <summary>
        /// Thread-safe. The command runs on the main thread during the next Update.
        /// </summary>
        public void AddMainThreadCommand(Action command)
        {
            if (null == command)
            {
                return;
            }
            _mainThreadCommands.Enqueue(command);
        }

        /// <summary>
        /// Thread-safe. The action runs in the first Update of a frame after the current one.
        /// </summary>
        internal void AddNextFrameCommand(Action action)
        {
            lock (_nextFrameCommands)
            {
                _nextFrameCommands.Add((Time.frameCount, action));
            }
        }

        internal void AddEvent(JScheduledEvent ev)
        {
            lock (_events)
            {
                if (!_events.Contains(ev))
                {
                    _events.Add(ev);
                }
            }
        }

        internal bool HasEvent(JScheduledEvent ev)
        {
            lock (_events)
            {
                return _events.Contains(ev);
            }
        }

        internal void RemoveEvent(JScheduledEvent ev)
        {
            lock (_events)
            {
                _events.Remove(ev);
            }
        }

        /// <summary>
        /// Runs the coroutine on this object and calls onFinished on the main thread when it ends.
        /// </summary>
        internal void RunCoroutine(IEnumerator routine, Action onFinished)
        {
            StartCoroutine(runCoroutine(routine, onFinished));
        }

        private IEnumerator runCoroutine(IEnumerator routine, Action onFinished)
        {
            while (routine.MoveNext())
            {
                yield return routine.Current;
            }
            onFinished();
        }

        public void Update()
        {
            // Only the commands queued before this point run now; a command that queues another
            // one leaves it for the next Update.
            int count = _mainThreadCommands.Count;
            for (int i = 0; i < count && _mainThreadCommands.TryDequeue(out var command); ++i)
            {
                run(command);
            }

            runNextFrameCommands();
            runScheduledEvents(Time.deltaTime);
        }

        private void runNextFrameCommands()
        {
            List<Action> due = null;
            int frame = Time.frameCount;
            lock (_nextFrameCommands)
            {
                for (int i = 0; i < _nextFrameCommands.Count; ++i)
                {
                    if (_nextFrameCommands[i].frame < frame)
                    {
                        (due = due ?? new List<Action>()).Add(_nextFrameCommands[i].action);
                        _nextFrameCommands.RemoveAt(i--);
                    }
                }
            }
            due?.ForEach(run);
        }

        private void runScheduledEvents(float deltaTime)
        {
            JScheduledEvent[] events;
            lock (_events)
            {
                events = _events.ToArray();
            }
            foreach (var ev in events)
            {
                if (ev.Advance(deltaTime))
                {
                    // Stopped before it runs, so the action may Reset and Play the event again.
                    ev.Stop();
                    run(ev.Execute);
                }
            }
        }

        /// <summary>
        /// A failing command is logged and does not keep the rest of the frame's work from running.
        /// </summary>
        private static void run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
