// Stand-in for UnityEngine's Application and RuntimePlatform (the engine is not available here): the data folders on disk,
// the platform (the desktop player of the running system, never the editor) and Quit,
// which ends the frame loop. dataPath is the repository's Assets/ folder unless the host sets another.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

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

        static string s_persistentDataPath;

        /// <summary>Where the program keeps its own files between runs: a folder of the user's local data. The host may set it.</summary>
        public static string persistentDataPath
        {
            get { return s_persistentDataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Zensator").Replace('\\', '/'); }
            set { s_persistentDataPath = value?.Replace('\\', '/').TrimEnd('/'); }
        }

        public static bool isPlaying => true;

        /// <summary>A player, never the editor.</summary>
        public static bool isEditor => false;

        /// <summary>The desktop player of the operating system the program runs on.</summary>
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>Would open the address in the browser; there is none here, so the address is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url + " (no browser here)");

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
