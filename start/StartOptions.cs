// The command line of the host: the program's name and the settings its scene would hold.
using System;
using System.Collections.Generic;

namespace Start
{
    public class StartOptions
    {
        public string Name;
        public int Frames = -1;
        public int Port;
        public int ServerPort;

        public static StartOptions Parse(string[] args)
        {
            if (args.Length == 0 || args[0].StartsWith("--")) return null;

            var options = new StartOptions { Name = args[0] };
            for (int i = 1; i < args.Length; ++i)
            {
                var value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--frames": options.Frames = int.Parse(value); ++i; break;
                    case "--port": options.Port = int.Parse(value); ++i; break;
                    case "--server-port": options.ServerPort = int.Parse(value); ++i; break;
                    default: return null;
                }
            }
            return options;
        }
    }
}
