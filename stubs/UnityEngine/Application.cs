// Stand-in for UnityEngine's Application (the engine is not available here): the data folders on disk and Quit,
// which ends the frame loop. dataPath is the repository's Assets/ folder unless the host sets another.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_dataPath;
        static string s_persistentDataPath;

        /// <summary>The Assets/ folder beside Program.sln, found by walking up from the current and the program's folder. The host may set it.</summary>
        public static string dataPath
        {
            get { return s_dataPath ??= FindDataPath(); }
            set { s_dataPath = value?.Replace('\\', '/').TrimEnd('/'); }
        }

        /// <summary>A writable folder for saves (created on first use). The host may set it.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    string root = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
                    if (string.IsNullOrEmpty(root)) root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(root)) root = Path.GetTempPath();
                    s_persistentDataPath = Path.Combine(root, "Zensator").Replace('\\', '/');
                }
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
            set { s_persistentDataPath = value?.Replace('\\', '/').TrimEnd('/'); }
        }

        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        public static bool isPlaying => true;

        /// <summary>Asks the frame loop to stop at the end of the current frame.</summary>
        public static void Quit() => EngineLoop.RequestQuit();

        public static void Quit(int exitCode) => EngineLoop.RequestQuit();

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
