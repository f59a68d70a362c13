/*
 * Loading window that stores itself in a static Instance on Awake, resets its slider and
 * percentage text on enable, and shows progress given as a fraction.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator
{
    public class JWindow_Loading : JWindow_base
    {
        public static JWindow_Loading Instance;

        [SerializeField]
        public Slider LoadingSlider;

        [SerializeField]
        public Text LoadingPercent;

        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }
        public void OnEnable()
        {
            LoadingSlider.value = 0;
            LoadingPercent.text = "0 %";
        }

        public void SetProgress(float progress)
        {
            LoadingSlider.value = progress;
            // A progress of 0.456 displays as "46 %".
            LoadingPercent.text = string.Format("{0:0} %", progress * 100);
        }
    }
}
