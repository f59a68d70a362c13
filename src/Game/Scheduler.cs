using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Runs actions after a delay, in the fixed update step. The runner object is made on first
    /// use.
    /// </summary>
    public class Scheduler : MonoBehaviour
    {
        private static Scheduler _instance;
        private readonly List<(float time, Action action)> _fixedEvents = new List<(float, Action)>();

        private static Scheduler Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("Scheduler").AddComponent<Scheduler>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Runs action in the first fixed update at least delay seconds from now.
        /// </summary>
        public static void ScheduleFixed(float delay, Action action)
        {
            Instance._fixedEvents.Add((Time.time + delay, action));
        }

        public void FixedUpdate()
        {
            // Due events are taken out before they run, so an action may schedule again.
            var due = _fixedEvents.FindAll(e => e.time <= Time.time);
            _fixedEvents.RemoveAll(e => e.time <= Time.time);
            foreach (var e in due)
            {
                e.action();
            }
        }
    }
}
