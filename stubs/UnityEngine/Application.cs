// Stand-in for UnityEngine's Application (the engine is not available here): the data folders on disk and Quit,
// which ends the frame loop. dataPath is the repository's Assets/ folder unless the host sets another.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_dataPath;

        /// <summary>The Assets/ folder beside Program.sln, found by walking up from the current and the program's folder. The host may set it.</summary>
        public static string dataPath
        {
            get { return s_dataPath ??= FindDataPath(); }
            set { s_dataPath = value?.Replace('\\', '/').TrimEnd('/'); }
        }

        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        public static bool isPlaying => true;

        /// <summary>Asks the frame loop to stop at the end of the current frame.</summary>
        public static void Quit() => EngineLoop.RequestQuit();

        static string FindDataPath()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "Program.sln")))
                        return Path.Combine(dir.FullName, "Assets").Replace('\\', '/');
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/');
        }
    }
}
