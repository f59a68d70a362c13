// The host's part (what the engine and a program's scene would do): creates the objects that the scene of the
// named program holds, with the settings its inspector would hold, and runs the engine stand-in's frame loop
// until the program quits (or after --frames N).
using System;
using System.Collections.Generic;
using UnityEngine;
using Zensator;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = StartOptions.Parse(args);
            if (options == null)
            {
                Console.Error.WriteLine("usage: start NAME [--port N] [--scene NAME] [--server-port N] [--frames N]");
                Console.Error.WriteLine("NAME: " + string.Join(", ", Scenes.Names));
                return 2;
            }

            if (Scenes.Create(options) == null)
            {
                Console.Error.WriteLine("unknown program: " + options.Name);
                return 2;
            }

            EngineLoop.Run(options.Frames);
            EngineLoop.Reset();
            return 0;
        }
    }
}
