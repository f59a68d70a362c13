/*
 * Runs a three-tab settings window: a user profile, the audio, vibration and graphics settings,
 * and the learning progress bars. Selecting a tab activates only that tab's root and refreshes its
 * content from the client data center, so each visit shows current values. RefreshGameSetting
 * copies the stored settings into the controls. ApplyGameSetting does the reverse and writes the
 * control values back into the same settings object. Enabling the window always opens the
 * user-info tab.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Zensator.Game.DreamFantasia
{
    /// <summary>
    /// GameSetting 윈도우에 표시하는 유저정보.
    /// [UserInfo]
    ///   /프로필 사진
    ///   /MyAvatar 정보 Name, Level
    ///   /소속 학년, Class
    ///   / EXP ProgressBar
    /// </summary>

    public class DfWindow_GameSetting : JWindow_base
    {
        [System.Serializable]
        public class NUserInfo
        {
            public Image        Picture;
            public Image        ExpBar;
            /// <summary>
            /// The five entries are, in order: name, grade and class, experience, learning total
            /// and average correct rate.
            /// </summary>
            public Text[]       Infos;
        }
        [System.Serializable]
        public class NGameSetting
        {
            public Slider       BGMSlider;        
            public Slider       EffectSlider;     
            public Toggle       Vibration;        // Toggle to on/off Vibration
            /// <summary>
            /// The position of a toggle in this array is the GraphicQuality value it stands for, in
            /// both directions.
            /// </summary>
            public Toggle[]     GraphicOptions;   // optional: high, Low    
        }

        [System.Serializable]
        public class NLearning
        {
            /// <summary>
            /// Values1 and ValueTexts1 show LearningValues, and Values2 and ValueTexts2 show
            /// CorrectRates. Each must be at least as long as its data array.
            /// </summary>
            public Image[]      Values1;
            public Image[]      Values2;
            public Text[]       ValueTexts1;
            public Text[]       ValueTexts2;
        }


        public enum eTab
        {
            UserInfo,
            GameSetting,
            Learning,
            Max
        }

        /// <summary>
        /// Indexed by eTab, and OnTab toggles every entry, so each one must be assigned.
        /// </summary>
        [SerializeField] public GameObject[]            TabRoots                = new GameObject[(int)eTab.Max];
        [SerializeField] public NUserInfo               UserInfo                = new();
        [SerializeField] public NGameSetting            GameSetting             = new();
        [SerializeField] public NLearning               Learning                = new();

        public static   DfWindow_GameSetting            Instance;
        private         eTab                            _currentTab;
        public          eTab                            CurrentTab => _currentTab;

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

            // Only the root whose index equals the selected tab stays active.
            for (int i = 0; i < TabRoots.Length; i++)
            {
                TabRoots[i].SetActive(i == (int)tab);
            }
            switch(_currentTab)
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
            JNetData_User user = JNetDataCenter.ClientInstance.NetUser;
            JNetData_School clssInfo = JNetDataCenter.ClientInstance.NetSchoolClass;
            JNetData_Avatar netAvatarInfo = JNetDataCenter.ClientInstance.NetMyAvatar;
            JNetData_LearningState netLearning = JNetDataCenter.ClientInstance.NetLearningState;
            
            UserInfo.Picture.sprite         = DfAssetManager.GetPreloadIcon(netAvatarInfo.DataInfo.Icon);
            UserInfo.Infos[0].text          = string.Format("{0}", netAvatarInfo.AvatarName);
            UserInfo.Infos[1].text          = string.Format("{0}학년 {1}반", clssInfo.Grade, clssInfo.Class1);
            UserInfo.Infos[2].text          = string.Format("{0}/{1}", netAvatarInfo.Exp, netAvatarInfo.MaxExp);
            // The learning values are summed and scaled by 100 against a fixed 700. Values summing
            // to 3.5 print "350/700". With no format given, fractional results keep their
            // decimals.
            UserInfo.Infos[3].text          = string.Format("{0}/700", netLearning.LearningValues.Sum() * 100);
            // An empty CorrectRates array prints "0%". A value of
            // 0.85 prints as "85%", but float precision may add trailing digits.
            UserInfo.Infos[4].text          = string.Format("{0}%", netLearning.CorrectRates.DefaultIfEmpty().Average() * 100);
            // The bar fills by the ratio of experience to its maximum, so 30 of 120 gives 0.25. A
            // MaxExp of 0 gives a float division by zero, not an exception.
            UserInfo.ExpBar.fillAmount      = (float)netAvatarInfo.Exp / (float)netAvatarInfo.MaxExp;
        }

        public void RefreshGameSetting()
        {
            JNetData_GameSetting netSetting = JNetDataCenter.ClientInstance.NetGameSetting;
            
            GameSetting.BGMSlider.value     = netSetting.BgmVolumn;
            GameSetting.EffectSlider.value  = netSetting.EffectVolumn;
            GameSetting.Vibration.isOn      = netSetting.UsingVibration;
            // GraphicQuality is used directly as an array index, so it must lie within the
            // GraphicOptions range.
            GameSetting.GraphicOptions[netSetting.GraphicQuality].isOn = true;
        }

        public void ApplyGameSetting()
        {
            JNetData_GameSetting netSetting             = JNetDataCenter.ClientInstance.NetGameSetting;
            netSetting.BgmVolumn                        = GameSetting.BGMSlider.value;
            netSetting.EffectVolumn                     = GameSetting.EffectSlider.value;
            netSetting.UsingVibration                   = GameSetting.Vibration.isOn;
            // The quality becomes the index of the first toggle that is on.
            netSetting.GraphicQuality                   = GameSetting.GraphicOptions.FindIndex(m => m.isOn);
        }


        public void RefreshLearning()
        {
            JNetData_LearningState netTraining      = JNetDataCenter.ClientInstance.NetLearningState;

            // The loop bounds come from the data, so the UI arrays must have at least as many
            // entries.
            for (int i = 0; i < netTraining.LearningValues.Length; i++)
            {
               float p              = netTraining.LearningValues[i];
               Learning.Values1[i].fillAmount    = p;
               // "{0:0}" rounds to a whole number, so 0.456 shows "46/100" and fills the bar to
               // 0.456.
               Learning.ValueTexts1[i].text      = string.Format("{0:0}/100", p * 100);
            }
            for (int i = 0; i < netTraining.CorrectRates.Length; i++)
            {
               float p                              = netTraining.CorrectRates[i];
               Learning.Values2[i].fillAmount       = p;
               Learning.ValueTexts2[i].text         = string.Format("{0:0}/100", p * 100);
            }
        }
    }
}
