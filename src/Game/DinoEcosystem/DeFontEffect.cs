/*
 * Shows a floating number that drifts upward and fades out over its last second before destroying
 * itself. Init places and formats it and sets the lifetime; each FixedUpdate counts the lifetime
 * down and scales both text and outline alpha from it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeFontEffect : JEffect
    {
        public Text Font;
        public Outline Outline;

        public void Init(Vector3 pos, float value)
        {
            Vector3 rand = JUtil.RandomVector3(0.2f);
            // The random jitter is shifted 0.4 to the right and flattened to z = 0.
            rand.x += 0.4f;
            rand.z = 0f;

            transform.position = pos + rand;
            // Negative values show as "- 3" and others as "+ 3", so zero shows as "+ 0".
            Font.text = (value < 0) ? "- " + Math.Abs(value) : "+ " + value;

            _playTime = AutoDestroyTime;
        }

        public override void FixedUpdate()
        {
            _playTime -= Time.fixedDeltaTime;

            // The input is clamped to 1, so alpha stays fixed while more than a second of life
            // remains and only the final second fades.
            float alpha = JUtil.GetEaseCurveValue(eEaseCurveType.EaseOutQuart, Mathf.Min(_playTime, 1f), 1f, 0f);

            // Upward speed grows as alpha drops, so the text speeds up while it fades.
            transform.position += Time.fixedDeltaTime * (1f - alpha) * Vector3.up;
            if (alpha <= 0f)
            {
                // Returns right after destroying, so the colors are not touched again.
                Destroy();
                return;
            }

            Color color;
            color = Font.color;
            color.a = alpha;
            Font.color = color;

            color = Outline.effectColor;
            color.a = alpha;
            Outline.effectColor = color;
        }

        public override void SetParent(Transform parent)
        {
            gameObject.transform.SetParent(parent, false);
        }
    }
}
