/*
 * Makes a UnityWebRequestAsyncOperation awaitable: GetAwaiter wraps it, IsCompleted reports
 * isDone, and the continuation stored by OnCompleted runs from the operation's completed event.
 * GetResult returns nothing.
 */
using System;
using UnityEngine.Networking;
using System.Runtime.CompilerServices;

namespace Zensator
{
    public class UnityWebRequestAwaiter : INotifyCompletion
    {
        private UnityWebRequestAsyncOperation asyncOp;
        private Action continuation;

        public UnityWebRequestAwaiter(UnityWebRequestAsyncOperation asyncOp)
        {
            this.asyncOp = asyncOp;
            // The handler is attached at construction, before the awaiter is asked for its
            // continuation.
            asyncOp.completed += OnRequestCompleted;
        }

        public bool IsCompleted => asyncOp.isDone;

        public void GetResult() { }

        public void OnCompleted(Action continuation)
        {
            this.continuation = continuation;
        }

        private void OnRequestCompleted(UnityEngine.AsyncOperation obj)
        {
            continuation?.Invoke();
        }
    }

    public static class ExtensionMethods
    {
        public static UnityWebRequestAwaiter GetAwaiter(this UnityWebRequestAsyncOperation asyncOp)
        {
            return new UnityWebRequestAwaiter(asyncOp);
        }
    }
}
