// Stand-in for UnityEngine's PlayerPrefs (the engine is not available here): string values kept by
// key for the life of the process, so what one login saves is offered to the next. Nothing is
// written to disk, so Save has nothing left to do.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> s_strings = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue)
        {
            lock (s_strings)
            {
                return s_strings.TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        public static void SetString(string key, string value)
        {
            lock (s_strings)
            {
                s_strings[key] = value;
            }
        }

        public static void Save()
        {
        }
    }
}
