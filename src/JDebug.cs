using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Development checks. A failed check is logged as an error with the caller's stack and
    /// execution goes on, as with Unity's Debug.Assert.
    /// </summary>
    public class JDebug
    {
        public static void Assert(bool condition, string message = "")
        {
            if (!condition)
            {
                Debug.LogError("[Assert] " + message + "\n" + System.Environment.StackTrace);
            }
        }

        /// <summary>
        /// A destroyed Unity object counts as null.
        /// </summary>
        public static void IsNotNull(object obj, string message = "")
        {
            bool isNull = null == obj || (obj is Object unityObject && unityObject == null);
            Assert(!isNull, "Object is null. " + message);
        }

        /// <summary>
        /// Reports a data or setup error found while loading; level 0 is a warning, anything
        /// higher an error.
        /// </summary>
        public static void SetError(int level, string message)
        {
            if (level <= 0)
            {
                Debug.LogWarning("[Error] " + message);
            }
            else
            {
                Debug.LogError("[Error:" + level + "] " + message);
            }
        }

        /// <summary>
        /// There is no message box window here; the message goes to the log as a warning.
        /// </summary>
        public static void ShowMessageBox(string message, eMessageBoxType type = eMessageBoxType.OK)
        {
            Debug.LogWarning("[MessageBox:" + type + "] " + message);
        }

        /// <summary>
        /// A message box with a caption; logged as "[MessageBox:type] caption: message".
        /// </summary>
        public static void ShowMessageBox(string message, string caption, eMessageBoxType type)
        {
            Debug.LogWarning("[MessageBox:" + type + "] " + caption + ": " + message);
        }
    }
}
