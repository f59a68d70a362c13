using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Runs a program through the start (dotnet start.dll NAME ...) in its own process, the way the README starts it.
    public sealed class StartProcess : IDisposable
    {
        readonly Process _process;
        readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
        public readonly ConcurrentQueue<string> Output = new ConcurrentQueue<string>();

        public StartProcess(params string[] args)
        {
            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "start.dll"));
            foreach (var arg in args) info.ArgumentList.Add(arg);
            _process = Process.Start(info);
            _process.OutputDataReceived += (s, e) => { if (e.Data != null) { Output.Enqueue(e.Data); _lines.Add(e.Data); } };
            _process.ErrorDataReceived += (s, e) => { if (e.Data != null) { Output.Enqueue(e.Data); _lines.Add(e.Data); } };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        // Waits for a line of output that contains text.
        public string WaitFor(string text, int seconds = 20)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            foreach (var line in Output) if (line.Contains(text)) return line;
            while (DateTime.UtcNow < deadline)
            {
                if (_lines.TryTake(out var line, 100) && line.Contains(text)) return line;
            }
            throw new TimeoutException("no '" + text + "' in:\n" + string.Join("\n", Output));
        }

        // Waits for the program to end by itself (it quit, or its --frames ran out).
        public void WaitForExit(int seconds = 20)
        {
            if (!_process.WaitForExit(seconds * 1000)) throw new TimeoutException("still running:\n" + string.Join("\n", Output));
        }

        public void Dispose()
        {
            if (!_process.HasExited) _process.Kill(true);
            _process.WaitForExit();
            _process.Dispose();
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    // Runs the engine stand-in's frame loop in the test's own process, as the host does.
    public static class Frames
    {
        public static void RunUntil(Func<bool> done, int seconds = 20)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.UtcNow > deadline) throw new TimeoutException("the frame loop did not get there");
                EngineLoop.Step();
                System.Threading.Thread.Sleep(1);
            }
        }

        // Ends a test's scene as the end of its process would: the engine's objects go, and so does what the object
        // registry still holds under a key it no longer has (net data that came after it was added gave it another
        // Guid). Each new root counts ids on from one of 5000 ranges, so a later test may reach such a key again, and
        // the object made with it would not be added.
        public static void Reset()
        {
            EngineLoop.Reset();
            Zensator.JObjectManager.Clear();
        }

        // The virtual content servers keep their test data in statics that each new one appends to, and the installed
        // handler outlives a scene: both are let go between tests.
        public static void ResetVirtualContentServer()
        {
            Zensator.Network.JBestWebRequest.CustomWebMessageHandler = null;
            Zensator.Game.JVirtualContentServer.NetAvatars.Clear();
            Zensator.Game.JVirtualContentServer.NetGuardAvatars.Clear();
            Zensator.Game.JVirtualContentServer.NetFriends.Clear();
            Zensator.Game.JVirtualContentServer.NetFindFriends.Clear();
            Zensator.Game.JVirtualContentServer.NetMails.Clear();
            Zensator.Game.JVirtualContentServer.NetQuests.Clear();
            Zensator.Game.JVirtualContentServer.NetQuizzes.Clear();
            Zensator.Game.JVirtualContentServer.StoreItems.Clear();
        }

        // Creates a scene's root the way the host does: loaded inactive, settings applied, then woken up.
        public static T CreateRoot<T>(Action<T> settings = null) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            var root = go.AddComponent<T>();
            settings?.Invoke(root);
            go.SetActive(true);
            return root;
        }
    }
}
