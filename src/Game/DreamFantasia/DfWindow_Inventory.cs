/*
 * Runs the inventory window. OnTab records the current tab, shows that tab's root panel, rebuilds
 * the storage list from the client's main storage items filtered for the tab, and redraws three
 * equipment slots. RefreshWindow just reruns OnTab, and the rows and the double-click handler call
 * it after each equip or unequip. The window publishes itself in the static Instance, which rows
 * read for the current tab, the preview avatar and the popups. The reinforce and evolution openers
 * remember the chosen item in _selectedNetdata, which the quiz handlers send to
 * JGameNetClient.ReinforceItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    /// <summary>
	/// 인벤토리 창
	/// </summary>
    public class DfWindow_Inventory : JWindow_base
    {
        /// <summary>
        /// The tab order also indexes _tabRoots and each row's TabRoots. Max is the tab count used
        /// to size both arrays.
        /// </summary>
        public enum eTab
        {
            Weapon,
            EquipItem,
            CostumeItem,

            Max,
        }

        [Serializable]
        public class NBaseInfo
        {
            public Text     Gold;
            public Text     Diamond;
        }

        [Serializable]
        public class NEquipItemSlot
        {
            /// <summary>
            /// Only one of EmptyIcon and Icon is shown at a time: the placeholder when the slot
            /// holds no item, and the item's icon otherwise.
            /// </summary>
            public Image    EmptyIcon;
            public Image    Icon;
        }

        [Serializable]
        public class NCharacterInfo
        {
            public Transform    AvatarRoot;
        }

        [Serializable]
        public class NTabBase
        {
            public GameObject   Root;
        }

        [Serializable]
        public class NWeaponInfo : NTabBase
        {
            public Text         Name;
        }

        [Serializable]
        public class NStorageEquipItem : NTabBase
        {
            public Transform    ListViewRoot;
            public GameObject   ListViewPrefab;
        }

        /// <summary>
        /// Holds the costume tab's list. Awake maps it to CostumeItem, and RefreshStorageItems uses
        /// its root and prefab for that tab.
        /// </summary>
        [Serializable]
        public class NStorageConsumeItem : NTabBase
        {
            public Transform    ListViewRoot;
            public GameObject   ListViewPrefab;
        }

        [Serializable]
        public class NWeaponEvolutionPopup
        {
            public GameObject   Root;
            public Text         CurItemName;
            public Text         NextItemName;
            public Image        CurItemImage;
            public Image        NextItemImage;
            public Image        MaterialIcon;
            public Text         MaterialValue;

            public Text         NextItemDesc;
            public Text         EvolutionButtonText;
        }

        [Serializable]
        public class NReinforcePopup
        {
            public GameObject   Root;
            public Image        CurItemImage;
            public Image        NextItemImage;
            public Image        MaterialIcon;

            public Text         NextItemDesc;
            public Text         ReinforceButtonText;
        }
        public static DfWindow_Inventory Instance;

        public NBaseInfo            BaseInfo = new NBaseInfo();
        /// <summary>
        /// RefreshEquipItemUI indexes this array by the integer value of eEquipItemSlot, so each
        /// slot it draws needs an entry at that index.
        /// </summary>
        public NEquipItemSlot[]     EquipItemSlots = new NEquipItemSlot[14];
        public NCharacterInfo       CharacterInfo = new NCharacterInfo();
        public NWeaponInfo          WeaponInfo = new NWeaponInfo();
        public NStorageEquipItem    StorageEquipItem = new NStorageEquipItem();
        public NStorageConsumeItem  StorageConsumeItem = new NStorageConsumeItem();
        public NWeaponEvolutionPopup WeaponEvolutionPopup = new NWeaponEvolutionPopup();
        public NReinforcePopup      ReinforcePopup = new NReinforcePopup();

        private eTab                _currentTab;
        /// <summary>
        /// OnClick_OpenWeaponEvolutionPopup and OpenReinforcePopup set this, so the quiz handlers
        /// send whichever item was chosen last.
        /// </summary>
        private JNetData_Item       _selectedNetdata;
        /// <summary>
        /// This is assigned only when LoadMyAvatarAsync finishes in RefreshCharacterInfo. Until
        /// then InvenAvatar is null on the first open, or the last avatar that was loaded.
        /// </summary>
        private JAvatar             _invenAvatar;

        public eTab                 CurrentTab => _currentTab;
        public JNetData_Item        SelectedNetdata => _selectedNetdata;
        public JAvatar              InvenAvatar => _invenAvatar;

        private NTabBase[]          _tabRoots;

        public override void Awake()
        {
            base.Awake();

            Instance = this;

            // Unity runs Awake before OnEnable, so the table is ready when OnEnable calls OnTab.
            // The slot order must match eTab.
            _tabRoots               = new NTabBase[(int)eTab.Max];
            _tabRoots[(int)eTab.Weapon]           = WeaponInfo;
            _tabRoots[(int)eTab.EquipItem]      = StorageEquipItem;
            _tabRoots[(int)eTab.CostumeItem]  = StorageConsumeItem;
        }

        public void OnEnable()
        {
            // The window always opens on the Weapon tab, which builds no list and only redraws the
            // equipment slots.
            OnTab(eTab.Weapon);
            RefreshBaseInfo();
            RefreshCharacterInfo();
        }

        public override void OnDisable()
        {
            // Removes the preview avatar so that the next OnEnable can load a fresh one under the
            // same root.
            JUtil.DestroyAllChildren(CharacterInfo.AvatarRoot, false);

            base.OnDisable();
        }

        public void OnTab_Weapon(bool active)
        {
            // Only a true argument switches tabs; false leaves the current tab unchanged.
            if (active)
                OnTab(eTab.Weapon);
        }

        public void OnTab_EquipItem(bool active)
        {
            if (active)
                OnTab(eTab.EquipItem);
        }

        public void OnTab_CostumeItem(bool active)
        {
            if (active)
                OnTab(eTab.CostumeItem);
        }

        public void RefreshWindow()
        {
            // Rebuilds the current tab's list and the equipment slots, but not the gold and
            // diamond texts or the preview avatar.
            OnTab(_currentTab);
        }

		/// <summary>
		/// 인벤토리 탭을 바꾼다.
		/// </summary>
		public void OnTab(eTab tab)
        {
            Debug.Log($"[InvenTab]{tab}");

            // The tab is stored before the rows are built, because each row's Initialize reads
            // CurrentTab to pick its buttons.
            _currentTab     = tab;

            for (int i = 0; i < _tabRoots.Length; ++i)
            {
                _tabRoots[i].Root.SetActive(i == (int)tab);
            }

            // Null entries are dropped. The Where chains are lazy and run only when
            // RefreshStorageItems enumerates them.
            var netStorageItems = JGameClientInstance.NetMyItemInventory.MainStorageItems;
            var netAllItems     = netStorageItems.Where(m => m != null);

            switch (_currentTab)
            {
                case eTab.EquipItem:
                    // An item flagged as both equip and costume is left out here and appears only
                    // on the costume tab.
                    var equipItems  = netAllItems.Where(m => m.DataInfo.IsEquipItem && !m.DataInfo.IsCostumeItem);
                    RefreshStorageItems(_currentTab, equipItems);

                    break;

                case eTab.CostumeItem:
                    var costumeItem = netAllItems.Where(m => m.DataInfo.IsCostumeItem);
                    RefreshStorageItems(_currentTab, costumeItem);
                    break;

                case eTab.Weapon:
                    break;


                default:
                    break;
            }

            RefreshEquipItemUI();

        }

        /// <summary>
        /// 기본 정보
        /// </summary>
        public void RefreshBaseInfo()
        {
            var netUser                 = JNetDataCenter.ClientInstance.NetUser;
            var netMyAvatar             = JNetDataCenter.ClientInstance.NetMyAvatar;
            var netLearningState        = JNetDataCenter.ClientInstance.NetLearningState;

            // These values come from NetUser. Only OnEnable calls this method, so tab changes and
            // RefreshWindow leave the numbers as they were.
            BaseInfo.Gold.text          = $"{netUser.Gold}";
            BaseInfo.Diamond.text       = $"{netUser.Diamond}";
        }

		/// <summary>
		/// 캐릭터 정보
		/// </summary>
		public async void RefreshCharacterInfo()
        {
            var invenAvatar             = JNetDataCenter.ClientInstance.NetMyAvatarDetail.ItemInventory;
            // Loads the player's avatar under AvatarRoot and keeps it as the preview avatar that
            // the equip handlers update first.
            _invenAvatar                = await JGameInstance.ClientInstance.LoadMyAvatarAsync(CharacterInfo.AvatarRoot, true);
        }

        /// <summary>
        /// 장비 버튼
        /// </summary>
        public async void RefreshEquipItemUI()
        {
            // Only these three slots are drawn; the other entries in EquipItemSlots keep whatever
            // state the scene gives them.
            var slots = new eEquipItemSlot[]
            {
                eEquipItemSlot.Head         ,
                eEquipItemSlot.Chest        ,
                eEquipItemSlot.Neck         ,
            };

            for (int i = 0; i < slots.Length; ++i)
            {
                var slot            = slots[i];
                var netItem         = GetEquipItem(slot);
                var ui              = EquipItemSlots[(int)slot];

                ui.EmptyIcon.gameObject.SetActive(netItem == null);
                ui.Icon.gameObject.SetActive(netItem != null);

                if (netItem != null)
                {
                    // Each icon load is awaited in turn, so the slots fill one after another.
                    // Because the method is async void, OnTab returns before they are done.
                    ui.Icon.sprite  = await JGuiHelper.LoadIconAsync(netItem.DataInfo.IconName);
                }
                    
            }
        }

        public JNetData_Item GetEquipItem(eEquipItemSlot slot)
        {
            return JGameClientInstance.NetMyItemInventory.GetEquipItem(slot);
        }

        public void OnDoubleClick_EquipItem(int slot)
        {
            OnDoubleClick_EquipItem((eEquipItemSlot)slot);
        }

        public async void OnDoubleClick_EquipItem(eEquipItemSlot slot)
        {
            var netItem         = GetEquipItem(slot);
            // An empty slot or the RightHand slot does nothing.
            if (netItem == null || slot == eEquipItemSlot.RightHand)
                return;

            // The preview avatar is unequipped before the client's avatar, and then the whole
            // window is rebuilt.
            await _invenAvatar.ItemInventory.UnequipItem(netItem.ItemID, false, false);
            await JGameClientInstance.MyAvatarItemInventory.UnequipItem(netItem.ItemID, true, true);

            RefreshWindow();
        }



        /// <summary>
        /// 창고 아이템
        /// </summary>
        public void RefreshStorageItems(eTab tab, IEnumerable<JNetData_Item> netItems)
        {
            // CostumeItem uses the costume holder's root and prefab; every other tab value falls
            // back to the equip holder.
            var listViewRoot        = tab == eTab.CostumeItem ? StorageConsumeItem.ListViewRoot : StorageEquipItem.ListViewRoot;
            var itemPrefab          = tab == eTab.CostumeItem ? StorageConsumeItem.ListViewPrefab : StorageEquipItem.ListViewPrefab;

            // Old rows are destroyed first, so each call shows exactly the items passed in, and an
            // empty sequence leaves the list empty.
            JUtil.DestroyAllChildren(listViewRoot);
            foreach (var netItem in netItems)
            {
                DfListItem_InvenItem item         = AddListItem<DfListItem_InvenItem>(itemPrefab, listViewRoot);
                // Initialize is async void, so each row's icon and buttons appear after that row's
                // own icon load finishes.
                item.Initialize(netItem);
            }
        }





        public async void OnClick_OpenWeaponEvolutionQuiz()
        {
            Debug.Log("OnClick_WeaponEvolutionPopup_Evolution");
            var windowManager           = JSingleton<JWindowManager>.Instance;
            var windowQuiz              = await windowManager.OpenWindowAsync<DfWindow_ItemQuiz>(true);

            var result                  = await windowQuiz.ShowRandomQuizPopup();
            // Only the exact result "correct" sends the reinforce request for _selectedNetdata.
            // Any other result shows a failure message box and closes the quiz window.
            if (result == "correct")
            {
                Debug.Log("Item Reinforce Request");
                // ReinforceItem is awaited before the success popup, so the popup appears only
                // after that call returns.
                await JGameNetClient.ReinforceItem(_selectedNetdata);
                windowQuiz.ShowSuccessPopup();
            }
            else
            {
                Debug.Log("Item Reinforce Fail.");

                windowManager.ShowMessageBox(eMessageBoxType.OK, $"무기 진화에 실패하였습니다.");
                windowQuiz.CloseWindow();
            }
        }


        public async void OnClick_OpenWeaponEvolutionPopup()
        {
            var netItemInventory        = JGameClientInstance.NetMyItemInventory;
            var netItem                 = netItemInventory.CurrentWeapon;
            var diItem                  = netItem.DataInfo;
            _selectedNetdata = netItem;

            // Fills and shows the ReinforcePopup panel. Both images get the current weapon's icon,
            // which is loaded twice, and the bonus and rate texts are fixed.
            ReinforcePopup.Root.SetActive(true);
            ReinforcePopup.CurItemImage.sprite = await JGuiHelper.LoadIconAsync(diItem.IconName);
            ReinforcePopup.NextItemImage.sprite = await JGuiHelper.LoadIconAsync(diItem.IconName);
            ReinforcePopup.NextItemDesc.text = $"+20";
            ReinforcePopup.ReinforceButtonText.text = $"강화(성공률: 100%";
        }

        public void CloseWeaponEvolutionPopup()
        {
            // Hides the panel that OpenReinforcePopup shows.
            WeaponEvolutionPopup.Root.SetActive(false);
        }

        public async void OnClick_OpenReinforceQuiz()
        {
            Debug.Log("OnClick_ReinforcePopup_Reinforce");
            var windowManager = JSingleton<JWindowManager>.Instance;
            var windowQuiz = await windowManager.OpenWindowAsync<DfWindow_ItemQuiz>(true);
            var result = await windowQuiz.ShowRandomQuizPopup();
            if (result == "correct")
            {
                Debug.Log("Item Reinforce Request");
                await JGameNetClient.ReinforceItem(_selectedNetdata);
                windowQuiz.ShowSuccessPopup();
            }
            else
            {
                Debug.Log("Item Reinforce Fail.");
                windowManager.ShowMessageBox(eMessageBoxType.OK, $"아이템 강화에 실패하였습니다.");
                windowQuiz.CloseWindow();
            }
        }

        public void OpenReinforcePopup(JNetData_Item netItem, Sprite icon)
        {
            var diItem                  = netItem.DataInfo;
            // The next-grade data is the same object as the current data, so both name texts show
            // the same description.
            var diNextGradeItem         = diItem;
            _selectedNetdata            = netItem;

            // Shows the WeaponEvolutionPopup panel. A row passes the sprite it already shows,
            // while OnClick_OpenWeaponReinforcePopup passes a freshly loaded icon of the current
            // weapon.
            WeaponEvolutionPopup.Root.SetActive(true);
            WeaponEvolutionPopup.CurItemImage.sprite = icon;
            WeaponEvolutionPopup.NextItemImage.sprite = icon;
            WeaponEvolutionPopup.CurItemName.text = diItem.Desc;
            WeaponEvolutionPopup.NextItemName.text = diNextGradeItem.Desc;
            // 100% 성공 가정
            WeaponEvolutionPopup.NextItemDesc.text = $"+20";
            WeaponEvolutionPopup.EvolutionButtonText.text = $"진화(성공률: 100%";
        }

        public async void OnClick_OpenWeaponReinforcePopup()
        {
            var netItemInventory        = JGameClientInstance.NetMyItemInventory;

            var netItem                 = netItemInventory.CurrentWeapon;
            var icon                    = await JGuiHelper.LoadIconAsync(netItem.DataInfo.IconName);

            OpenReinforcePopup(netItem, icon);
        }

        public void CloseReinforcePopup()
        {
            // Hides the panel that OnClick_OpenWeaponEvolutionPopup shows.
            ReinforcePopup.Root.SetActive(false);
        }
    }
}
