/*
 * Drag preview window: SetData shows the icon only for a non-null sprite and the text only when
 * non-empty, hiding each part otherwise so earlier content never lingers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JWindow_DragInfo : JWindow_base
    {
        public Image ImageIcon;
        public Text TextInfo;

        public virtual void SetData(Sprite sprite, string text)
        {
            ImageIcon.gameObject.SetActive(sprite != null);
            if (sprite != null)
                ImageIcon.sprite = sprite;

            TextInfo.gameObject.SetActive(!string.IsNullOrEmpty(text));
            if (TextInfo.gameObject.activeSelf)
                TextInfo.text = text;

        }
    }
}
