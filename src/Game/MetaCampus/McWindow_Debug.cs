/*
 * Debug overlay that shows a smoothed frame rate. Update calls updateFPS every frame. When ShowFPS
 * is on, updateFPS blends the latest unscaled frame time into a running average and writes its
 * inverse to the text.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
namespace Zensator.Game.MetaCampus
{
    public class McWindow_Debug : JWindow_base
    {
        //################################################################################
        // Constants
        //################################################################################
        //################################################################################
        // Classes
        //################################################################################
        [System.Serializable] public class NSetting
        {
            public Text Game_FPS;
            public bool ShowFPS = true;
            //################################################################################
            // Functions
            //################################################################################
        }
        //################################################################################
        // Data Members
        //################################################################################
        public NSetting Setting = new NSetting();
        //################################################################################
        // Properties
        //################################################################################
        //################################################################################
        // Functions
        //################################################################################
        public static McWindow_Debug Instance;

        /// <summary>
        /// Running average of the unscaled frame time in seconds; starts at 0 and changes only
        /// while ShowFPS is on.
        /// </summary>
        float _deltaTime = 0.0f;
        //--------------------------------------------------------------------------------
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }
        //--------------------------------------------------------------------------------
        public void Update()
        {
            updateFPS();
        }
        //--------------------------------------------------------------------------------
        protected void updateFPS()
        {
            if (Setting.ShowFPS)
            {
                // Exponential moving average: each frame moves the average 10% toward the new
                // frame time. For example, an average of 0.020 and a frame of 0.030 give 0.021.
                // Unscaled time keeps the rate correct when Time.timeScale changes.
                _deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;

                // Shows 1 divided by the average, so 0.021 s reads as FPS: 47.6. On the first
                // frame the average is a tenth of the frame time, so the value starts high and
                // settles over later frames.
                Setting.Game_FPS.text = string.Format("FPS: {0:0.0}", (1.0f / _deltaTime));
            }
        }
        //################################################################################
    }
}
