namespace Zensator
{
    /// <summary>
    /// An action that JScheduler runs once after _duration seconds of play time. Pause keeps the
    /// elapsed time; Stop takes the event off the scheduler; Reset rewinds it for another Play.
    /// </summary>
    public class JScheduledEvent : IPlayable
    {
        protected JScheduler _scheduler;
        protected float _duration;
        protected float _currentTime;
        protected bool _isPlay;

        public bool IsPlay => _isPlay;
        public float Duration => _duration;
        /// <summary>
        /// Play time elapsed so far.
        /// </summary>
        public float CurrentTime => _currentTime;
        /// <summary>
        /// Play time left until the event runs, never below 0.
        /// </summary>
        public float RemainingTime => _duration > _currentTime ? _duration - _currentTime : 0f;

        /// <summary>
        /// Moves the elapsed time to time, keeping the duration.
        /// </summary>
        public void SetTime(float time)
        {
            _currentTime = time;
        }

        /// <summary>
        /// Rewinds the elapsed time and sets a new duration. A playing event keeps playing.
        /// </summary>
        public virtual void Reset(float duration)
        {
            _duration = duration;
            _currentTime = 0;
        }

        /// <summary>
        /// Puts the event on its scheduler and lets the time run from where it stands.
        /// </summary>
        public virtual void Play()
        {
            _isPlay = true;
            _scheduler.AddEvent(this);
        }

        public virtual void Pause()
        {
            _isPlay = false;
        }

        /// <summary>
        /// Continues a paused event. A stopped or finished event stays stopped; use Play.
        /// </summary>
        public virtual void Resume()
        {
            if (_scheduler.HasEvent(this))
            {
                _isPlay = true;
            }
        }

        public virtual void Stop()
        {
            _isPlay = false;
            _scheduler.RemoveEvent(this);
        }

        public virtual void Execute()
        {
        }

        /// <summary>
        /// Called by the scheduler once a frame. Returns true when the duration has run out.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            if (!_isPlay)
            {
                return false;
            }
            _currentTime += deltaTime;
            return _currentTime >= _duration;
        }
    }
}
