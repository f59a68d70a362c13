/*
 * Drives a three-tab profile window (user info, game settings, learning progress) whose contents
 * are read from the shared JNetDataCenter.ClientInstance data each time a tab is shown. OnTab is
 * the single entry point: it records the tab, activates only the matching entry of TabRoots and
 * calls the matching Refresh method. OnEnable routes through OnTab, so the window always reopens
 * on the user-info tab. ApplyGameSetting is the reverse of RefreshGameSetting, copying slider and
 * toggle values back into the shared setting object, and Awake publishes the component through the
 * static Instance.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
    public class McWindow_GameSetting : JWindow_base
    {
        #region records about UI
        [Serializable]
        public class NUserInfo
        {
            public Image Picture;
            public Image ExpBar;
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
        /// <summary>
        /// Sized by eTab.Max so element i is the root for eTab value i; OnTab relies on that order
        /// when it compares indices with the chosen tab.
        /// </summary>
        public GameObject[] TabRoots = new GameObject[(int)eTab.Max];
        public NUserInfo UserInfo = new NUserInfo();
        public NGameSetting GameSetting = new NGameSetting();
        public NLearning Learning = new NLearning();
        #endregion

        /// <summary>
        /// Assigned in Awake, so it refers to the most recently awakened window and stays null
        /// before any window has awakened.
        /// </summary>
        public static McWindow_GameSetting Instance = null;

        public enum eTab
        {
            UserInfo,
            GameSetting,
            Learning,
            Max
        }

        private eTab _currentTab = eTab.UserInfo;
        public eTab CurrentTab => _currentTab;

        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }

        public void OnEnable()
        {
            OnTab(eTab.UserInfo);
        }

        public void OnTab_UserInfo(bool active)
        {
            if (active)
                OnTab(eTab.UserInfo);
        }

        public void OnTab_GameSetting(bool active)
        {
            if (active)
                OnTab(eTab.GameSetting);
        }

        public void OnTab(eTab tab)
        {
            _currentTab = tab;
            // Every root except the chosen one is deactivated, e.g. selecting Learning (value 2)
            // leaves only TabRoots[2] active.
            for (int i = 0; i < TabRoots.Length; ++i)
                TabRoots[i].SetActive(i == (int)tab);

            switch (_currentTab)
            {
                case eTab.UserInfo:
                    RefreshUserInfo();
                    break;
                case eTab.GameSetting:
                    RefreshGameSetting();
                    break;
                case eTab.Learning:
                    RefreshLearning();
                    break;
            }
        }

        public void RefreshUserInfo()
        {
            var netUser = JNetDataCenter.ClientInstance.NetUser;
            var netSchool = JNetDataCenter.ClientInstance.NetSchoolClass;
            var netAvatar = JNetDataCenter.ClientInstance.NetMyAvatar;
            var netState = JNetDataCenter.ClientInstance.NetLearningState;
            UserInfo.Picture.sprite = McAssetManager.GetPreloadIcon(netAvatar.DataInfo.Icon);
            UserInfo.Infos[0].text = string.Format("{0}", netAvatar.AvatarName);
            UserInfo.Infos[1].text = string.Format("{0}학년 {1}반", netSchool.Grade, netSchool.Class1);
            UserInfo.Infos[2].text = string.Format("{0}/{1}", netAvatar.Exp, netAvatar.MaxExp);
            // The sum of LearningValues is scaled by 100 and shown against a fixed 700, e.g.
            // values summing to 3.5 show "350/700".
            UserInfo.Infos[3].text = string.Format("{0}/700", netState.LearningValues.Sum() * 100);
            // An empty CorrectRates array shows "0%".
            UserInfo.Infos[4].text = string.Format("{0}%", netState.CorrectRates.DefaultIfEmpty().Average() * 100);
            // Float division gives the bar's 0 to 1 fill, e.g. Exp 30 of MaxExp 120 fills 0.25; a
            // MaxExp of 0 yields infinity or NaN rather than throwing.
            UserInfo.ExpBar.fillAmount = (float)netAvatar.Exp / (float)netAvatar.MaxExp;
        }

        public void RefreshGameSetting()
        {
            var netSetting = JNetDataCenter.ClientInstance.NetGameSetting;
            GameSetting.BGMSlider.value = netSetting.BgmVolumn;
            GameSetting.EffectSlider.value = netSetting.EffectVolumn;
            GameSetting.Vibration.isOn = netSetting.UsingVibration;
            // GraphicQuality is used directly as an index into GraphicOptions, so it must lie
            // within the array; only the matching toggle is switched on here.
            GameSetting.GraphicOptions[netSetting.GraphicQuality].isOn = true;
        }

        public void ApplyGameSetting()
        {
            // Writes into the shared setting object, so the new values are seen by any other code
            // that reads NetGameSetting.
            var setting = JNetDataCenter.ClientInstance.NetGameSetting;
            setting.BgmVolumn = GameSetting.BGMSlider.value;
            setting.EffectVolumn = GameSetting.EffectSlider.value;
            setting.UsingVibration = GameSetting.Vibration.isOn;
            // Stores the position of the first toggle that is on, the same index that
            // RefreshGameSetting reads back.
            setting.GraphicQuality = GameSetting.GraphicOptions.FindIndex((m) => m.isOn);
        }

        public void RefreshLearning()
        {
            var netState = JNetDataCenter.ClientInstance.NetLearningState;
            // Values1 and ValueTexts1 are indexed by the data's length, so they need at least as
            // many entries as LearningValues; the second loop has the same requirement for
            // CorrectRates.
            for (int i = 0; i < netState.LearningValues.Length; ++i)
            {
                float percent = netState.LearningValues[i];
                Learning.Values1[i].fillAmount = percent;
                // The 0 format rounds to a whole number, e.g. 0.456 shows "46/100".
                Learning.ValueTexts1[i].text = string.Format("{0:0}/100", percent * 100);
            }
            for (int i = 0; i < netState.CorrectRates.Length; ++i)
            {
                float percent = netState.CorrectRates[i];
                Learning.Values2[i].fillAmount = percent;
                Learning.ValueTexts2[i].text = string.Format("{0:0}/100", percent * 100);
            }
        }
    }
}
