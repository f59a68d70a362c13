// Stand-in for UnityEngine's PlayerPrefs (the engine is not available here): string settings kept between runs in one
// file on disk (PlayerPrefs.json in Folder, which the host may set), written out on Save and on every Set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;
        static string s_folder;

        /// <summary>Where the file lives: Zensator/ in the user's local application data folder unless the host sets another.</summary>
        public static string Folder
        {
            get { return s_folder ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Zensator"); }
            set { s_folder = value; s_values = null; }
        }

        static string FilePath => Path.Combine(Folder, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return s_values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
