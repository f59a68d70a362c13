/*
 * Runs the village HUD. RefreshWindow copies the player's profile, HP and experience bars,
 * currency, quiz correct rate, both guard companions and the active quest list from JNetDataCenter
 * into the UI. OnEnable publishes the window in the static Instance, refreshes it and subscribes
 * to two global events: one refreshes again, and the other hands the on-screen joystick to the
 * player's avatar after a field loads. OnDisable clears Instance, which other windows check before
 * refreshing this one. The other handlers toggle menus, send attack and skill input to the avatar
 * controller, or open windows through JWindowManager.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_Village : JWindow_base
    {
        [Serializable]
        public class NBaseInfo
        {
            public Image            Picture;
            public Text             Name;
            public Text             Level;
            public Image            ExpSlider;
            public Text             ExpPoint;
            public Image            HpSlider;
            public Text             Gold;
            public Text             Diamond;
            public Text             NewMailCount;
            public GameObject       MenuRoot;
            public GameObject       MenuButton;
        }

        [Serializable]
        public class NQuestMenu
        {
            public GameObject       OpenRoot;
            public GameObject       CloseRoot;
            public Transform        ListViewRoot;
            public GameObject       ListViewPrefab;
            public GameObject       NoQuestMessage;
        }

        [Serializable]
        public class NColleague
        {
            public GameObject       Root;
            public Image            Picture;
            public Text             Name;
            public Image            HpSlider;
        }

        [Serializable]
        public class NCommand
        {
            public Joystick         VirtualJoystick;
            public Image[]          SkillIcons = new Image[3];
        }

        public enum eShortCutKeyType
        {
            Inventory,
            SkillInventory,
            CharacterStatus,

            /// <summary>
            /// Max is the number of shortcut types, not a shortcut itself.
            /// </summary>
            Max,
        }

        public static DfWindow_Village Instance;

        public NBaseInfo        BaseInfo = new NBaseInfo();
        public NQuestMenu       QuestMenu = new NQuestMenu();
        /// <summary>
        /// Two colleague slots, filled at index 0 and 1 from GetMyGuardAvatar in RefreshWindow.
        /// </summary>
        public NColleague[]     Colleagues = new NColleague[2];
        public NCommand         Command = new NCommand();

        /// <summary>
        /// Ten digit keys in top-row order: 1 through 9, then 0.
        /// </summary>
        private KeyCode[] _quickSlotKeyCodes = new KeyCode[] {
            KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4,
            KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8,
            KeyCode.Alpha9, KeyCode.Alpha0,
        };
        /// <summary>
        /// Three keys, the same number as the eShortCutKeyType values before Max.
        /// </summary>
        private KeyCode[] _shortCutKeyCodes = new KeyCode[] {
            KeyCode.I, KeyCode.O, KeyCode.P,
        };

        public void OnEnable()
        {
            // Instance is set on every enable and cleared in OnDisable, so it is null after this
            // window is disabled.
            Instance = this;

            RefreshWindow();

            // Every OnUpdateFieldUI event reruns the full refresh.
            RegisterGlobalEvent(JGameEvents.OnUpdateFieldUI, RefreshWindow);

            // Once a field scene finishes loading, the player's avatar takes its input from this
            // window's virtual joystick.
            this.RegisterGlobalEvent<JFieldScene>(JGameEvents.OnFieldLoadComplete, (field) =>
            {
                var myAvatar = JGameClientInstance.MyAvatar;
                myAvatar.PlayerInput.VirtualJoystick = Command.VirtualJoystick;
            });
        }

        public override void OnDisable()
        {
            // Clearing the reference lets callers such as the inventory row's use handler skip
            // refreshing a disabled village window through ?..
            Instance = null;
            base.OnDisable();
        }

        public void Update()
        {
            var instance = JGameInstance.ClientInstance.MyAvatar;
            if (instance == null || instance.AvatarStatus.IsDead)
                return;
        }

        public void RefreshWindow()
        {
            var		netUser		                = JNetDataCenter.ClientInstance.NetUser;
            var		netMyAvatar		            = JNetDataCenter.ClientInstance.NetMyAvatar;
            var		netLearningState		    = JNetDataCenter.ClientInstance.NetLearningState;
            var		myGuardAvatar0		        = JNetDataCenter.ClientInstance.GetMyGuardAvatar(0);
            var		myGuardAvatar1   	        = JNetDataCenter.ClientInstance.GetMyGuardAvatar(1);

            BaseInfo.Picture.sprite     = DfAssetManager.GetPreloadIcon(netMyAvatar.DataInfo.Icon);
            BaseInfo.Name.text          = $"{netMyAvatar.Name}";
            BaseInfo.Level.text         = $"{netMyAvatar.Level}";
            // The float cast keeps the division fractional, so 30 HP of a 120 base gives 0.25. A
            // base of 0 gives infinity or NaN instead of an exception.
            BaseInfo.HpSlider.fillAmount= (float)netMyAvatar.HP / netMyAvatar.BaseStat.HP;
            // Experience fills the same way; for example, 50 of 200 gives 0.25.
            BaseInfo.ExpSlider.fillAmount = (float)netMyAvatar.Exp / netMyAvatar.MaxExp;
            BaseInfo.Gold.text          = $"{netUser.Gold}";
            BaseInfo.Diamond.text       = $"{netUser.Diamond}";
            // The mail count field shows the average quiz correct rate as a percent, e.g. rates
            // 0.5 and 1.0 show "75%". An empty sequence shows "0%".
            BaseInfo.NewMailCount.text  = $"{netLearningState.CorrectRates.DefaultIfEmpty().Average() * 100}%";

            // A null guard avatar hides that colleague slot.
            RefreshColleague(0, myGuardAvatar0);
            RefreshColleague(1, myGuardAvatar1);

            RefreshQuestMenu();
        }

        public void RefreshQuestMenu()
        {
            var userID = JNetDataCenter.ClientInstance.UserID;
            var netQuests = JNetDataCenter.ClientInstance.Quests;
            // Quests in the Play or QuestClear state are listed. ToList fixes the set once, so the
            // count check and the loop see the same quests.
            var netPlayingQuests = netQuests.Where(m => m.State == eQuestState.Play || m.State == eQuestState.QuestClear).ToList();

            // Old entries are destroyed before the rebuild, and the no-quest message shows only
            // when the list is empty.
            JUtil.DestroyAllChildren(QuestMenu.ListViewRoot);
            QuestMenu.NoQuestMessage.SetActive(netPlayingQuests.Count == 0);

            foreach (var netQuest in netPlayingQuests)
            {
                var item = AddListItem<DfListItem_FieldQuestMenu>(QuestMenu.ListViewPrefab, QuestMenu.ListViewRoot);
                item.Initialize(netQuest);
            }
        }

        public void OnClick_QuestMenuOn()
        {
            // The list is rebuilt before the open panel is shown; closing only swaps the two
            // roots.
            RefreshQuestMenu();
            QuestMenu.OpenRoot.SetActive(true);
            QuestMenu.CloseRoot.SetActive(false);
        }

        public void OnClick_QuestMenuOff()
        {
            QuestMenu.OpenRoot.SetActive(false);
            QuestMenu.CloseRoot.SetActive(true);
        }

        public void OnClick_Mission()
        {
            Debug.Log("OnClick_Mission");

            // Opens the window through the shared JWindowManager singleton, as the other window
            // buttons below do.
            var windowManager = JSingleton<JWindowManager>.Instance;
            windowManager.OpenWindow<DfWindow_Mission>();
        }

        public void OnClick_MenuOn()
        {
            // MenuRoot and MenuButton are always in opposite states, so the menu panel replaces
            // its button while it is open.
            BaseInfo.MenuRoot.SetActive(true);
            BaseInfo.MenuButton.SetActive(false);
        }

        public void OnClick_MenuOff()
        {
            BaseInfo.MenuRoot.SetActive(false);
            BaseInfo.MenuButton.SetActive(true);
        }

        public void RefreshColleague(int index, JNetData_AvatarDetail netDetail)
        {
            // index must be 0 or 1, within the length of Colleagues.
            var n = Colleagues[index];
            n.Root.SetActive(netDetail != null);

            // Reading activeSelf right after SetActive returns early exactly when netDetail is
            // null.
            if (!n.Root.activeSelf)
                return;

            var netAvatar       = netDetail.Avatar;
            n.Name.text         = $"{netAvatar.Name}";
            n.HpSlider.fillAmount = (float)netAvatar.HP / netAvatar.BaseStat.HP;
        }



        public void OnClick_Attack()
        {
            Debug.Log($"OnClick_Attack:");
            // Attack sends custom input 0, the same input as OnClick_UseSkill(0).
            JNetDataCenter.ClientInstance.MyAvatar.ActionScriptPCController.SetCustomInput(0);
        }

        public void OnClick_UseSkill(int inputIndex)
        {
            Debug.Log($"OnClick_UseSkill:{inputIndex}");
            JNetDataCenter.ClientInstance.MyAvatar.ActionScriptPCController.SetCustomInput(inputIndex);
        }

        public void OnClick_Mail()
        {
            Debug.Log($"OnClick_Mail");

            var windowManager       = JSingleton<JWindowManager>.Instance;
            windowManager.OpenWindow<DfWindow_MailBox>();
        }

        public void OnClick_Store()
        {
            Debug.Log($"OnClick_Store");

            var windowManager = JSingleton<JWindowManager>.Instance;
            windowManager.OpenWindow<DfWindow_Store>();
        }

        public void OnClick_GameSetting()
        {
            Debug.Log($"OnClick_GameSetting");

            var windowManager = JSingleton<JWindowManager>.Instance;
            windowManager.OpenWindow<DfWindow_GameSetting>();
        }

        public void OnClick_Lobby()
        {
            Debug.Log($"OnClick_Lobby");
        }

        public void OnClick_Map()
        {
            Debug.Log($"OnClick_Map");
        }

        public void OnClick_Colleague()
        {
            Debug.Log($"OnClick_Colleague");

            var windowManager = JSingleton<JWindowManager>.Instance;
            windowManager.OpenWindow<DfWindow_Colleague>();
        }

        public void OnClick_Inventory()
        {
            Debug.Log($"OnClick_Inventory");

            var windowManager = JSingleton<JWindowManager>.Instance;
            windowManager.OpenWindow<DfWindow_Inventory>();
        }

        public void OnClick_Friend()
        {
            Debug.Log($"OnClick_Friend");

            var windowManager = JSingleton<JWindowManager>.Instance;
            windowManager.OpenWindow<DfWindow_Friend>();
        }

        public void OnClick_Guild()
        {
            Debug.Log($"OnClick_Guild");

            var windowManager = JSingleton<JWindowManager>.Instance;
            windowManager.OpenWindow<DfWindow_Guild>();
        }

    }
}
