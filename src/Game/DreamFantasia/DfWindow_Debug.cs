/*
 * A debug window that registers itself as the static Instance. Each frame while ShowFPS is on, it
 * writes a smoothed frame rate into the FPS text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_Debug : JWindow_base
    {
        static public DfWindow_Debug Instance;

        [Serializable]
        public class NSetting
        {
            public Text Game_FPS;
            public bool ShowFPS = true;
        }
        public NSetting Setting = new NSetting();

        private float _deltaTime = 0.0f;

        #region JWindow_base
        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }
        #endregion

        #region MonoBehaviour
        public void Update()
        {
            updateFPS();
        }
        #endregion

        #region 
        protected void updateFPS()
        {
            if (Setting.ShowFPS == false) return;

            // This is a moving average with weight 0.1. At a steady 0.02 s frame it settles near
            // 0.02 and the text reads FPS: 50.0, but the first such frame reads 500.0 because the
            // average starts at zero. Unscaled time keeps the reading independent of
            // Time.timeScale.
            _deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;

            Setting.Game_FPS.text = string.Format("FPS: {0:0.0}", 1.0f / _deltaTime);
        }
        #endregion
    }
}
