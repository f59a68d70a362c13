/*
 * Debug window that exposes itself through the static Instance set in Awake. While ShowFPS is set,
 * it writes a smoothed frame rate into a text label every frame.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Zensator.Game.DinoAdventure
{
    /// 디버그 창
    public class DaWindow_Debug : JWindow_base
    {
        [System.Serializable]
        public class NSetting
        {
            public Text             Game_FPS;
            public bool             ShowFPS = true;
        }


        public NSetting             Setting = new NSetting();
        public static               DaWindow_Debug Instance;




        //------------------------------ Method ------------------------------
        float       _deltaTime;

        public override void        Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void                 Update()
        {
            updateFPS();
        }

        protected void              updateFPS()
        {
            if (Setting.ShowFPS == false)
                return;

            // Exponential moving average of the unscaled frame time with weight 0.1, so
            // Time.timeScale has no effect on it. For example, an average of 0.016 s and a 0.026 s
            // frame give 0.017 s, shown as "FPS: 58.8". The average starts at 0, so the first
            // frames read high.
            _deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;
            float fps = 1.0f / _deltaTime;
            Setting.Game_FPS.text = string.Format("FPS: {0:0.0}", fps);
        }

    }
}
