using System;
using System.IO;
using Start;
using UnityEngine;

namespace Tests
{
    // Runs a start's scene in the test's own process, as `start NAME ...` would, until the program quits; what it
    // writes to the console is kept.
    public sealed class SceneRun : IDisposable
    {
        readonly TextWriter _out = Console.Out, _error = Console.Error;
        readonly StringWriter _text = new StringWriter();
        public readonly Component Root;

        public SceneRun(params string[] args)
        {
            var writer = TextWriter.Synchronized(_text);
            Console.SetOut(writer);
            Console.SetError(writer);
            // The thread that runs the frames is the engine's main thread, the loop's context current on it from the start
            // (an empty frame makes it so): what the test calls there before the scene's first frame (a click on a window
            // the scene opened at once) resumes its awaits on the loop, not on the test framework's threads.
            EngineLoop.Step();
            Root = Scenes.Create(StartOptions.Parse(args));
        }

        public string Output => _text.ToString();

        public SceneRun UntilQuit(int seconds = 30)
        {
            Frames.RunUntil(() => EngineLoop.IsQuitting, seconds);
            return this;
        }

        public void Dispose()
        {
            Console.SetOut(_out);
            Console.SetError(_error);
            Frames.Reset();
        }
    }
}
