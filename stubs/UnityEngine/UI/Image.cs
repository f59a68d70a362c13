// Stand-in for UnityEngine.UI.Image (the engine is not available here): a UI picture; its color and
// fades are those of Graphic, and nothing is drawn; the sprite and the fill amount are kept.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        // The stand-in's sprites carry no pixels, so an image with a sprite prefers the size it has.
        public float preferredWidth => sprite == null ? 0f : rectTransform.sizeDelta.x;
        public float preferredHeight => sprite == null ? 0f : rectTransform.sizeDelta.y;

        /// <summary>How much of a filled image shows, from 0 to 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
