// Stand-in for UnityEngine's QualitySettings (the engine is not available here): the quality levels of a new project,
// lowest first, and the one in use. Nothing is drawn, so a level changes nothing else.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int s_level = 5;

        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static int GetQualityLevel() => s_level;

        /// <summary>Sets the level, kept within the levels there are.</summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            s_level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }
}
