using System;
using System.Threading;

namespace Zensator
{
    /// <summary>
    /// Wall-clock time and ticks (100 ns units, as in DateTime.Ticks). Update, called once a frame
    /// by JEngineRoot, stamps the frame time; callers that want every object of a frame to agree
    /// on "now" read the stamp with realTime false.
    /// </summary>
    public class JTimer
    {
        private static DateTime _frameTime;
        private static bool _frameTimeSet;

        public static void Update()
        {
            _frameTime = DateTime.Now;
            _frameTimeSet = true;
        }

        /// <summary>
        /// With realTime false this returns the time stamped by the last Update; before the first
        /// Update it falls back to the real time.
        /// </summary>
        public static DateTime GetCurrentTime(bool realTime = true)
        {
            if (realTime || !_frameTimeSet)
            {
                return DateTime.Now;
            }
            return _frameTime;
        }

        public static long GetCurrentTick(bool realTime = true)
        {
            return GetCurrentTime(realTime).Ticks;
        }

        /// <summary>
        /// Ticks from the given tick up to the real time now.
        /// </summary>
        public static long GetElaspedTick(long tick)
        {
            return GetCurrentTick() - tick;
        }

        /// <summary>
        /// Seconds from the given tick up to the real time now.
        /// </summary>
        public static float GetElaspedTime(long tick)
        {
            return TickToTime(GetElaspedTick(tick));
        }

        /// <summary>
        /// Converts ticks to seconds: TimeSpan.TicksPerSecond (10,000,000) ticks make 1.0.
        /// </summary>
        public static float TickToTime(long tick)
        {
            return (float)((double)tick / TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Sleeps for whatever is left of intervalMilliseconds since startTime, so a loop that
        /// calls this once per pass runs at most once per interval. Nothing is slept when the pass
        /// already took longer.
        /// </summary>
        public static void SleepIdleTime(DateTime startTime, int intervalMilliseconds)
        {
            var elapsed = (DateTime.Now - startTime).TotalMilliseconds;
            var remain = intervalMilliseconds - (int)elapsed;
            if (remain > 0)
            {
                Thread.Sleep(remain);
            }
        }
    }
}
