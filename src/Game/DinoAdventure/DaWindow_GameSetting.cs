/*
 * Settings window with three tab pages: player summary, game options and learning stats, all read
 * from the shared JNetDataCenter client data. Choosing a tab shows only its page root and redraws
 * that page from the current data. Enabling the window always starts on the first tab. Option
 * changes reach the shared settings object only when ApplyGameSetting copies the slider and toggle
 * states back into it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    /// <summary>
    /// 게임설정창을 담당합니다.
    /// </summary>
    public class DaWindow_GameSetting : JWindow_base
    {
        public enum eTab
        {
            UserInfo, GameSetting, Learning, Max
        }

        [Serializable]
        public class NUserInfo
        {
            public Image Picture;
            public Text[] Infos;
        }

        [Serializable]
        public class NGameSetting
        {
            public Slider BGMSlider;
            public Slider EffectSlider;
            public Toggle Vibration;
            public Toggle[] GraphicOptions;
        }

        [Serializable]
        public class NLearning
        {
            public Image[] Values1;
            public Image[] Values2;
            public Text[] ValueTexts1;
            public Text[] ValueTexts2;
        }

        // 참조 -------------------------------------------
        public static DaWindow_GameSetting Instance;

        // 변수 -------------------------------------------
        private eTab _currentTab = eTab.UserInfo;

        /// <summary>
        /// Indexed by eTab value, so the roots must be in UserInfo, GameSetting, Learning order.
        /// </summary>
        public GameObject[] TabRoots = new GameObject[(int)eTab.Max];
        public NUserInfo UserInfo = new NUserInfo();
        public NGameSetting GameSetting = new NGameSetting();
        public NLearning Learning = new NLearning();
        public eTab CurrentTab => _currentTab;

        // 유니티 ----------------------------------------
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        // 기능 함수들 ------------------------------------
        public void OnEnable()
        {
            OnTab(0);
        }

        public void OnTab(int tab)
        {
            // The int is cast without a range check. A value with no page, such as 5, hides every
            // root and refreshes nothing.
            OnTab((eTab)tab);
        }
        public void OnTab(eTab tab)
        {
            _currentTab = tab;

            for (int i = 0; i < TabRoots.Length; ++i)
            {
                // A root is active only when its index equals the chosen tab, so for a tab within
                // the array only that page stays visible.
                TabRoots[i].SetActive(i == (int)tab);
            } // foreach

            switch (_currentTab)
            {
                case eTab.UserInfo: RefreshUserInfo(); break;
                case eTab.GameSetting: RefreshGameSetting(); break;
                case eTab.Learning: RefreshLearning(); break;
            }
        }

        public void RefreshUserInfo()
        {
            var netUser = JNetDataCenter.ClientInstance.NetUser;
            var netAvatar = JNetDataCenter.ClientInstance.NetMyAvatar;
            var netLearningState = JNetDataCenter.ClientInstance.NetLearningState;

            // The avatar picture comes synchronously from the preloaded icons, unlike the async
            // icon loads used by the other windows.
            UserInfo.Picture.sprite = DaAssetManager.GetPreloadIcon(netAvatar.DataInfo.Icon);
            UserInfo.Infos[0].text = $"{netAvatar.AvatarName}"; // 닉네임
            UserInfo.Infos[1].text = $"{netAvatar.Level}/100"; // 레벨
            // Learning values are summed and scaled by 100 against a total of 700. Values summing
            // to 3.5 show "350/700".
            UserInfo.Infos[2].text = $"{netLearningState.LearningValues.Sum() * 100}/700"; // 스탯합
            // The correct rates are averaged and scaled to a percent; an empty rate array shows
            // as 0%.
            UserInfo.Infos[3].text = $"{netLearningState.CorrectRates.DefaultIfEmpty().Average() * 100}%"; // 정답율
        }

        public void RefreshGameSetting()
        {
            JNetData_GameSetting netGameSetting = JNetDataCenter.ClientInstance.NetGameSetting;

            GameSetting.BGMSlider.value = netGameSetting.BgmVolumn;
            GameSetting.EffectSlider.value = netGameSetting.EffectVolumn;
            GameSetting.Vibration.isOn = netGameSetting.UsingVibration;
            // The stored quality is used directly as an array index, so it must lie within
            // GraphicOptions. This line only turns that toggle on and does not turn the others
            // off.
            GameSetting.GraphicOptions[netGameSetting.GraphicQuality].isOn = true;
        }

        public void ApplyGameSetting()
        {
            JNetData_GameSetting netGameSetting = JNetDataCenter.ClientInstance.NetGameSetting;

            // Copies the controls into the shared settings object. Nothing in this method sends or
            // saves that object.
            netGameSetting.BgmVolumn = GameSetting.BGMSlider.value;
            netGameSetting.EffectVolumn = GameSetting.EffectSlider.value;
            netGameSetting.UsingVibration = GameSetting.Vibration.isOn;
            // The index of the toggle that is on becomes the quality. RefreshGameSetting uses the
            // same index to check that toggle again.
            netGameSetting.GraphicQuality = GameSetting.GraphicOptions.FindIndex(m => m.isOn == true);
        }

        public void RefreshLearning()
        {
            JNetData_LearningState netLearningState = JNetDataCenter.ClientInstance.NetLearningState;

            // The loops run over the data arrays, so each UI array must be at least as long as its
            // data. A value of 0.42 fills 0.42 of the bar and reads "42/100".
            for (int i = 0; i < netLearningState.LearningValues.Length; ++i)
            {
                float value = netLearningState.LearningValues[i];
                Learning.Values1[i].fillAmount = value;
                Learning.ValueTexts1[i].text = $"{value * 100:0}/100";
            }
            for (int i = 0; i < netLearningState.CorrectRates.Length; ++i)
            {
                float value = netLearningState.CorrectRates[i];
                Learning.Values2[i].fillAmount = value;
                Learning.ValueTexts2[i].text = $"{value * 100:0}/100";
            }
        }
    }
}
