// Stand-in for the operation behind an Addressables AsyncOperationHandle (UnityEngine.ResourceManagement;
// the package is not available here): its result and status, its Completed listeners, and the task
// that await handle.Task waits on. A listener added after the operation finished runs at once.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    internal class ResourceOperation
    {
        readonly TaskCompletionSource<object> _task = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
        readonly List<(Delegate key, Action<ResourceOperation> call)> _completed = new List<(Delegate, Action<ResourceOperation>)>();

        public object Result { get; private set; }
        public AsyncOperationStatus Status { get; private set; } = AsyncOperationStatus.None;
        public bool IsDone { get; private set; }
        public bool Released { get; set; }
        public Task<object> Task => _task.Task;

        /// <param name="key">the caller's listener, by which RemoveCompleted finds it</param>
        /// <param name="call">calls the listener with a handle of the caller's type</param>
        public void AddCompleted(Delegate key, Action<ResourceOperation> call)
        {
            if (IsDone)
                call(this);
            else
                _completed.Add((key, call));
        }

        public void RemoveCompleted(Delegate key)
        {
            int i = _completed.FindIndex(c => Equals(c.key, key));
            if (i >= 0)
                _completed.RemoveAt(i);
        }

        /// <summary>Failed operations log their error and give a default result, as Addressables does.</summary>
        public void Complete(object result, string error = null)
        {
            if (IsDone)
                return;
            Result = error == null ? result : null;
            Status = error == null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
            IsDone = true;
            if (error != null)
                Debug.LogError(error);
            _task.SetResult(Result);

            var listeners = _completed.ToArray();
            _completed.Clear();
            foreach (var listener in listeners)
                listener.call(this);
        }
    }
}
