// Stand-in for DOTween's UI shortcuts (DG.Tweening.ShortcutExtensions46 and DOTweenModuleUI; the package is not
// available here): tweens of a RectTransform's anchored position and of a Text's text, written out one more
// character at a time (rich-text tags are written whole), and DOKill, which stops the tweens a component runs.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = Vector2.zero;
            return new Tweener(target, target, duration,
                () => start = target.anchoredPosition,
                t => target.anchoredPosition = start + (endValue - start) * t);
        }

        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            endValue = endValue ?? "";
            // With rich text, a tag is one step, so no half-written tag is ever shown. Split keeps the
            // tags it splits at, so the parts alternate text, tag, text, ...
            string[] parts = richTextEnabled
                ? Regex.Split(endValue, "(<[^>]*>)")
                : null;
            return new Tweener(target.transform, target, duration,
                () => { },
                t =>
                {
                    if (null == parts)
                    {
                        target.text = endValue.Substring(0, Mathf.Clamp(Mathf.RoundToInt(endValue.Length * t), 0, endValue.Length));
                        return;
                    }

                    int visible = 0;
                    for (int i = 0; i < parts.Length; i += 2)
                        visible += parts[i].Length;
                    int shown = Mathf.Clamp(Mathf.RoundToInt(visible * t), 0, visible);

                    var text = new System.Text.StringBuilder();
                    for (int i = 0; i < parts.Length; i++)
                    {
                        if (1 == i % 2)
                        {
                            text.Append(parts[i]);
                            continue;
                        }
                        int take = Mathf.Min(parts[i].Length, shown);
                        text.Append(parts[i], 0, take);
                        shown -= take;
                    }
                    target.text = text.ToString();
                });
        }

        /// <summary>
        /// Stops the tweens the component runs (DOText on a Text, DOAnchorPos on a RectTransform); with complete they are
        /// set to their end first. Returns how many were stopped.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTweenComponent.Kill(target, complete);
        }
    }
}
