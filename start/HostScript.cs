// The host's hand in a scene: what a person at the mouse and keyboard (or at the editor) does, step by step on the
// frame loop, through the engine stand-in's input hooks. When its steps are done the program quits.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Start
{
    public class HostScript : MonoBehaviour
    {
        public Func<HostScript, Task> Steps;

        readonly List<(int frame, TaskCompletionSource<bool> done)> _waits = new List<(int, TaskCompletionSource<bool>)>();

        async void Start()
        {
            try
            {
                if (Steps != null) await Steps(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Application.Quit();
        }

        void Update()
        {
            foreach (var wait in _waits.ToArray())
            {
                if (wait.frame > Time.frameCount) continue;
                _waits.Remove(wait);
                wait.done.SetResult(true);
            }
        }

        /// <summary>Goes on in the Update of the count-th frame from now.</summary>
        public Task Frames(int count = 1)
        {
            var done = new TaskCompletionSource<bool>();
            _waits.Add((Time.frameCount + count, done));
            return done.Task;
        }

        /// <summary>Waits frame by frame until done() holds.</summary>
        public async Task Until(Func<bool> done, float seconds = 30f)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.UtcNow > deadline) throw new TimeoutException("the scene did not get there");
                await Frames(1);
            }
        }

        /// <summary>Presses the left mouse button at the first point, drags it through the others and lets go at the last.</summary>
        public async Task Touch(Vector2[] points)
        {
            Input.SetMousePosition(points[0]);
            Input.SetMouseButton(0, true);
            await Frames(1);
            for (int i = 1; i < points.Length; i++)
            {
                Input.SetMousePosition(points[i]);
                await Frames(1);
            }
            Input.SetMouseButton(0, false);
            await Frames(1);
        }

        /// <summary>Holds the keys down for the given frames, then lets them go.</summary>
        public async Task HoldKeys(IEnumerable<KeyCode> keys, int frames, Action<int> eachFrame = null)
        {
            foreach (var key in keys) Input.SetKey(key, true);
            for (int i = 0; i < frames; i++)
            {
                await Frames(1);
                eachFrame?.Invoke(i);
            }
            foreach (var key in keys) Input.SetKey(key, false);
            await Frames(1);
        }
    }
}
