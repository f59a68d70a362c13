/*
 * Village HUD. On enable it registers itself as Instance, fills its panels from client net data
 * and reruns RefreshWindow on each field-UI update event. On disable it clears Instance, so
 * callers that use Instance?. skip the village while it is hidden. RefreshWindow reads the user,
 * avatar, learning state and two guard avatars, then updates the dinosaur panels and rebuilds the
 * quest list. The buttons toggle panels, send attack and skill input, and open other windows
 * through the window manager.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaWindow_Village : JWindow_base
    {
        public static DaWindow_Village Instance;

        #region data member class
        [System.Serializable]
        public class NBaseInfo
        {
            public Image Picture;

            public Text Name;
            public Text Level;

            public Image ExpSlider;
            public Text ExpPoint;
            public Image HpSlider;

            public Text Gold;
            public Text Diamond;

            public Text NewMailCount;

            public GameObject MenuRoot;
            public GameObject MenuButton;
        }
        public NBaseInfo BaseInfo = new NBaseInfo();

        [System.Serializable]
        public class NQuestMenu
        {
            public GameObject OpenRoot;
            public GameObject CloseRoot;
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
            public GameObject NoQuestMessage;
        }
        public NQuestMenu QuestMenu = new NQuestMenu();

        [System.Serializable]
        public class NDinosaur
        {
            public GameObject Root;

            public Image Picture;
            public Text Name;
            public Image HpSlider;
        }
        /// <summary>
        /// Indexes 0 and 1 match guard avatars 0 and 1 from GetMyGuardAvatar in RefreshWindow.
        /// </summary>
        public NDinosaur[] Dinosaurs = new NDinosaur[2];

        [System.Serializable]
        public class NCommand
        {
            public Joystick VirtualJoystick;

            public Image[] SkillIcons = new Image[3];
        }
        public NCommand Command = new NCommand();
        #endregion

        #region short cut key
        public enum eShortCutKeyType
        {
            Inventory,
            SkillInventory,
            CharacterStatus,
            Max,
        }
        //==========================================================
        private KeyCode[] _quickSlotKeyCodes = new KeyCode[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.Alpha0 };
        private KeyCode[] _shortCutKeyCodes = new KeyCode[] { KeyCode.I, KeyCode.O, KeyCode.P};
        #endregion

        public void OnEnable()
        {
            // Instance is set here rather than in Awake, so it is non-null only while the window
            // is enabled. RefreshWindow runs at once so the HUD is filled before any update event
            // arrives.
            Instance = this;
            RefreshWindow();
            RegisterGlobalEvent(JGameEvents.OnUpdateFieldUI, RefreshWindow, eEntityEventAutoRemove.Disable);
            RegisterGlobalEvent<JFieldScene>(JGameEvents.OnFieldLoadComplete, (field) =>
            {
                JGameClientInstance.MyAvatar.PlayerInput.VirtualJoystick = Command.VirtualJoystick;
            }, eEntityEventAutoRemove.Disable);
        }

        public override void OnDisable()
        {
            // Cleared before base.OnDisable, so calls from other windows such as
            // DaWindow_Village.Instance?.RefreshWindow() do nothing while the village is hidden.
            Instance = null;
            base.OnDisable();
        }

        public void Update()
        {
            var avatar = JGameInstance.ClientInstance.MyAvatar;
            if (null == avatar)
                return;

            if (avatar.AvatarStatus.IsDead)
                return;

            if (!avatar.HasControlAuthority)
                return;
        }

        public void RefreshWindow()
        {
            var netUser = JNetDataCenter.ClientInstance.NetUser;
            var netavatar = JNetDataCenter.ClientInstance.NetMyAvatar;
            var netlearningState = JNetDataCenter.ClientInstance.NetLearningState;
            var netGuardAvatar1 = JNetDataCenter.ClientInstance.GetMyGuardAvatar(0);
            var netGuardAvatar2 = JNetDataCenter.ClientInstance.GetMyGuardAvatar(1);

            BaseInfo.Picture.sprite = DaAssetManager.GetPreloadIcon(netavatar.DataInfo.Icon);
            BaseInfo.Name.text = string.Format("{0}", netavatar.Name);
            BaseInfo.Level.text = string.Format("{0}", netavatar.Level);
            // The float cast keeps the ratio fractional when the HP fields are integers: HP 45 of
            // a base 60 fills 0.75 of the bar instead of 0.
            BaseInfo.HpSlider.fillAmount = (float)netavatar.HP / netavatar.BaseStat.HP;
            // Same ratio for experience: Exp 30 of MaxExp 120 fills a quarter of the bar.
            BaseInfo.ExpSlider.fillAmount = (float)netavatar.Exp / netavatar.MaxExp;
            BaseInfo.Gold.text = string.Format("{0}", netUser.Gold);
            BaseInfo.Diamond.text = string.Format("{0}", netUser.Diamond);
            // An empty CorrectRates shows as "0%". An
            // average of 0.8 shows as "80%".
            BaseInfo.NewMailCount.text = string.Format("{0}%", netlearningState.CorrectRates.DefaultIfEmpty().Average() * 100f);

            // A null guard avatar hides that dinosaur panel.
            RefreshDinosaur(0, netGuardAvatar1);
            RefreshDinosaur(1, netGuardAvatar2);

            RefreshQuestMenu();
            
        }

        public void RefreshQuestMenu()
        {
            var userID = JNetDataCenter.ClientInstance.UserID;
            // Lists quests in Play or QuestClear state. ToList fixes the set, so the Count check
            // and the loop see the same quests.
            var quests = JNetDataCenter.ClientInstance.Quests.Where(m => m.State == eQuestState.Play || m.State == eQuestState.QuestClear).ToList();

            // Old rows are cleared first, so each refresh rebuilds the list. The no-quest message
            // shows only when no quest matches.
            JUtil.DestroyAllChildren(QuestMenu.ListViewRoot);

            QuestMenu.NoQuestMessage.SetActive(quests.Count == 0);
            foreach (var netQuest in quests)
            {
                AddListItem<DaListItem_FieldQuestMenu>(QuestMenu.ListViewPrefab, QuestMenu.ListViewRoot).Initialize(netQuest);
            }
        }

        #region UnityEvent

        /// <summary>
        /// The open and close roots are always set opposite to each other, so exactly one is
        /// visible after any click.
        /// </summary>
        public void OnClick_QuestMenuOn()
        {
            QuestMenu.OpenRoot.SetActive(true);
            QuestMenu.CloseRoot.SetActive(false);
        }

        public void OnClick_QuestMenuOff()
        {
            QuestMenu.OpenRoot.SetActive(false);
            QuestMenu.CloseRoot.SetActive(true);
        }

        /// <summary>
        /// The menu panel and its button are toggled opposite to each other, in the same way as the
        /// quest roots.
        /// </summary>
        public void OnClick_MenuOn()
        {
            BaseInfo.MenuRoot.SetActive(true);
            BaseInfo.MenuButton.SetActive(false);
        }
        public void OnClick_MenuOff()
        {
            BaseInfo.MenuRoot.SetActive(false);
            BaseInfo.MenuButton.SetActive(true);
        }

        #endregion

        public void RefreshDinosaur(int index, JNetData_AvatarDetail netDetail)
        {
            var dinosaur = Dinosaurs[index];
            // Panel visibility doubles as the null check: a null netDetail hides the panel, and
            // the method returns before reading it.
            dinosaur.Root.SetActive(netDetail != null);

            if (!dinosaur.Root.activeSelf)
                return;

            var netavatar = netDetail.Avatar;

            dinosaur.Name.text = string.Format("{0}", netavatar.Name);
            // Uses the same float ratio as the player's HP bar, with the name and HP taken from
            // the nested Avatar data.
            dinosaur.HpSlider.fillAmount = (float)netavatar.HP / netavatar.BaseStat.HP;
        }

        #region UnityEvent
        
        public void OnClick_Attack()
        {
            Debug.Log("OnClick_Attack:");
            // Attack uses custom input 0, and each skill button passes its own index.
            JNetDataCenter.ClientInstance.MyAvatar.ActionScriptPCController.SetCustomInput(0);
        }

        public void OnClick_UseSkill(int inputIndex)
        {
            Debug.Log("OnClick_UseSkill:" + inputIndex);
            JNetDataCenter.ClientInstance.MyAvatar.ActionScriptPCController.SetCustomInput(inputIndex);
        }

        public void OnClick_Mail()
        {
            Debug.Log("OnClick_Mail");
            // Each window is opened by type through the shared window manager.
            JSingleton<JWindowManager>.Instance.OpenWindow<DaWindow_MailBox>();
        }

        public void OnClick_Store()
        {
            Debug.Log("OnClick_Store");
            JSingleton<JWindowManager>.Instance.OpenWindow<DaWindow_Store>();
        }

        public void OnClick_GameSetting()
        {
            Debug.Log("OnClick_GameSetting");
            JSingleton<JWindowManager>.Instance.OpenWindow<DaWindow_GameSetting>();
        }

        /// <summary>
        /// The Lobby and Map buttons only log the click.
        /// </summary>
        public void OnClick_Lobby()
        {
            Debug.Log("OnClick_Lobby");
        }

        public void OnClick_Map()
        {
            Debug.Log("OnClick_Map");
        }

        public void OnClick_DinoBook()
        {
            Debug.Log("OnClick_DinoBook");
            JSingleton<JWindowManager>.Instance.OpenWindow<DaWindow_DinoBook>();
        }

        public void OnClick_BattleSetting()
        {
            Debug.Log("OnClick_BattleSetting");
            JSingleton<JWindowManager>.Instance.OpenWindow<DaWindow_DinoManagement>();
        }

        public void OnClick_Inventory()
        {
            Debug.Log("OnClick_Inventory");
            JSingleton<JWindowManager>.Instance.OpenWindow<DaWindow_Inventory>();
        }

        public void OnClick_Friend()
        {
            Debug.Log("OnClick_Friend");
            JSingleton<JWindowManager>.Instance.OpenWindow<DaWindow_Friend>();
        }

        public void OnClick_Guild()
        {
            Debug.Log("OnClick_Guild");
            JSingleton<JWindowManager>.Instance.OpenWindow<DaWindow_Guild>();
        }

        #endregion
    }
}
