// Stand-in for UnityEngine's Coroutine and yield instructions (the engine is not available here): an IEnumerator run
// step by step by the frame loop; what it yields says when it resumes (null: next frame; WaitForSeconds; WaitForEndOfFrame;
// WaitForFixedUpdate: after the next fixed step; a Coroutine or an AsyncOperation: when done; an IEnumerator runs nested).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;

        // what the routine waits for
        internal object m_wait;
        internal int m_resumeFrame;
        internal float m_resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            m_done = true;
            m_stack.Clear();
            m_owner.m_coroutines.Remove(this);
        }

        /// <summary>Whether the routine may continue in the current phase of the frame.</summary>
        internal bool IsReady(bool endOfFramePhase)
        {
            if (m_done) return false;
            switch (m_wait)
            {
                case WaitForEndOfFrame _:
                    return endOfFramePhase;
                case WaitForFixedUpdate _:
                    return false;
                case WaitForSeconds _:
                    return !endOfFramePhase && Time.time >= m_resumeTime && Time.frameCount >= m_resumeFrame;
                case Coroutine other:
                    return !endOfFramePhase && other.m_done;
                case AsyncOperation op:
                    return !endOfFramePhase && op.isDone;
                default:
                    return !endOfFramePhase && Time.frameCount >= m_resumeFrame;
            }
        }

        /// <summary>Whether the routine waits for the fixed step that is running.</summary>
        internal bool IsReadyForFixedStep() => !m_done && m_wait is WaitForFixedUpdate;

        /// <summary>Runs the routine up to its next yield (nested IEnumerators run inline, as in the engine).</summary>
        internal void Advance()
        {
            while (!m_done && m_stack.Count > 0)
            {
                var top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.Write("Exception: ", e, m_owner);
                    Stop();
                    return;
                }
                if (m_done) return;
                if (!moved)
                {
                    m_stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_wait = current;
                m_resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds wfs) m_resumeTime = Time.time + wfs.m_Seconds;
                return;
            }
            if (!m_done) Stop();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Resumes after the FixedUpdate calls of the next fixed step.</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A background operation (scene or resource load, unload) that completes on the frame loop.</summary>
    public class AsyncOperation : YieldInstruction
    {
        bool m_isDone;
        Action<AsyncOperation> m_completed;

        public bool isDone => m_isDone;
        public float progress => m_isDone ? 1f : 0f;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_isDone) value(this);
                else m_completed += value;
            }
            remove { m_completed -= value; }
        }

        internal void Complete()
        {
            if (m_isDone) return;
            m_isDone = true;
            var handlers = m_completed;
            m_completed = null;
            handlers?.Invoke(this);
        }
    }
}
