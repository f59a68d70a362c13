/*
 * Turns a portion of a maximum into a ratio clamped to [0, 1], either kept on an instance
 * alongside the raw ratio or returned directly.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JNormalize
    {
        public float Portion;
        public float Max;
        public float Factor;
        public float Value;

        public JNormalize(float portion, float max)
        {
            Portion = portion;
            Max = max;
            Factor = Portion / Max;
            // Factor stays unclamped: portion 30 of max 40 gives 0.75 for both, and 50 of 40 gives
            // Factor 1.25 but Value 1.
            Value = Mathf.Clamp(Factor, 0, 1);
        }

        public static float GetValue(float portion, float max)
        {
            return Mathf.Clamp(portion / max, 0, 1);
        }
    }
}
