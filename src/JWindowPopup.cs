/*
 * Holds a popup's type and UI layer and forwards button clicks to the shared JPopupManager
 * instance, whose open, close and delete coroutines run on this component. The manager sets
 * PopupUILayer when it creates the popup, and for Layer popups CrossFadeAlpha fades the child
 * image named BG that the manager adds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator
{
    public class JWindowPopup : MonoBehaviour
    {
        [SerializeField]
        ePopupType _type;

        /// <summary>
        /// Stays -1 until the manager assigns a layer.
        /// </summary>
        private int _uiLayer = -1;

        public ePopupType PopupType { get { return _type; } set { _type = value; } }
        public int PopupUILayer { get { return _uiLayer; } set { _uiLayer = value; } }

        // 버튼 onclick() 에서 호출용
        public void OnClick_Enable()
        {
            StartCoroutine(JPopupManager._instance.EnablePopup(this));
        }

        public void OnClick_Disable()
        {
            StartCoroutine(JPopupManager._instance.DisablePopup(this));
        }

        public void OnClick_Destory()
        {
            StartCoroutine(JPopupManager._instance.DeletePopup(this));
        }

        public void CrossFadeAlpha(bool IsOn)
        {
            if (!PopupType.Equals(ePopupType.Layer)) return;
            Image o = null;
            Image[] images = GetComponentsInChildren<Image>();

            for (int i = 0; i < images.Length; i++)
            {
                // If several child images are named BG, the last one found is used.
                if (images[i].gameObject.name.Equals(@"BG"))
                {
                    o = images[i];
                }
            }

            if (!o)
            {
                return;
            }

            if (IsOn)
            {
                o.CrossFadeAlpha(1f, 0.5f, false);
            }
            else
            {
                o.CrossFadeAlpha(0f, 0.5f, false);
            }
        }
    }
}
