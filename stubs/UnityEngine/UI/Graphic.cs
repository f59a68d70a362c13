// Stand-in for UnityEngine.UI.Graphic (the engine is not available here): the base of the UI
// components that draw (Text, Image, RawImage). Nothing is drawn; the color and the renderer
// alpha that CrossFadeAlpha fades are kept, and raycastTarget decides whether
// EventSystem.RaycastAll can hit the graphic.
using System.Collections;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        float _rendererAlpha = 1f;
        Coroutine _fade;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        /// <summary>A UI graphic always sits on a RectTransform; a plain Transform is turned into one.</summary>
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();

        /// <summary>
        /// Fades the renderer alpha (which multiplies color, and is not color itself) to alpha over
        /// duration seconds. An inactive graphic, or a duration of 0, takes the alpha at once.
        /// </summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (_fade != null)
            {
                StopCoroutine(_fade);
                _fade = null;
            }

            if (duration <= 0f || !isActiveAndEnabled)
            {
                _rendererAlpha = alpha;
                return;
            }
            _fade = StartCoroutine(FadeAlpha(_rendererAlpha, alpha, duration, ignoreTimeScale));
        }

        IEnumerator FadeAlpha(float from, float to, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                _rendererAlpha = Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / duration));
                yield return null;
            }
            _fade = null;
        }
    }
}
