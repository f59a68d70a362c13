/*
 * Quiz window shown during evolution. It keeps the base quiz behavior unchanged and adds a
 * progress bar and an elapsed-seconds label. Update advances a timer by the frame time and redraws
 * both widgets every frame. The question, answers and result callback are handled entirely by the
 * base window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    /// <summary>
    /// 진화 퀴즈창을 담당합니다.
    /// </summary>
    public class DaWindow_EvolutionQuiz : DaWindow_Quiz
    {
        [System.Serializable]
        public class NEvolutionSetting
        {
            public Image[]       Pictures       = new Image[2];
            public Image         ProgressBar;
            public Text          ProgressText;
        }

        // 참조 -------------------------------------------
        public static DaWindow_EvolutionQuiz Instance;

        // 변수 -------------------------------------------
        public NEvolutionSetting EvolutionSetting = new NEvolutionSetting();

        private float _timer = 0f;

        // 유니티 ----------------------------------------
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public override void OnEnable()
        {
            base.OnEnable();
            _timer = 0f;
        }

        public override void ShowQuizPopup(JNetData_Quiz netQuiz, System.Action<string> resultCallback)
        {
            base.ShowQuizPopup(netQuiz, resultCallback);
        }

        public void Update()
        {
            // The timer counts from the window's opening; a reopened window starts again at 0.
            _timer += Time.deltaTime;

            float limit = 60f;
            // The bar is full at 60 seconds: at 45 seconds it is 0.75, and at 90 seconds it is
            // clamped to 1 while the label keeps counting. The label rounds the elapsed time, so
            // 12.6 seconds reads 13.
            float progress = Mathf.Clamp01(_timer / limit);
            EvolutionSetting.ProgressBar.fillAmount = progress;
            EvolutionSetting.ProgressText.text = $"진화중...({_timer:0}초)";
        }
    }
}
