// Stand-in for Addressables' AsyncOperationHandle (UnityEngine.ResourceManagement; the package is not
// available here): a handle on an Addressables operation. A default handle, or one released, is
// not valid and counts as done. The handle is also an IEnumerator, so a coroutine can wait on it.
using System;
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle : IEnumerator
    {
        internal readonly ResourceOperation m_Operation;

        internal AsyncOperationHandle(ResourceOperation operation)
        {
            m_Operation = operation;
        }

        public bool IsValid() => m_Operation != null && !m_Operation.Released;

        public bool IsDone => !IsValid() || m_Operation.IsDone;

        /// <summary>0 to 1; operations here finish in one step, so this is 0 or 1.</summary>
        public float PercentComplete => (m_Operation != null && m_Operation.IsDone) ? 1f : 0f;

        public AsyncOperationStatus Status => m_Operation?.Status ?? AsyncOperationStatus.None;

        public object Result => m_Operation?.Result;

        public event Action<AsyncOperationHandle> Completed
        {
            add
            {
                if (m_Operation == null) throw new InvalidOperationException("Completed on an invalid AsyncOperationHandle");
                m_Operation.AddCompleted(value, op => value(new AsyncOperationHandle(op)));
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
