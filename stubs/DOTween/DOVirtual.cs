// Stand-in for DOTween's DOVirtual (DG.Tweening; the package is not available here): EasedValue
// gives the value between from and to at a point 0..1 of a tween's life, shaped by an ease curve
// (Robert Penner's easing equations, with DOTween's default overshoot 1.70158 for Back and
// Elastic and its default elastic period). Points outside 0..1 are not clamped.
using System;

namespace DG.Tweening
{
    public static class DOVirtual
    {
        const float Overshoot = 1.70158f;
        const float PiOver2 = (float)(Math.PI * 0.5);
        const float TwoPi = (float)(Math.PI * 2.0);

        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * Evaluate(easeType, lifetimePercentage);
        }

        /// <summary>The eased position, 0 at t = 0 and 1 at t = 1.</summary>
        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * PiOver2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * PiOver2);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -0.5f * ((2f * t - 1f) * (2f * t - 3f) - 1f);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return Pow(t - 1f, 3) + 1f;
                case Ease.InOutCubic:
                    return t < 0.5f ? 0.5f * Pow(2f * t, 3) : 0.5f * (Pow(2f * t - 2f, 3) + 2f);
                case Ease.InQuart:
                    return Pow(t, 4);
                case Ease.OutQuart:
                    return 1f - Pow(t - 1f, 4);
                case Ease.InOutQuart:
                    return t < 0.5f ? 0.5f * Pow(2f * t, 4) : -0.5f * (Pow(2f * t - 2f, 4) - 2f);
                case Ease.InQuint:
                    return Pow(t, 5);
                case Ease.OutQuint:
                    return Pow(t - 1f, 5) + 1f;
                case Ease.InOutQuint:
                    return t < 0.5f ? 0.5f * Pow(2f * t, 5) : 0.5f * (Pow(2f * t - 2f, 5) + 2f);
                case Ease.InExpo:
                    return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo:
                    return t == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t == 0f) return 0f;
                    if (t == 1f) return 1f;
                    return t < 0.5f
                        ? 0.5f * (float)Math.Pow(2, 10 * (2f * t - 1f))
                        : 0.5f * (2f - (float)Math.Pow(2, -10 * (2f * t - 1f)));
                case Ease.InCirc:
                    return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? -0.5f * ((float)Math.Sqrt(1f - 4f * t * t) - 1f)
                        : 0.5f * ((float)Math.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
                case Ease.InElastic:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    return -ElasticWave(10f * (t - 1f), t - 1f, 0.3f);
                case Ease.OutElastic:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    return ElasticWave(-10f * t, t, 0.3f) + 1f;
                case Ease.InOutElastic:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    // Each half runs in half the time, with a period 1.5 times as long.
                    t = 2f * t - 1f;
                    return t < 0f
                        ? -0.5f * ElasticWave(10f * t, t, 0.45f)
                        : 0.5f * ElasticWave(-10f * t, t, 0.45f) + 1f;
                case Ease.InBack:
                    return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutBack:
                {
                    float s = Overshoot * 1.525f;
                    t *= 2f;
                    if (t < 1f)
                        return 0.5f * (t * t * ((s + 1f) * t - s));
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                }
                case Ease.InBounce:
                    return 1f - OutBounce(1f - t);
                case Ease.OutBounce:
                    return OutBounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2f * t)) : 0.5f * OutBounce(2f * t - 1f) + 0.5f;
                default:
                    // Unset and OutQuad: DOTween's default ease.
                    return -t * (t - 2f);
            }
        }

        static float Pow(float x, int n)
        {
            float r = 1f;
            for (int i = 0; i < n; ++i)
                r *= x;
            return r;
        }

        /// <summary>Four bounces of falling height, the last one landing on 1.</summary>
        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f)
                return 7.5625f * t * t;
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        /// <summary>
        /// The elastic swing: amplitude Overshoot (above 1) scaled by 2^exponent, a sine of the
        /// given period whose phase shift makes the ease start at 0 and end at 1.
        /// </summary>
        static float ElasticWave(float exponent, float t, float period)
        {
            float s = period / TwoPi * (float)Math.Asin(1f / Overshoot);
            return Overshoot * (float)Math.Pow(2, exponent) * (float)Math.Sin((t - s) * TwoPi / period);
        }
    }
}
