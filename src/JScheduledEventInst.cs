/*
 * Holds a delegate and a delay measured from zero elapsed time, and runs the delegate when Execute
 * is called.
 */
using System;
using UnityEngine;

namespace Zensator
{
    public class JScheduledEventInst : JScheduledEvent
    {
        public Action Action { get; }
        public JScheduledEventInst(JScheduler parent, float delay, Action action)
        {
            _scheduler = parent;
            _duration = delay;
            _currentTime = 0;
            Action = action;
        }
        public JScheduledEventInst(float delay, Action action) : this(JScheduler.Instance, delay, action)
        {
        }
        /// <summary>
        /// This constructor sets no delay and no Action, so Execute invokes nothing.
        /// </summary>
        public JScheduledEventInst()
        {
            _scheduler = JScheduler.Instance;
            _currentTime = 0;
        }

        public override void Execute()
        {
            Action?.Invoke();
        }
    }
}
