// Stand-in for UnityEngine's Debug (the engine is not available here): log calls write to the console (warnings and
// errors to standard error).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object s_lock = new object();

        internal static void Write(string level, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            if (!ReferenceEquals(context, null)) text += " (" + context.name + ")";
            lock (s_lock)
            {
                if (level == null) Console.Out.WriteLine(text);
                else Console.Error.WriteLine(level + text);
            }
        }

        public static void Log(object message) => Write(null, message, null);
        public static void LogFormat(string format, params object[] args) => Write(null, string.Format(format, args), null);
        public static void LogWarning(object message) => Write("Warning: ", message, null);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message, context);
        public static void LogError(object message) => Write("Error: ", message, null);
        public static void LogException(Exception exception) => Write("Exception: ", exception, null);

        /// <summary>Draws a line in the scene view; there is none here, so nothing is drawn.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }
}
