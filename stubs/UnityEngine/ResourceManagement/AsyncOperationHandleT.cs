// Stand-in for Addressables' AsyncOperationHandle<TObject> (UnityEngine.ResourceManagement; the
// package is not available here): a typed handle on an Addressables operation, with the task that
// finishes with the result. It converts to the untyped AsyncOperationHandle, and is an IEnumerator
// that a coroutine can wait on.
using System;
using System.Collections;
using System.Threading.Tasks;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        internal readonly ResourceOperation m_Operation;

        internal AsyncOperationHandle(ResourceOperation operation)
        {
            m_Operation = operation;
        }

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle)
        {
            return new AsyncOperationHandle(handle.m_Operation);
        }

        public bool IsValid() => m_Operation != null && !m_Operation.Released;

        public bool IsDone => !IsValid() || m_Operation.IsDone;

        public AsyncOperationStatus Status => m_Operation?.Status ?? AsyncOperationStatus.None;

        public TObject Result => m_Operation?.Result is TObject result ? result : default;

        /// <summary>Result once the operation is done; the stand-in's location lookups are done on return.</summary>
        public TObject WaitForCompletion() => Result;

        /// <summary>Finishes with Result (default when the operation failed).</summary>
        public Task<TObject> Task
        {
            get
            {
                if (m_Operation == null) throw new InvalidOperationException("Task of an invalid AsyncOperationHandle");
                return Typed(m_Operation.Task);
            }
        }

        // It resumes where it was awaited (the loop, as the engine's handle completes on the main thread), not on the pool:
        // from there a load's continuation could reach the loop after a reset and run in the next scene.
        static async Task<TObject> Typed(Task<object> task)
        {
            object result = await task;
            return result is TObject typed ? typed : default;
        }

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (m_Operation == null) throw new InvalidOperationException("Completed on an invalid AsyncOperationHandle");
                m_Operation.AddCompleted(value, op => value(new AsyncOperationHandle<TObject>(op)));
            }
            remove
            {
                m_Operation?.RemoveCompleted(value);
            }
        }

        // A waiting coroutine yields null each frame.
        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext() => !IsDone;

        void IEnumerator.Reset()
        {
        }
    }
}
