// Stand-in for UnityEngine's Time (the engine is not available here): frame times kept by the frame loop (EngineLoop).
// Fixed steps of fixedDeltaTime follow the scaled time; inside one, deltaTime is fixedDeltaTime, as in the engine.
namespace UnityEngine
{
    public static class Time
    {
        static float s_timeScale = 1f;
        static float s_fixedTime;
        static float s_frameDeltaTime;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal const float maximumDeltaTime = 0.3333333f;

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void BeginFrame(float unscaledDelta)
        {
            frameCount++;
            unscaledDeltaTime = unscaledDelta;
            deltaTime = unscaledDelta * s_timeScale;
            time += deltaTime;
        }

        /// <summary>Starts the next fixed step if one fell due by the current time; false when none is left this frame.</summary>
        internal static bool BeginFixedStep()
        {
            if (fixedDeltaTime <= 0f || s_fixedTime + fixedDeltaTime > time + 1E-05f) return false;
            s_fixedTime += fixedDeltaTime;
            s_frameDeltaTime = deltaTime;
            deltaTime = fixedDeltaTime;
            return true;
        }

        internal static void EndFixedStep() => deltaTime = s_frameDeltaTime;

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = s_fixedTime = 0f;
            frameCount = 0;
            s_timeScale = 1f;
        }
    }
}
