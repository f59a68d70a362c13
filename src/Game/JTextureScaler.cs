/*
 * Sets sprite transform scales, either uniformly or as a width-by-length stretch, for single
 * renderers or arrays; indicators call it whenever their size changes.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JTextureScaler
    {
        public static void Resize(SpriteRenderer sprite_renderer, float scale)
        {
            if (sprite_renderer != null)
            {
                sprite_renderer.transform.localScale = Vector3.one * scale;
            }
        }

        public static void Resize(SpriteRenderer sprite_renderer, eScalingType scaling, float scale, float width)
        {
            // eScalingType.None leaves the transform untouched.
            if (sprite_renderer != null && scaling != eScalingType.None)
            {
                Vector3 _targetDimensions = Vector3.one;

                if (scaling == eScalingType.LengthOnly)
                {
                    // LengthOnly puts width on X and length on Y and keeps Z at 1: width 2 and
                    // scale 7 give (2, 7, 1).
                    _targetDimensions.x *= width;
                    _targetDimensions.y *= scale;
                    sprite_renderer.transform.localScale = _targetDimensions;
                }
                else
                {
                    // Any other type scales all three axes by scale and ignores width: scale 7
                    // gives (7, 7, 7).
                    sprite_renderer.transform.localScale = _targetDimensions * scale;
                }
            }
        }

        public static void Resize(SpriteRenderer[] sprite_renderer, eScalingType scaling, float scale, float width)
        {
            if (sprite_renderer != null)
            {
                // A null array is skipped; null entries are skipped by the single-renderer
                // overload.
                sprite_renderer.ForEach(r => Resize(r, scaling, scale, width));
            }
        }

        public static void Resize(SpriteRenderer[] sprite_renderer, float scale)
        {
            // Unlike the overload above, this one does not check the array for null.
            foreach (var r in sprite_renderer)
            {
                Resize(r, scale);
            }
        }
    }
}
