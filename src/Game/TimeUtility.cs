using UnityEngine;

namespace Zensator.Utility
{
    /// <summary>
    /// Fixed step lengths measured in frames of 1/60 second, so 1 means one 60 fps frame.
    /// </summary>
    public static class TimeUtility
    {
        public const float TargetFramerate = 60f;

        public static float FramerateFixedDeltaTime
        {
            get { return Time.fixedDeltaTime * TargetFramerate; }
        }

        /// <summary>
        /// FramerateFixedDeltaTime with the time scale applied.
        /// </summary>
        public static float FixedDeltaTimeScaled
        {
            get { return FramerateFixedDeltaTime * Time.timeScale; }
        }
    }
}
