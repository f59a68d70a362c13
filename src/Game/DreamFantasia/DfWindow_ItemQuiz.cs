/*
 * Extends the quiz window for item evolution. It shows the inventory's selected item icon in both
 * the evolution image and the reinforce image, a progress bar, and a success popup. Each enable
 * resets the timer and hides the success popup. Each frame, Update advances the timer and fills
 * the bar over a fixed 60 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_ItemQuiz : DfWindow_Quiz
    {
        [System.Serializable]
        public class NItemSetting
        {
            public GameObject EvolutionRoot;
            public GameObject ReinforceRoot;
            public Image EvolutionIcon;
            public Image ReinforceIcon;
            public Image ProgressBar;
            public Text ProgressText;
        }

        [System.Serializable]
        public class NResultSetting
        {
            public GameObject Root;
            public Image Icon;
            public GameObject EvolutionSuccessText;
            public GameObject ReinforceSuccessText;
        }

        [SerializeField] public NItemSetting ItemSetting = new();
        [SerializeField] public NResultSetting ResultSetting = new();

        public static DfWindow_ItemQuiz Instance;

        /// <summary>
        /// The timer is reset on each enable and keeps counting past the duration.
        /// </summary>
        private float _timer;

        public override void Awake() 
        {
            base.Awake();

            Instance = this;
        }

        public override void OnEnable()
        {
            base.OnEnable();
            _timer = 0.0f;
            ResultSetting.Root.SetActive(false);
        }

        /// <summary>
        /// This runs as async void: the base popup is filled at once, and the icons arrive after
        /// loading, so callers can't await them.
        /// </summary>
        public override async void ShowQuizPopup(JNetData_Quiz netQuiz, System.Action<string> resultCallback)
        {
            base.ShowQuizPopup(netQuiz, resultCallback);

            // The item comes from the inventory window's current selection, so one must be
            // selected before the quiz opens.
            JNetData_Item netItem = DfWindow_Inventory.Instance.SelectedNetdata;
            ItemSetting.EvolutionIcon.sprite = await JGuiHelper.LoadIconAsync(netItem.DataInfo.IconName);
            ItemSetting.ReinforceIcon.sprite = await JGuiHelper.LoadIconAsync(netItem.DataInfo.IconName);
        }

        public void ShowSuccessPopup()
        {
            ResultSetting.Root.SetActive(true);
        }

        public void OnClick_CloseSuccessPopup()
        {
            ResultSetting.Root.SetActive(false);
        }

        public void Update()
        {
            _timer += Time.deltaTime;

            float duration = 60.0f;
            // At 30 seconds the bar is at 0.5. From 60 seconds on it stays full.
            float percent = Mathf.Clamp01(_timer / duration);
            ItemSetting.ProgressBar.fillAmount = percent;
            // Seconds are rounded, so a timer of 29.6 shows 30.
            ItemSetting.ProgressText.text = string.Format("진화중...({0:0}초)", _timer);
        }
    }
}
