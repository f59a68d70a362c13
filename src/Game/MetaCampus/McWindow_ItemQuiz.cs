/*
 * Quiz window shown during an item evolution or reinforcement. It adds item icons, a progress bar
 * and a success panel to the base quiz. ShowQuizPopup runs the base setup, then loads the icon of
 * the item selected in the inventory window into both icon images. Update counts seconds from the
 * last enable and fills the bar over sixty seconds.
 */
using System;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
namespace Zensator.Game.MetaCampus
{
    public class McWindow_ItemQuiz : McWindow_Quiz
    {
        //################################################################################
        // Constants
        //################################################################################
        //################################################################################
        // Classes
        //################################################################################
        [Serializable] public class NItemSetting
        {
            public GameObject EvolutionRoot;
            public GameObject ReinforceRoot;
            public Image EvolutionIcon;
            public Image ReinforceIcon;

            public Image ProgressBar;
            public Text ProgressText;

            //################################################################################
            // Functions
            //################################################################################
        }

        /// <summary>
        /// Success panel; Root is hidden on each enable and shown by ShowSuccessPopup.
        /// </summary>
        [Serializable]
        public class NResultSetting
        {
            public GameObject Root;
            public Image Icon;
            public GameObject EvolutionSuccessText;
            public GameObject ReinforceSuccessText;

            //################################################################################
            // Functions
            //################################################################################
        }

        //################################################################################
        // Data Members
        //################################################################################
        public NItemSetting ItemSetting = new NItemSetting();
        public NResultSetting ResultSetting = new NResultSetting();

        //################################################################################
        // Properties
        //################################################################################
        //################################################################################
        // Functions
        //################################################################################
        public static McWindow_ItemQuiz Instance;

        /// <summary>
        /// Seconds counted up by Update. It is reset to zero each time the window is enabled.
        /// </summary>
        private float _timer;
        //--------------------------------------------------------------------------------
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }
        //--------------------------------------------------------------------------------
        public override void OnEnable()
        {
            base.OnEnable();
            // Runs after the base hides its answer popups, so the window always opens with no
            // result showing and the timer at zero.
            ResultSetting.Root.SetActive(false);
            _timer = 0f;
        }
        //--------------------------------------------------------------------------------
        public override async void ShowQuizPopup(JNetData_Quiz netQuiz, Action<string> resultCallback)
        {
            base.ShowQuizPopup(netQuiz, resultCallback);
            // The item comes from the inventory window's current selection, so an item has to be
            // selected before this popup opens.
            JNetData_Item netItem = McWindow_Inventory.Instance.SelectedNetdata;
            ItemSetting.EvolutionIcon.sprite = await JGuiHelper.LoadIconAsync(netItem.DataInfo.IconName);
            // Both images load the same icon name.
            ItemSetting.ReinforceIcon.sprite = await JGuiHelper.LoadIconAsync(netItem.DataInfo.IconName);
        }
        //--------------------------------------------------------------------------------
        public void ShowSuccessPopup()
        {
            ResultSetting.Root.SetActive(true);
        }
        //--------------------------------------------------------------------------------
        public void OnClick_CloseSuccessPopup()
        {
            ResultSetting.Root.SetActive(false);
        }
        //--------------------------------------------------------------------------------
        public void Update()
        {
            // Time.deltaTime is scaled time, so the timer slows or stops with Time.timeScale.
            _timer += Time.deltaTime;
            float total = 60.0f;
            // Fill is seconds divided by 60, capped at 1: 15 s gives 0.25, and from 60 s on the
            // bar stays full while the label keeps counting.
            float fillAmount = Mathf.Clamp01(_timer / total);
            ItemSetting.ProgressBar.fillAmount = fillAmount;
            // The label shows elapsed seconds rounded to a whole number.
            ItemSetting.ProgressText.text = string.Format("진화중...({0:0}초)", _timer);
        }
        //################################################################################
    }
}
