// The command line of the host: the program's name and the settings its scene would hold.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Holds the values read from the command line; fields not named by an option keep their
    /// defaults: Frames -1, Scene "Field", empty lists, and zero, null or false for the rest.
    /// </summary>
    public class StartOptions
    {
        public string Name;
        public int Frames = -1;
        public int Port;
        public List<Vector2[]> Touches = new List<Vector2[]>();
        public string Out;
        public string Video;
        public string Keys;
        public Vector3? Target;
        public string Url;
        public string File;
        public string Files;
        public string Scene = "Field";
        public int ServerPort;
        public List<string> Finds = new List<string>();
        public string Login;
        public string Job;
        public string SignUp;
        public int Character;
        public List<string> Steps = new List<string>();
        public bool Watch;
        public bool Single;
        public string Link;
        public int PortalPort;
        public string PortalData;

        public static StartOptions Parse(string[] args)
        {
            // The first argument must be the bare name, so an empty command line or one that
            // starts with a flag gives null; for example "--port 80" alone gives null.
            if (args.Length == 0 || args[0].StartsWith("--")) return null;

            var options = new StartOptions { Name = args[0] };
            for (int i = 1; i < args.Length; ++i)
            {
                // The value is simply the next argument, taken even if it starts with "--": "--out
                // --watch" sets Out to "--watch", and ++i skips it. As the last argument, an
                // option that takes a value gets null, and int.Parse then throws.
                var value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--frames": options.Frames = int.Parse(value); ++i; break;
                    case "--port": options.Port = int.Parse(value); ++i; break;
                    // Each --touch adds one path of space-separated "x,y" points, so "1,2 3,4"
                    // becomes [(1,2),(3,4)]; a third number in a point is dropped, and a missing
                    // one throws.
                    case "--touch": options.Touches.Add(value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => { var v = Numbers(p); return new Vector2(v[0], v[1]); }).ToArray()); ++i; break;
                    case "--out": options.Out = value; ++i; break;
                    case "--video": options.Video = value; ++i; break;
                    case "--keys": options.Keys = value; ++i; break;
                    // Needs all three numbers, "x,y,z"; fewer throw, and more are ignored.
                    case "--target": { var v = Numbers(value); options.Target = new Vector3(v[0], v[1], v[2]); ++i; break; }
                    case "--url": options.Url = value; ++i; break;
                    case "--file": options.File = value; ++i; break;
                    case "--files": options.Files = value; ++i; break;
                    case "--scene": options.Scene = value; ++i; break;
                    case "--server-port": options.ServerPort = int.Parse(value); ++i; break;
                    // --find, like --step, may repeat; each value is appended in command-line
                    // order.
                    case "--find": options.Finds.Add(value); ++i; break;
                    case "--login": options.Login = value; ++i; break;
                    case "--job": options.Job = value; ++i; break;
                    case "--signup": options.SignUp = value; ++i; break;
                    case "--character": options.Character = int.Parse(value); ++i; break;
                    case "--step": options.Steps.Add(value); ++i; break;
                    // The flags take no value, so i is not advanced.
                    case "--watch": options.Watch = true; break;
                    case "--single": options.Single = true; break;
                    case "--link": options.Link = value; ++i; break;
                    case "--portal-port": options.PortalPort = int.Parse(value); ++i; break;
                    case "--portal-data": options.PortalData = value; ++i; break;
                    // Any unknown argument, including a second bare word, makes the whole parse
                    // return null, not just skip that argument.
                    default: return null;
                }
            }
            return options;
        }

        // "x,y[,z]"
        static float[] Numbers(string text) => text.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
    }
}
