/*
 * Inventory window: shows currency, the player's avatar, the equipped-slot icons and a filtered
 * item list, and runs item reinforcement through a quiz. A tab change filters the main storage
 * items into list rows and then redraws the equip slots; RefreshWindow repeats this for the
 * current tab after changes. Reinforcement stores the chosen item in _selectedNetdata, which the
 * reinforce quiz window reads to show its icon, and a correct answer sends the reinforce request.
 * The avatar model loaded into AvatarRoot when the window opens is destroyed when it closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    /// <summary>
    /// 인벤토리창을 담당합니다.
    /// </summary>
    public class DaWindow_Inventory : JWindow_base
    {
        public enum eTab
        {
            StorageItem, EquipItem, CostumeItem, Max
        }

        [Serializable]
        public class NBaseInfo
        {
            public Text      Gold;
            public Text      Diamond;
        }

        [Serializable]
        public class NEquipItemSlot
        {
            public Image     EmptyIcon;
            public Image     Icon;
        }

        [Serializable]
        public class NCharacterInfo
        {
            public Transform AvatarRoot;
        }

        [Serializable]
        public class NStorageItem
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }

        [Serializable]
        public class NReinforcePopup
        {
            public GameObject Root;
            public Text       CurItemName;
            public Text       NextItemName;
            public Image      CurItemImage;
            public Image      NextItemImage;
            public Image      MaterialIcon;
            public Text       NextItemDesc;
            public Text       ReinforceButtonText;
        }

        // 참조 -------------------------------------------
        public static DaWindow_Inventory Instance;

        // 변수 -------------------------------------------
        private eTab                  _currentTab             = eTab.StorageItem;
        private JNetData_Item         _selectedNetdata        = null;
        private JAvatar               _invenAvatar            = null;

        public NBaseInfo              BaseInfo                = new NBaseInfo();
        /// <summary>
        /// Indexed by eEquipItemSlot value, so entries must sit at the positions of the slots that
        /// RefreshEquipItemUI draws.
        /// </summary>
        public NEquipItemSlot[]       EquipItemSlots          = new NEquipItemSlot[14];
        public NCharacterInfo         CharacterInfo           = new NCharacterInfo();
        public NStorageItem           StorageItem             = new NStorageItem();
        public NReinforcePopup        ReinforcePopup          = new NReinforcePopup();
        public eTab                   CurrentTab              => _currentTab;
        public JNetData_Item          SelectedNetdata         => _selectedNetdata;
        public JAvatar                InvenAvatar             => _invenAvatar;

        // 유니티 ----------------------------------------
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        // 기능 함수들 ------------------------------------
        public void OnEnable()
        {
            // Opening the window starts on the equipment tab, not on the first tab in the enum.
            OnTab((int)eTab.EquipItem);

            RefreshBaseInfo();
            RefreshCharacterInfo();
        }

        public override void OnDisable()
        {
            // Clears the avatar model created by RefreshCharacterInfo, so the next opening loads a
            // fresh one.
            JUtil.DestroyAllChildren(CharacterInfo.AvatarRoot);
            base.OnDisable();
        }

        public void OnTab(int tab)
        {
            OnTab((eTab)tab);
        }
        public void RefreshWindow()
        {
            OnTab(_currentTab);
        }
        public void OnTab(eTab tab)
        {
            _currentTab = tab;

            // Empty storage slots hold null and are dropped. The query is lazy, so each case
            // filters the storage as it stands when the list is built.
            var myItems = JGameClientInstance.NetMyItemInventory.MainStorageItems.Where(m => m != null);
            switch (_currentTab)
            {
                // The storage tab takes non-equip items, the equip tab takes equip items that are
                // not costumes, and the costume tab takes every costume. An item that is a costume
                // but not equip therefore appears in both the storage and costume tabs.
                case eTab.StorageItem: RefreshStorageItems(myItems.Where(m => m.DataInfo.IsEquipItem == false)); break;
                case eTab.EquipItem:   RefreshStorageItems(myItems.Where(m => m.DataInfo.IsEquipItem == true && m.DataInfo.IsCostumeItem == false)); break;
                case eTab.CostumeItem: RefreshStorageItems(myItems.Where(m => m.DataInfo.IsCostumeItem == true)); break;
            }

            RefreshEquipItemUI();
        }

        public void RefreshBaseInfo()
        {
            var netUser   = JNetDataCenter.ClientInstance.NetUser;
            var netAvatar = JNetDataCenter.ClientInstance.NetMyAvatar;
            var netLearningState = JNetDataCenter.ClientInstance.NetLearningState;

            BaseInfo.Gold.text    = $"{netUser.Gold}";
            BaseInfo.Diamond.text = $"{netUser.Diamond}";
        }



        public async void RefreshCharacterInfo()
        {

            JNetData_ItemInventory netItemInventory = JNetDataCenter.ClientInstance.NetMyAvatarDetail.ItemInventory;

            // The loaded avatar is stored in _invenAvatar only once loading finishes.
            // OnDoubleClick_EquipItem depends on it being set by then.
            _invenAvatar = await JGameInstance.ClientInstance.LoadMyAvatarAsync(CharacterInfo.AvatarRoot, true);
        }

        public async void RefreshEquipItemUI()
        {
            // Only these four slots are drawn. Each shows its empty icon when nothing is equipped
            // and the item icon otherwise.
            eEquipItemSlot[] slots = new eEquipItemSlot[] { eEquipItemSlot.Head, eEquipItemSlot.Chest, eEquipItemSlot.RightHand, eEquipItemSlot.Neck };
            for(int i=0; i<slots.Length; i++)
            {
                eEquipItemSlot slot = slots[i];
                JNetData_Item netItem = GetEquipItem(slot);

                var slotUI = EquipItemSlots[(int)slot];
                slotUI.EmptyIcon.gameObject.SetActive(netItem == null);
                slotUI.Icon.gameObject.SetActive(netItem != null);
                // Icons load one after another, so later slots are updated only after the earlier
                // loads finish.
                if(netItem != null) slotUI.Icon.sprite = await JGuiHelper.LoadIconAsync(netItem.DataInfo.IconName);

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
            JNetData_Item netItem = GetEquipItem(slot);
            // A double-click on an empty slot or on the right-hand slot leaves it unchanged.
            if(netItem == null || slot == eEquipItemSlot.RightHand)
            {
                return;
            }

            // The item is unequipped on the displayed avatar model first, then on the client's own
            // avatar inventory. The window is redrawn only after both steps finish.
            await _invenAvatar.ItemInventory.UnequipItem(netItem.ItemID, false, false);
            await JGameClientInstance.MyAvatarItemInventory.UnequipItem(netItem.ItemID, true, true);

            RefreshWindow();
        }

        // 보관함 아이템들
        public void RefreshStorageItems(IEnumerable<JNetData_Item> netItems)
        {
            var parent = StorageItem.ListViewRoot;
            // Old rows are destroyed before one new row per item is added, so repeated refreshes
            // do not pile up rows.
            JUtil.DestroyAllChildren(parent);
            foreach (var iter in netItems)
            {
                var listItem = AddListItem<DaListItem_InvenItem>(StorageItem.ListViewPrefab, parent);
                listItem.Initialize(iter);
            }            
        }

        public void OpenReinforcePopup(DaListItem_InvenItem listItem)
        {
            var curDataInfo  = listItem.NetData.DataInfo;
            var nextDataInfo = curDataInfo;

            // Kept for the reinforce request and read by DaWindow_ItemReinforceQuiz to load its
            // icon, so this must run before the quiz opens.
            _selectedNetdata = listItem.NetData;

            ReinforcePopup.Root.SetActive(true);
            ReinforcePopup.CurItemImage.sprite  = listItem.Icon.sprite;
            ReinforcePopup.NextItemImage.sprite = listItem.Icon.sprite;
            ReinforcePopup.CurItemName.text     = curDataInfo.Desc;  
            ReinforcePopup.NextItemName.text    = nextDataInfo.Desc;
            ReinforcePopup.NextItemDesc.text    = "+20";
            ReinforcePopup.ReinforceButtonText.text = $"강화(성공률: 100%";
        }

        public void CloseReinforcePopup()
        {
            ReinforcePopup.Root.SetActive(false);
        }

        public async void OnClick_ReinforcePopup_Reinforce()
        {
            Debug.Log("OnClick_ReinforcePopup_Reinforce");

            // 퀴즈 가져와서 풀이
            DaWindow_ItemReinforceQuiz windowQuiz = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<DaWindow_ItemReinforceQuiz>(true);
            // Passing false keeps the quiz window open after the answer, so the success popup can
            // be shown on it.
            string result = await windowQuiz.ShowRandomQuizPopup(false);

            // Only the exact result "correct" sends the reinforce request for the stored item. Any
            // other result shows a failure message.
            if (result == "correct")
            {
                Debug.Log("Item Reinforce Request");
                await JGameNetClient.ReinforceItem(_selectedNetdata);
                windowQuiz.ShowSuccessPopup();
            }
            else
            {
                Debug.Log("Item Reinforce Fail.");
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, $"아이템 강화에 실패하였습니다.");
            }
        }
    }
}
