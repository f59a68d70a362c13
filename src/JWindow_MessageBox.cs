using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator
{
    /// <summary>
    /// Message with OK, or YES and NO, buttons; JWindowManager.ShowMessageBox makes one per
    /// message. Pressing a button closes the box and hands that button to the callback.
    /// </summary>
    public class JWindow_MessageBox : JWindow_base
    {
        [SerializeField]
        public Text MessageText;

        [SerializeField]
        public GameObject ButtonOK;
        [SerializeField]
        public GameObject ButtonYes;
        [SerializeField]
        public GameObject ButtonNo;

        private Action<eMessageBoxButton> _callback;

        /// <summary>
        /// eMessageBoxType.None shows no button at all, so such a box stays until code closes it.
        /// </summary>
        /// <summary>
        /// Shows a new message box through the window manager, with no answer awaited.
        /// </summary>
        public static void Open(eMessageBoxType type, string message, Action<eMessageBoxButton> callback = null)
        {
            JWindowManager.Instance.ShowMessageBox(type, message, callback);
        }

        public void SetMessage(eMessageBoxType type, string message, Action<eMessageBoxButton> callback)
        {
            MessageText.text = message;
            ButtonOK.SetActive(type == eMessageBoxType.OK);
            ButtonYes.SetActive(type == eMessageBoxType.YESNO);
            ButtonNo.SetActive(type == eMessageBoxType.YESNO);
            _callback = callback;
        }

        // Called from the buttons' onClick.
        public void OnClick_OK()
        {
            answer(eMessageBoxButton.OK);
        }

        public void OnClick_Yes()
        {
            answer(eMessageBoxButton.YES);
        }

        public void OnClick_No()
        {
            answer(eMessageBoxButton.NO);
        }

        /// <summary>
        /// The box is gone before the callback runs, and a second click finds no callback left, so
        /// each box answers once.
        /// </summary>
        private void answer(eMessageBoxButton button)
        {
            var callback = _callback;
            _callback = null;

            CloseWindow(true);
            callback?.Invoke(button);
        }
    }
}
