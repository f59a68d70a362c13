using System;
using System.Runtime.CompilerServices;

namespace Zensator
{
    /// <summary>
    /// Awaiter completed from outside: by the scheduler, a Unity async operation or a coroutine.
    /// The continuation runs on the thread that calls Complete (the main thread for all engine
    /// uses), or at once if the awaiter is already complete when awaited.
    /// </summary>
    public class JAwaiter<T> : INotifyCompletion
    {
        private readonly object _sync = new object();
        private bool _isCompleted;
        private T _result;
        private Action _continuation;

        public bool IsCompleted
        {
            get
            {
                lock (_sync)
                {
                    return _isCompleted;
                }
            }
        }

        public T GetResult()
        {
            return _result;
        }

        public void OnCompleted(Action continuation)
        {
            lock (_sync)
            {
                if (!_isCompleted)
                {
                    _continuation += continuation;
                    return;
                }
            }
            continuation();
        }

        /// <summary>
        /// Only the first call counts.
        /// </summary>
        public void Complete(T result)
        {
            Action continuation;
            lock (_sync)
            {
                if (_isCompleted)
                {
                    return;
                }
                _result = result;
                _isCompleted = true;
                continuation = _continuation;
                _continuation = null;
            }
            continuation?.Invoke();
        }
    }
}
