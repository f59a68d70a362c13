/*
 * Lists easing curves in threes per family, In, Out then InOut, from Sine through Bounce, for
 * JUtil.GetEaseCurveValue.
 */
namespace Zensator.Game
{
    /// <summary>
    /// Easing curve of JUtil.GetEaseCurveValue (names as the action-script XML writes them).
    /// </summary>
    public enum eEaseCurveType
    {
        /// <summary>
        /// Only this member has an explicit value; the rest count up by one in listed order, so
        /// EaseInOutBounce is 29, and inserting or moving a member renumbers every member after it.
        /// </summary>
        EaseInSine = 0,
        EaseOutSine,
        EaseInOutSine,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseInOutCubic,
        EaseInQuart,
        EaseOutQuart,
        EaseInOutQuart,
        EaseInQuint,
        EaseOutQuint,
        EaseInOutQuint,
        EaseInExpo,
        EaseOutExpo,
        EaseInOutExpo,
        EaseInCric,
        EaseOutCric,
        EaseInOutCric,
        EaseInBack,
        EaseOutBack,
        EaseInOutBack,
        EaseInElastic,
        EaseOutElastic,
        EaseInOutElastic,
        EaseInBounce,
        EaseOutBounce,
        EaseInOutBounce,
    }
}
