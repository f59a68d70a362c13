/*
 * Counts down Duration seconds through the shared JScheduler each time the component is enabled,
 * then raises the event named EventName on its own GameObject. Disabling the component stops the
 * countdown. The first Play creates the scheduled event, and later plays reuse that same event
 * instead of scheduling a new one.
 */
using UnityEngine;

namespace Zensator
{
    public class JEventTimer : MonoBehaviour, IPlayable
    {
        public float               Duration = 1;
        public string              EventName = $"OnEventTimerEnd";
        public bool                IsPlay => _scheduledEvent == null ? false : _scheduledEvent.IsPlay;
        protected JScheduledEvent _scheduledEvent;
        public void OnEnable()
        {
            Play();
        }
        public void OnDisable()
        {
            Stop();
        }
        public virtual void Play()
        {
            if (_scheduledEvent != null)
            {
                // Reset comes before Play so that a reused event restarts from the current
                // Duration and not from its leftover time.
                _scheduledEvent.Reset(Duration);
                _scheduledEvent.Play();
            }
            else
            {
                _scheduledEvent = JScheduler.Instance.Schedule(Duration, Finish);
            }
        }

        public virtual void Pause()
        {
            // Pause and Resume need Play to have run first, because _scheduledEvent stays null
            // until then.
            _scheduledEvent.Pause();
        }
        public virtual void Resume()
        {
            _scheduledEvent.Resume();
        }
        public virtual void Finish()
        {
            Stop();
            JEventHandler.ExecuteEvent(gameObject, EventName);
        }
        public virtual void Stop()
        {
            _scheduledEvent?.Stop();
        }
    }
}
