// Stand-in for UnityEngine.PlayerPrefs (the engine is not available here): string values kept by
// key in memory and written by Save to one JSON file on disk (PlayerPrefs.json in the user's local
// application data folder, under "unity3d"), from which the first use reads them back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;

        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, string>();
                    try
                    {
                        if (File.Exists(FilePath))
                            s_values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? s_values;
                    }
                    catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
                    {
                        Debug.LogWarning("[PlayerPrefs] unreadable " + FilePath + ": " + e.Message);
                    }
                }
                return s_values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            lock (typeof(PlayerPrefs))
                return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            lock (typeof(PlayerPrefs))
                Values[key] = value;
        }

        /// <summary>Writes every value to disk.</summary>
        public static void Save()
        {
            lock (typeof(PlayerPrefs))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
            }
        }
    }
}
