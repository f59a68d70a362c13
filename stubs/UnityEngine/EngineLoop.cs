// Stand-in for the engine's player loop (the engine is not available here): the host's API to run frames. A frame
// runs pending Starts, the fixed steps that fell due (each: FixedUpdate, then the coroutines waiting for it), Update, Invoke timers, coroutines, the continuations posted to the main thread's
// SynchronizationContext, LateUpdate, end-of-frame coroutines, then the Destroy calls that fell due, then a pending
// scene load. Step and every engine callback run under the loop's SynchronizationContext, so what scripts await
// resumes inside a later Step, on the thread that runs the loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Runs what async code posts to the main thread, once a frame, inside Step.</summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback, object)> m_queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => m_queue.Enqueue((d, state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == s_mainThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    Post(_ =>
                    {
                        try { d(state); }
                        catch (Exception e) { error = e; }
                        finally { done.Set(); }
                    }, null);
                    done.Wait();
                    if (error != null) throw error;
                }
            }

            public override SynchronizationContext CreateCopy() => this;

            /// <summary>Runs what was queued before this call; what those post in turn waits for the next frame.</summary>
            public void RunPending()
            {
                int count = m_queue.Count;
                for (int i = 0; i < count && m_queue.TryDequeue(out var item); i++)
                {
                    try { item.Item1(item.Item2); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }

            public void Clear()
            {
                while (m_queue.TryDequeue(out _)) { }
            }
        }

        sealed class PendingInvoke
        {
            public MonoBehaviour Target;
            public MethodInfo Method;
            public float Time;
        }

        static readonly MainThreadContext s_context = new MainThreadContext();
        static Thread s_mainThread;
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> s_invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, float time)> s_destroyQueue = new List<(Object, float)>();
        static readonly Stopwatch s_clock = Stopwatch.StartNew();
        static double s_lastFrameClock = -1;
        static bool s_quit;

        /// <summary>Seconds each frame advances Time by; 0 (default) uses the real time since the previous frame.</summary>
        public static float FrameTime { get; set; }

        /// <summary>Frames a second that Run keeps to by sleeping; 0 runs as fast as possible.</summary>
        public static int TargetFrameRate { get; set; } = 60;

        /// <summary>Whether Application.Quit was called (Run stops at the end of that frame).</summary>
        public static bool IsQuitting => s_quit;

        /// <summary>Makes the loop's context current (engine callbacks and Step run under it); returns the one to restore.</summary>
        internal static SynchronizationContext Enter()
        {
            var previous = SynchronizationContext.Current;
            if (previous != s_context) SynchronizationContext.SetSynchronizationContext(s_context);
            return previous;
        }

        internal static void Exit(SynchronizationContext previous)
        {
            if (previous != s_context) SynchronizationContext.SetSynchronizationContext(previous);
        }

        internal static void Register(MonoBehaviour behaviour) => s_behaviours.Add(behaviour);
        internal static List<MonoBehaviour> Behaviours => s_behaviours;
        internal static void AddCoroutine(Coroutine coroutine) => s_coroutines.Add(coroutine);

        internal static void AddInvoke(MonoBehaviour target, MethodInfo method, float delay)
        {
            s_invokes.Add(new PendingInvoke { Target = target, Method = method, Time = Time.time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour target) => s_invokes.RemoveAll(i => i.Target == (object)target);

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add((obj, Time.time + delay));
        }

        internal static void RequestQuit()
        {
            s_quit = true;
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            s_mainThread = Thread.CurrentThread;
            // As on the engine's main thread, the loop's context stays current on the thread that runs the frames, also
            // between them: what is called there between frames (a click, a login) resumes its awaits on the loop too.
            Enter();
            RunFrame();
        }

        static void RunFrame()
        {
            double now = s_clock.Elapsed.TotalSeconds;
            float delta = FrameTime > 0f ? FrameTime : (s_lastFrameClock < 0 ? 0.02f : (float)Math.Min(now - s_lastFrameClock, Time.maximumDeltaTime));
            s_lastFrameClock = now;
            Time.BeginFrame(delta);
            Input.BeginFrame();

            // Start runs before a script's first Update
            for (int i = 0; i < s_behaviours.Count; i++)
            {
                var b = s_behaviours[i];
                if (b.m_enabledState && !b.m_started)
                {
                    b.m_started = true;
                    var start = b.messages.Start;
                    if (start == null) continue;
                    var result = b.InvokeSafe(start);
                    if (result is System.Collections.IEnumerator routine && b.isActiveAndEnabled) b.StartCoroutine(routine);
                }
            }

            // as many fixed-rate steps as fit in the time passed (none, one or several a frame)
            while (Time.BeginFixedStep())
            {
                CallAll(m => m.FixedUpdate);
                if (Physics.autoSimulation) Physics.Simulate(Time.fixedDeltaTime);
                RunFixedCoroutines();
                Time.EndFixedStep();
            }

            CallAll(m => m.Update);
            RunInvokes();
            RunCoroutines(false);
            s_context.RunPending();
            Animator.UpdateAll(Time.deltaTime);
            CallAll(m => m.LateUpdate);
            RunCoroutines(true);
            RunDestroys();
            s_behaviours.RemoveAll(b => b.m_destroyed);
            SceneManager.RunPendingLoad();
        }

        static void CallAll(Func<MonoBehaviour.Messages, MethodInfo> pick)
        {
            var snapshot = s_behaviours.ToArray();
            foreach (var b in snapshot)
            {
                if (!b.m_enabledState || !b.m_started) continue;
                var method = pick(b.messages);
                if (method != null) b.InvokeSafe(method);
            }
        }

        static void RunInvokes()
        {
            foreach (var inv in s_invokes.ToArray())
            {
                if (inv.Time > Time.time) continue;
                s_invokes.Remove(inv);
                if (inv.Target != null) inv.Target.InvokeSafe(inv.Method);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            var snapshot = s_coroutines.ToArray();
            foreach (var co in snapshot)
                if (co.IsReady(endOfFrame)) co.Advance();
            s_coroutines.RemoveAll(c => c.m_done);
        }

        static void RunFixedCoroutines()
        {
            var snapshot = s_coroutines.ToArray();
            foreach (var co in snapshot)
                if (co.IsReadyForFixedStep()) co.Advance();
            s_coroutines.RemoveAll(c => c.m_done);
        }

        static void RunDestroys()
        {
            if (s_destroyQueue.Count == 0) return;
            var due = new List<Object>();
            s_destroyQueue.RemoveAll(e =>
            {
                if (e.time > Time.time) return false;
                due.Add(e.obj);
                return true;
            });
            foreach (var obj in due)
                if (!ReferenceEquals(obj, null) && !obj.m_destroyed) obj.DestroyNow();
        }

        /// <summary>Runs frames until Application.Quit (then calls OnApplicationQuit and destroys everything) or maxFrames;
        /// then writes PlayerPrefs to disk, as the engine does on quit.</summary>
        public static void Run(int maxFrames = -1)
        {
            for (int frame = 0; !s_quit && (maxFrames < 0 || frame < maxFrames); frame++)
            {
                double start = s_clock.Elapsed.TotalSeconds;
                Step();
                if (TargetFrameRate > 0 && !s_quit)
                {
                    double wait = 1.0 / TargetFrameRate - (s_clock.Elapsed.TotalSeconds - start);
                    if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
            if (s_quit)
            {
                var previous = Enter();
                try { Shutdown(); }
                finally { Exit(previous); }
            }
            PlayerPrefs.Save();
        }

        /// <summary>What the engine does when the player leaves the app (to the home screen) or comes back to it:
        /// OnApplicationPause(paused) on every script. The frames go on.</summary>
        public static void Pause(bool paused)
        {
            var previous = Enter();
            try
            {
                foreach (var b in s_behaviours.ToArray())
                    if (!b.m_destroyed && b.messages.OnApplicationPause != null) b.InvokeSafe(b.messages.OnApplicationPause, new object[] { paused });
            }
            finally { Exit(previous); }
        }

        /// <summary>What the engine does when the player quits: OnApplicationQuit on every script, then every object is destroyed.</summary>
        static void Shutdown()
        {
            foreach (var b in s_behaviours.ToArray())
                if (!b.m_destroyed && b.messages.OnApplicationQuit != null) b.InvokeSafe(b.messages.OnApplicationQuit);
            DestroyAll();
        }

        static void DestroyAll()
        {
            foreach (var go in GameObject.SceneObjects())
                if (!go.m_destroyed && go.transform.parent == null) go.DestroyNow();
        }

        /// <summary>Destroys every object and clears the loop's state (for tests).</summary>
        public static void Reset()
        {
            var previous = Enter();
            try { DestroyAll(); }
            finally { Exit(previous); }
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_context.Clear();
            s_quit = false;
            s_lastFrameClock = -1;
            Time.Reset();
            Input.ResetAll();
            Animator.ResetAll();
            Resources.Reset();
            SceneManager.Reset();
            Physics.Reset();
        }
    }
}
