/*
 * Runs the village HUD: the player's portrait, level, HP, EXP, currencies and learning correct
 * rate, two colleague slots, a quest menu, and a minimap icon that follows the player. The static
 * instance is set on enable and cleared on disable, so other windows can check it before asking
 * for a refresh. RefreshWindow runs on enable and on each field UI update event, reading
 * everything from the client's network data. The field-load event binds the virtual joystick to
 * the player's avatar. Menu buttons open other windows through the window manager or send attack
 * and skill input.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace Zensator.Game.MetaCampus
{
    public class McWindow_Village : JWindow_base
    {
        public static McWindow_Village Instance;
        [Header("Observer")]
        public NBaseInfo BaseInfo = new NBaseInfo();
        public NQuestMenu QuestMenu = new NQuestMenu();
        /// <summary>
        /// Two slots, filled from guard avatars 0 and 1.
        /// </summary>
        public NColleague[] Colleagues = new NColleague[2];
        [Header("Setting")]
        public NCommand Command = new NCommand();
        private KeyCode[] _quickSlotKeyCodes = new KeyCode[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.Alpha0 };
        private KeyCode[] _shortCutKeyCodes = new KeyCode[] { KeyCode.I, KeyCode.O, KeyCode.P };

        public void OnEnable()
        {
            Instance = this;
            RefreshWindow();
            // Both registrations are removed automatically on disable.
            this.RegisterGlobalEvent(JGameEvents.OnUpdateFieldUI, RefreshWindow,
                eEntityEventAutoRemove.Disable
            );

            this.RegisterGlobalEvent<JFieldScene>(JGameEvents.OnFieldLoadComplete,
                (JFieldScene field) =>
                {
                    JGameClientInstance.MyAvatar.PlayerInput.VirtualJoystick = Command.VirtualJoystick;
                },
                eEntityEventAutoRemove.Disable
            );
        }

        public override void OnDisable()
        {
            // Cleared so callers using Instance?. skip refreshing a disabled window.
            Instance = null;
            base.OnDisable();
        }

        public void Update()
        {
            JAvatar myAvatar = JGameInstance.ClientInstance.MyAvatar;
            // The minimap icon stops moving while the player is missing, dead or lacks control
            // authority.
            if (null == myAvatar || myAvatar.AvatarStatus.IsDead || !myAvatar.HasControlAuthority)
            {
                return;
            }

            // 마이크로맵 업데이트
            // 현재 맵 크기 (800x800)
            RectTransform iconRect = JUtil.GetRectTransform(BaseInfo.MinimapIcon);
            float miniMapMaxXZ = 800f;
            float miniMapSize = 250f;
            // World x and z from -400 to 400 map onto 0 to 1 and then onto 250 minimap units; for
            // example, x = 200 gives (200 + 400) / 800 = 0.75, which is 187.5.
            float miniMapHalfSize = miniMapMaxXZ / 2;

            var pos = myAvatar.Position;
            float x = (pos.x + miniMapHalfSize) / miniMapMaxXZ * (1);
            float z = (pos.z + miniMapHalfSize) / miniMapMaxXZ * (1);
            // World z drives the icon's vertical anchored position, and the icon's z stays 0.
            iconRect.anchoredPosition3D = new Vector3(x * (miniMapSize), z * (miniMapSize), 0);
        }

        public void RefreshWindow()
        {
            var netUser = JNetDataCenter.ClientInstance.NetUser;
            var netMyAvatar = JNetDataCenter.ClientInstance.NetMyAvatar;
            var netLearning = JNetDataCenter.ClientInstance.NetLearningState;

            var netColleague0 = JNetDataCenter.ClientInstance.GetMyGuardAvatar(0);
            var netColleague1 = JNetDataCenter.ClientInstance.GetMyGuardAvatar(1);

            BaseInfo.Picture.sprite = McAssetManager.GetPreloadIcon(netMyAvatar.DataInfo.Icon);
            BaseInfo.Name.text = string.Format("{0}", netMyAvatar.Name);
            BaseInfo.Level.text = string.Format("{0}", netMyAvatar.Level);
            // The float cast avoids integer division, so 30 HP of 120 gives 0.25; a BaseStat.HP of
            // 0 gives Infinity or NaN.
            BaseInfo.HpSlider.fillAmount = netMyAvatar.HP / (float) netMyAvatar.BaseStat.HP;
            // The EXP fill works the same way against MaxExp.
            BaseInfo.ExpSlider.fillAmount = netMyAvatar.Exp / (float) netMyAvatar.MaxExp;
            BaseInfo.Gold.text = string.Format("{0}", netUser.Gold);
            BaseInfo.Diamond.text = string.Format("{0}", netUser.Diamond);
            // This field shows the average correct rate as a percent, e.g. an average of 0.75
            // shows "75%"; an empty CorrectRates shows "0%".
            BaseInfo.NewMailCount.text = string.Format("{0}%", netLearning.CorrectRates.DefaultIfEmpty().Average() * 100);

            // Each colleague slot hides itself when its guard data is null.
            RefreshColleague(0, netColleague0);
            RefreshColleague(1, netColleague1);
            RefreshQuestMenu();
        }

        public void RefreshQuestMenu()
        {
            var userId = JNetDataCenter.ClientInstance.UserID;
            // Keeps quests in the Play or QuestClear state; ToList evaluates the filter once for
            // both the count check and the loop.
            var netClearedQuests = System.Linq.Enumerable.ToList<JNetData_Quest>(JNetDataCenter.ClientInstance.Quests
                .Where((JNetData_Quest m) => { return m.State == eQuestState.Play || m.State == eQuestState.QuestClear; })
            );


            // Old rows are destroyed first, so a quest never appears twice.
            JUtil.DestroyAllChildren(QuestMenu.ListViewRoot);

            QuestMenu.NoQuestMessage.SetActive(netClearedQuests.Count == 0);
            foreach (JNetData_Quest netQuest in netClearedQuests)
            {
                AddListItem<McListItem_FieldQuestMenu>(QuestMenu.ListViewPrefab, QuestMenu.ListViewRoot)
                    .Initialize(netQuest);
            }
        }

        public void OnClick_QuestMenuOn()
        {
            // Rebuilt before opening, so the list reflects current quest states.
            RefreshQuestMenu();
            QuestMenu.OpenRoot.SetActive(true);
            QuestMenu.CloseRoot.SetActive(false);
        }

        public void OnClick_QuestMenuOff()
        {
            // OpenRoot and CloseRoot are toggled opposite each other, and the menu pair below
            // works the same way.
            QuestMenu.OpenRoot.SetActive(false);
            QuestMenu.CloseRoot.SetActive(true);
        }

        public void OnClick_Mission()
        {
            Debug.Log("OnClick_Mission");
            JSingleton<JWindowManager>.Instance.OpenWindow<McWindow_Mission>();
        }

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

        public void RefreshColleague(int index, JNetData_AvatarDetail netDetail)
        {
            var slot = Colleagues[index];
            // The root's active state doubles as the null check: a null detail hides the slot and
            // returns before Avatar is read.
            slot.Root.SetActive(netDetail != null);
            if (!slot.Root.activeSelf)
            {
                return;
            }

            var netAvatar = netDetail.Avatar;
            slot.Name.text = string.Format("{0}", netAvatar.Name);
            // Uses the same float division as the player's HP bar.
            slot.HpSlider.fillAmount = netAvatar.HP / (float) netAvatar.BaseStat.HP;
        }

        public void OnClick_Attack()
        {
            Debug.Log("OnClick_Attack:");
            // Attack is custom input 0, the same as OnClick_UseSkill(0).
            JNetDataCenter.ClientInstance.MyAvatar.ActionScriptPCController.SetCustomInput(0);
        }

        public void OnClick_UseSkill(int inputIndex)
        {
            Debug.Log("OnClick_UseSkill:" + inputIndex);
            JNetDataCenter.ClientInstance.MyAvatar.ActionScriptPCController.SetCustomInput(inputIndex);
        }

        #region Game/Store/Item
        public void OnClick_Mail()
        {
            Debug.Log("OnClick_Mail");
            JSingleton<JWindowManager>.Instance.OpenWindow<McWindow_MailBox>();
        }

        public void OnClick_Store()
        {
            Debug.Log("OnClick_Store");
            JSingleton<JWindowManager>.Instance.OpenWindow<McWindow_Store>();
        }

        public void OnClick_GameSetting()
        {
            Debug.Log("OnClick_GameSetting");
            JSingleton<JWindowManager>.Instance.OpenWindow<McWindow_GameSetting>();
        }
        #endregion

        #region Game/Mission
        public void OnClick_Lobby()
        {
            Debug.Log("OnClick_Lobby");
        }

        public void OnClick_Map()
        {
            Debug.Log("OnClick_Map");
        }

        public void OnClick_Colleague()
        {
            Debug.Log("OnClick_Colleague");
            JSingleton<JWindowManager>.Instance.OpenWindow<McWindow_Colleague>();
        }
        #endregion

        #region Game/Inventory/Friend
        public void OnClick_Inventory()
        {
            Debug.Log("OnClick_Inventory");
            JSingleton<JWindowManager>.Instance.OpenWindow<McWindow_Inventory>();
        }

        public void OnClick_Friend()
        {
            Debug.Log("OnClick_Friend");
            JSingleton<JWindowManager>.Instance.OpenWindow<McWindow_Friend>();
        }

        public void OnClick_Guild()
        {
            Debug.Log("OnClick_Guild");
        }

        /// <summary>
        /// Max counts the three shortcut types.
        /// </summary>
        public enum eShortCutKeyType
        {
            Inventory,
            SkillInventory,
            CharacterStatus,
            Max
        }
        #endregion

        /// <summary>
        /// Inspector references for the player info panel; NewMailCount holds the correct-rate text
        /// set in RefreshWindow.
        /// </summary>
        [Serializable]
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
            public GameObject MinimapIcon;

            public NBaseInfo()
            {

            }
        }

        /// <summary>
        /// Inspector references for the quest menu; OpenRoot and CloseRoot are shown one at a time.
        /// </summary>
        [Serializable]
        public class NQuestMenu
        {
            public GameObject OpenRoot;
            public GameObject CloseRoot;
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
            public GameObject NoQuestMessage;

            public NQuestMenu()
            {

            }
        }

        /// <summary>
        /// One colleague slot, whose Root is hidden when no guard data exists.
        /// </summary>
        [Serializable]
        public class NColleague
        {
            public GameObject Root;
            public Image Picture;
            public Text Name;
            public Image HpSlider;

            public NColleague()
            {

            }
        }

        /// <summary>
        /// Controls bound at field load; the virtual joystick goes to the player avatar's input.
        /// </summary>
        [Serializable]
        public class NCommand
        {
            public Joystick VirtualJoystick;
            public Image[] SkillIcons = new Image[3];

            public NCommand()
            {

            }
        }
    }
}
