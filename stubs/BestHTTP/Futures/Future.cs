// Stand-in for BestHTTP's Future: completes once, with a value (Assign) or an error (Fail), and
// calls the matching callbacks given before or after that. A future that never completes calls
// none.
using System;
using System.Collections.Generic;

namespace BestHTTP.Futures
{
    public class Future<T> : IFuture<T>
    {
        readonly List<Action<T>> _onSuccess = new List<Action<T>>();
        readonly List<Action<Exception>> _onError = new List<Action<Exception>>();
        bool _done;
        T _value;
        Exception _error;

        public IFuture<T> OnSuccess(Action<T> callback)
        {
            if (!_done)
                _onSuccess.Add(callback);
            else if (_error == null)
                callback(_value);
            return this;
        }

        public IFuture<T> OnError(Action<Exception> callback)
        {
            if (!_done)
                _onError.Add(callback);
            else if (_error != null)
                callback(_error);
            return this;
        }

        public void Assign(T value)
        {
            if (_done)
                return;
            _done = true;
            _value = value;
            foreach (var callback in _onSuccess)
                callback(value);
            _onSuccess.Clear();
            _onError.Clear();
        }

        public void Fail(Exception error)
        {
            if (_done)
                return;
            _done = true;
            _error = error;
            foreach (var callback in _onError)
                callback(error);
            _onSuccess.Clear();
            _onError.Clear();
        }
    }
}
