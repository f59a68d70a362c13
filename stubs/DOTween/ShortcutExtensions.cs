// Stand-in for DOTween's Transform shortcuts (DG.Tweening.ShortcutExtensions; the package is not
// available here). Each call starts a tween that the DOTween updater moves over its duration, on
// the engine's frame loop: moves and paths use DOTween's default OutQuad ease, punch and shake end
// back at the start position.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>DOTween's default ease.</summary>
        static float OutQuad(float t)
        {
            return -t * (t - 2f);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration,
                () => start = target.localPosition,
                t => target.localPosition = Vector3.LerpUnclamped(start, endValue, OutQuad(t)));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration,
                () => start = target.localScale,
                t => target.localScale = Vector3.LerpUnclamped(start, endValue, OutQuad(t)));
        }

        /// <summary>
        /// Moves to endValue while making numJumps hops, each rising jumpPower above the straight
        /// line and landing back on it.
        /// </summary>
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            if (numJumps < 1) numJumps = 1;
            Vector3 start = Vector3.zero;
            return new Sequence(target, duration,
                () => start = target.localPosition,
                t =>
                {
                    Vector3 pos = Vector3.LerpUnclamped(start, endValue, t);
                    // Position inside the current hop, 0..1; the last hop ends exactly on 1.
                    float hop = t >= 1f ? 1f : (t * numJumps) % 1f;
                    pos.y += jumpPower * 4f * hop * (1f - hop);
                    target.localPosition = pos;
                });
        }

        /// <summary>Moves from the current position through each point of path in turn.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            var points = new List<Vector3>();
            var lengths = new List<float>();
            float total = 0f;
            return new Tweener(target, duration,
                () =>
                {
                    points.Add(target.localPosition);
                    points.AddRange(path);
                    for (int i = 0; i + 1 < points.Count; ++i)
                    {
                        float length = Vector3.Distance(points[i], points[i + 1]);
                        lengths.Add(length);
                        total += length;
                    }
                },
                t => target.localPosition = PathPoint(points, lengths, total, pathType, OutQuad(t)));
        }

        /// <summary>The point a fraction t of the way along the path, segments weighted by their length.</summary>
        static Vector3 PathPoint(List<Vector3> points, List<float> lengths, float total, PathType pathType, float t)
        {
            if (lengths.Count == 0)
                return points[0];
            if (t >= 1f || total <= 0f)
                return points[points.Count - 1];

            float distance = t * total;
            int seg = 0;
            while (seg < lengths.Count - 1 && distance > lengths[seg])
            {
                distance -= lengths[seg];
                ++seg;
            }
            float u = lengths[seg] > 0f ? distance / lengths[seg] : 0f;

            Vector3 p1 = points[seg];
            Vector3 p2 = points[seg + 1];
            if (pathType == PathType.Linear)
                return Vector3.LerpUnclamped(p1, p2, u);

            // Catmull-Rom; the first and last points stand in for the missing outer neighbours.
            Vector3 p0 = seg > 0 ? points[seg - 1] : p1;
            Vector3 p3 = seg + 2 < points.Count ? points[seg + 2] : p2;
            float u2 = u * u;
            float u3 = u2 * u;
            return 0.5f * ((2f * p1)
                           + (p2 - p0) * u
                           + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2
                           + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion startRotation = Quaternion.identity;
            Vector3 startEuler = Vector3.zero;
            Quaternion endRotation = Quaternion.Euler(endValue);
            return new Tweener(target, duration,
                () =>
                {
                    startRotation = target.localRotation;
                    startEuler = target.localEulerAngles;
                },
                t =>
                {
                    if (mode == RotateMode.FastBeyond360)
                        target.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(startEuler, endValue, OutQuad(t)));
                    else
                        target.localRotation = Quaternion.Slerp(startRotation, endRotation, OutQuad(t));
                });
        }

        /// <summary>
        /// Pushes the position towards punch and lets it swing back vibrato times, the swing dying
        /// out over the duration; elasticity scales how far it swings past the start.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration,
                () => start = target.localPosition,
                t =>
                {
                    float wave = Mathf.Sin(t * vibrato * Mathf.PI);
                    if (wave < 0f) wave *= elasticity;
                    target.localPosition = start + punch * (wave * (1f - t));
                });
        }

        /// <summary>
        /// Shakes the position to random points within strength of the start, about vibrato a
        /// second, the shake fading out to the start position.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10)
        {
            Vector3 start = Vector3.zero;
            int count = Mathf.Max(2, Mathf.RoundToInt(vibrato * duration));
            var offsets = new Vector3[count + 1];
            return new Tweener(target, duration,
                () =>
                {
                    start = target.localPosition;
                    for (int i = 0; i < count; ++i)
                    {
                        float fade = 1f - (float)i / count;
                        offsets[i] = new Vector3(Random.Range(-strength, strength),
                                                 Random.Range(-strength, strength),
                                                 Random.Range(-strength, strength)) * fade;
                    }
                    offsets[count] = Vector3.zero;
                },
                t =>
                {
                    float f = t * count;
                    int i = Mathf.Min((int)f, count - 1);
                    target.localPosition = start + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], f - i);
                });
        }
    }
}
