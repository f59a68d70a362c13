// Stand-in for UnityEngine's PlayerPrefs (the engine is not available here): string values by key,
// kept in memory and written to a file on disk by Save and when the frame loop's Run ends (the engine
// writes them on quit), read back from it at first use, so they outlive the run. The file is
// PlayerPrefs.json in the user's local application-data folder (Zensator/) unless the host sets filePath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string s_filePath;
        static Dictionary<string, string> s_values;

        public static string filePath
        {
            get { return s_filePath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zensator", "PlayerPrefs.json"); }
            set { s_filePath = value; s_values = null; }
        }

        static Dictionary<string, string> values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(filePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return s_values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllText(filePath, JsonSerializer.Serialize(values));
        }
    }
}
