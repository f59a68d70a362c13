/*
 * Holds a query result with a completion callback: OnComplete passes _result to _complete_action
 * if one is set, and the untyped base does nothing.
 */
using System;

namespace Zensator
{
    public class DBQueryResult
    {
        public virtual void OnComplete()
        {
        }
    }

    public class DBQueryResultImpl<T> : DBQueryResult
    {
        public T _result;
        public Action<T> _complete_action;

        public override void OnComplete()
        {
            _complete_action?.Invoke(_result);
        }
    }
}
