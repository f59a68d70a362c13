// Stand-in for UnityEngine's PlayerPrefs (the engine is not available here): string values kept by
// key, read from and saved to one JSON file on disk (path; the host may set it). Set... changes the
// values in memory; Save writes them to the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string s_path;
        static Dictionary<string, string> s_values;

        /// <summary>The file the values are kept in; by default PlayerPrefs.json in the user's local application data.</summary>
        public static string path
        {
            get { return s_path ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Zensator", "PlayerPrefs.json"); }
            set { s_path = value; s_values = null; }
        }

        static Dictionary<string, string> values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return s_values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
    }
}
