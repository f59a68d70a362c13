/*
 * Quiz window shown for item reinforcement. It extends the base quiz with the selected item's
 * icon, a timed progress bar and a success popup. The icon comes from DaWindow_Inventory's
 * selected item, so the inventory window must be awake and have an item chosen before a quiz is
 * shown. The inventory window opens the success popup after a correct answer, and the close button
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    /// <summary>
    /// 아이템 강화 퀴즈창을 담당합니다.
    /// </summary>
    public class DaWindow_ItemReinforceQuiz : DaWindow_Quiz
    {
        [System.Serializable]
        public class NItemReinforceSetting
        {
            public Image         Icon;
            public Image         ProgressBar;
            public Text          ProgressText;
            public GameObject    SuccessPopup;
        }

        // 참조 -------------------------------------------
        public static DaWindow_ItemReinforceQuiz Instance;

        // 변수 -------------------------------------------
        public NItemReinforceSetting  ItemReinforceSetting = new NItemReinforceSetting();

        private float                 _timer = 0f;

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

        public override async void ShowQuizPopup(JNetData_Quiz netQuiz, System.Action<string> resultCallback)
        {
            // The base fills and opens the quiz before the icon loads, so the question is visible
            // while the icon is still loading.
            base.ShowQuizPopup(netQuiz, resultCallback);

            JNetData_Item netItem = DaWindow_Inventory.Instance.SelectedNetdata;
            ItemReinforceSetting.Icon.sprite = await JGuiHelper.LoadIconAsync(netItem.DataInfo.IconName);
        }

        public void ShowSuccessPopup()
        {
            ItemReinforceSetting.SuccessPopup.SetActive(true);
        }
        public void OnClick_CloseSuccessPopup()
        {
            ItemReinforceSetting.SuccessPopup.SetActive(false);
        }

        public void Update()
        {
            _timer += Time.deltaTime;

            float limit = 60f;
            // The bar fills over 60 seconds and then stays full; the timer starts again at each
            // opening.
            float progress = Mathf.Clamp01(_timer/limit);
            // At 15 seconds the bar is at 0.25 and the label reads 15.
            ItemReinforceSetting.ProgressBar.fillAmount = progress;
            ItemReinforceSetting.ProgressText.text = $"진화중...({_timer:0}초)";
        }
    }
}
