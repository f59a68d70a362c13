/*
 * Runs the inventory window: a weapon tab and two storage tabs listing main-storage items, an
 * equipped-item panel, an avatar preview, and reinforcement and evolution popups. OnTab shows the
 * matching NTabBase root from the array built in Awake, rebuilds the storage list filtered by item
 * flags, and refreshes the equipped-item icons; RefreshWindow re-enters it for the current tab.
 * The avatar preview is spawned under CharacterInfo.AvatarRoot on enable and destroyed on disable.
 * The popup openers store the chosen item in _selectedNetdata, which the quiz handlers send in a
 * reinforce request when the quiz returns "correct".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Zensator.Game.MetaCampus
{
    public class McWindow_Inventory : JWindow_base
    {
        #region records UI
        [Serializable]
        public class NBaseInfo
        {
            public Text Gold;
            public Text Diamond;
        }

        [Serializable]
        public class NEquipItemSlot
        {
            public Image EmptyIcon;
            public Image Icon;
        }

        [Serializable]
        public class NCharacterInfo
        {
            public Transform  AvatarRoot;
        }

        [Serializable]
        public class NTabBase
        {
            public GameObject Root;
        }

        [Serializable]
        public class NWeaponInfo : NTabBase
        {
            public Text Name;
        }

        [Serializable]
        public class NStorageEquipItem : NTabBase
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }

        [Serializable]
        public class NStorageConsumeItem : NTabBase
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }

        [Serializable]
        public class NWeaponEvolutionPopup
        {
            public GameObject Root;
            public Text CurItemName;
            public Text NextItemName;
            public Image CurItemImage;
            public Image NextItemImage;
            public Image MaterialIcon;
            public Text MaterialValue;
            public Text NextItemDesc;
            public Text EvolutionButtonText;
        }

        [Serializable]
        public class NReinforcePopup
        {
            public GameObject Root;
            public Image CurItemImage;
            public Image NextItemImage;
            public Image MaterialIcon;
            public Text NextItemDesc;
            public Text ReinforceButtonText;
        }

        public NBaseInfo BaseInfo = new NBaseInfo();
        /// <summary>
        /// Indexed by (int)eEquipItemSlot, so the array must cover every slot value used;
        /// RefreshEquipItemUI only touches the Head, Chest and Neck entries.
        /// </summary>
        public NEquipItemSlot[] EquipItemSlots = new NEquipItemSlot[14];
        public NCharacterInfo CharacterInfo = new NCharacterInfo();
        public NWeaponInfo WeaponInfo = new NWeaponInfo();
        public NStorageEquipItem StorageEquipItem = new NStorageEquipItem();
        public NStorageConsumeItem StorageConsumeItem = new NStorageConsumeItem();
        public NWeaponEvolutionPopup WeaponEvolutionPopup = new NWeaponEvolutionPopup();    //  무기 진화  //
        public NReinforcePopup ReinforcePopup = new NReinforcePopup();  //  아이템 강화  //
        #endregion

        public static McWindow_Inventory Instance = null;

        public enum eTab
        {
            Weapon,
            EquipItem,
            CostumeItem,
            Max
        }

        private eTab _currentTab = eTab.Weapon;
        public eTab CurrentTab => _currentTab;

        /// <summary>
        /// Set by both popup openers and read by both quiz handlers; it stays null until a popup
        /// has been opened.
        /// </summary>
        private JNetData_Item _selectedNetdata = null;
        public JNetData_Item SelectedNetdata => _selectedNetdata;  //  만들어진 강화 팝업에서 선택된 아이템.  //

        /// <summary>
        /// Holds the preview avatar loaded asynchronously by RefreshCharacterInfo; it is null until
        /// that load finishes.
        /// </summary>
        private JAvatar _invenAvatar = null;
        public JAvatar InvenAvatar => _invenAvatar;

        private NTabBase[] _tabRoots;

        public override void Awake()
        {
            base.Awake();

            Instance = this;

            // The order must match eTab: Weapon maps to WeaponInfo, EquipItem to StorageEquipItem
            // and CostumeItem to StorageConsumeItem, because OnTab compares each array index with
            // the enum value.
            _tabRoots = new NTabBase[3];
            _tabRoots[0] = WeaponInfo;
            _tabRoots[1] = StorageEquipItem;
            _tabRoots[2] = StorageConsumeItem;
        }

        public void OnEnable()
        {
            // The tab resets to Weapon each time the window is shown.
            OnTab(eTab.Weapon);
            RefreshBaseInfo();
            RefreshCharacterInfo();
        }

        public override void OnDisable()
        {
            // Removes the preview spawned by RefreshCharacterInfo, so re-enabling the window does
            // not stack a second avatar.
            JUtil.DestroyAllChildren(CharacterInfo.AvatarRoot);
            base.OnDisable();
        }

        public void OnTab_Weapon(bool active)
        {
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
            OnTab(_currentTab);
        }

        public void OnTab(eTab tab)
        {
            Debug.Log("[InvenTab]" + tab.ToString());
            _currentTab = tab;
            for (int i = 0; i < _tabRoots.Length; ++i)
                _tabRoots[i].Root.SetActive(i == (int)tab);

            // Null entries stand for empty storage slots and are dropped; the query is deferred
            // and only evaluated when a list is built.
            var items = from m in JGameClientInstance.NetMyItemInventory.MainStorageItems
                        where m != null
                        select m;

            switch (_currentTab)
            {
                case eTab.EquipItem:
                    // Equipment that is also flagged as a costume is left to the costume tab, so
                    // no item appears in both lists.
                    RefreshStorageItems(_currentTab, from m in items where m.DataInfo.IsEquipItem && !m.DataInfo.IsCostumeItem select m);
                    break;
                case eTab.CostumeItem:
                    RefreshStorageItems(_currentTab, from m in items where m.DataInfo.IsCostumeItem select m);
                    break;
                // The weapon tab has no storage list, so nothing is rebuilt for it.
                case eTab.Weapon:
                    break;
            }

            // Runs for every tab, so the equipped-item icons stay current after any equip change
            // followed by RefreshWindow.
            RefreshEquipItemUI();
        }

        public void RefreshBaseInfo()
        {
            var netUser = JNetDataCenter.ClientInstance.NetUser;
            var netAvatar = JNetDataCenter.ClientInstance.NetMyAvatar;
            var netState = JNetDataCenter.ClientInstance.NetLearningState;
            BaseInfo.Gold.text = string.Format("{0}", netUser.Gold);
            BaseInfo.Diamond.text = string.Format("{0}", netUser.Diamond);
        }

        public async void RefreshCharacterInfo()
        {
            var items = JNetDataCenter.ClientInstance.NetMyAvatarDetail.ItemInventory;
            // The method is async void, so its caller continues before the avatar exists;
            // OnDoubleClick_EquipItem uses _invenAvatar and needs this load to have completed.
            _invenAvatar = await JGameInstance.ClientInstance.LoadMyAvatarAsync(CharacterInfo.AvatarRoot, true);
        }

        //  장착 아이템 UI 새로고침  //
        public async void RefreshEquipItemUI()
        {
            // Only these three slots have their icons refreshed; other EquipItemSlots entries are
            // left unchanged.
            var itemSlots = new eEquipItemSlot[] { eEquipItemSlot.Head, eEquipItemSlot.Chest, eEquipItemSlot.Neck };
            for (int i = 0; i < itemSlots.Length; ++i)
            {
                var slot = itemSlots[i];
                var netItem = GetEquipItem(slot);
                var itemSlot = EquipItemSlots[(int)slot];
                itemSlot.EmptyIcon.gameObject.SetActive(netItem == null);
                itemSlot.Icon.gameObject.SetActive(netItem != null);
                if (netItem != null)
                    itemSlot.Icon.sprite = await JGuiHelper.LoadIconAsync(netItem.DataInfo.IconName);
            }
        }

        public JNetData_Item GetEquipItem(eEquipItemSlot slot)
        {
            return JGameClientInstance.NetMyItemInventory.GetEquipItem(slot);
        }

        public void OnDoubleClick_EquipItem(int slot)
        {
            // Integer overload for UI events, which cannot pass the enum directly; the value is
            // cast to eEquipItemSlot.
            OnDoubleClick_EquipItem((eEquipItemSlot)slot);
        }

        //  장착 아이템 더블 클릭 : 장착 해제.  //
        public async void OnDoubleClick_EquipItem(eEquipItemSlot slot)
        {
            var netItem = GetEquipItem(slot);
            // Empty slots and the right-hand slot are ignored, so a double click never unequips
            // the right-hand item here.
            if (netItem == null || slot == eEquipItemSlot.RightHand)
                return;

            // The preview avatar is updated locally first, without changing net data or sending
            // anything.
            await _invenAvatar.ItemInventory.UnequipItem(netItem.ItemID, updateNetData: false, netSend: false);
            // Then the player's own avatar inventory is updated with net data and a send, after
            // which the window redraws the current tab.
            await JGameClientInstance.MyAvatarItemInventory.UnequipItem(netItem.ItemID, updateNetData: true, netSend: true);

            RefreshWindow();
        }

        //  저장 아이템 새로고침  //
        public void RefreshStorageItems(eTab tab, IEnumerable<JNetData_Item> netItems)
        {
            // The costume tab fills the StorageConsumeItem list; every other tab fills the
            // StorageEquipItem list.
            var root = tab == eTab.CostumeItem ? StorageConsumeItem.ListViewRoot : StorageEquipItem.ListViewRoot;
            var prefab = tab == eTab.CostumeItem ? StorageConsumeItem.ListViewPrefab : StorageEquipItem.ListViewPrefab;

            // Old entries are destroyed before new ones are added, so repeated calls rebuild the
            // list rather than append to it.
            JUtil.DestroyAllChildren(root);
            foreach (var item in netItems)
                AddListItem<McListItem_InvenItem>(prefab, root).Initialize(item);
        }

        //  진화 창에서 퀴즈 OK 클릭시.  //
        public async void OnClick_OpenWeaponEvolutionQuiz()
        {
            Debug.Log("OnClick_WeaponEvolutionPopup_Evolution");
            // Opens the quiz window, awaits one random quiz, then branches on the returned string;
            // the reinforce quiz handler follows the same path.
            var windowQuiz = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<McWindow_ItemQuiz>(true);
            var result = await windowQuiz.ShowRandomQuizPopup();
            if (result == "correct")
            {
                Debug.Log("Item Reinforce Request");
                // Sends _selectedNetdata, set earlier by a popup opener, and waits for the reply
                // before showing the success popup.
                await JGameNetClient.ReinforceItem(_selectedNetdata);
                windowQuiz.ShowSuccessPopup();
            }
            else
            {
                Debug.Log("Item Reinforce Fail.");
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "무기 진화에 실패하였습니다.");
                // For any result other than "correct", a message box is shown and the quiz window
                // is closed without sending a request.
                windowQuiz.CloseWindow();
            }
        }

        public async void OnClick_OpenWeaponEvolutionPopup()
        {
            // Fills the ReinforcePopup fields for the currently equipped weapon and records that
            // weapon as the selected item.
            var netItem = JGameClientInstance.NetMyItemInventory.CurrentWeapon;
            var dataItem = netItem.DataInfo;
            _selectedNetdata = netItem;
            ReinforcePopup.Root.SetActive(true);
            ReinforcePopup.CurItemImage.sprite = await JGuiHelper.LoadIconAsync(dataItem.IconName);
            // The current and next images use the same icon, and the description and button texts
            // are fixed strings.
            ReinforcePopup.NextItemImage.sprite = await JGuiHelper.LoadIconAsync(dataItem.IconName);
            ReinforcePopup.NextItemDesc.text = string.Format("+20");
            ReinforcePopup.ReinforceButtonText.text = string.Format("강화(성공률: 100%");
        }
        public void CloseWeaponEvolutionPopup()
        {
            WeaponEvolutionPopup.Root.SetActive(false);
        }

        //  강화 창에서 퀴즈 OK 클릭시.  //
        public async void OnClick_OpenReinforceQuiz()
        {
            Debug.Log("OnClick_ReinforcePopup_Reinforce");
            var windowQuiz = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<McWindow_ItemQuiz>(true);
            var result = await windowQuiz.ShowRandomQuizPopup();
            if (result == "correct")
            {
                Debug.Log("Item Reinforce Request");
                // Sends the same request as the evolution quiz handler; only the failure message
                // differs.
                await JGameNetClient.ReinforceItem(_selectedNetdata);
                windowQuiz.ShowSuccessPopup();
            }
            else
            {
                Debug.Log("Item Reinforce Fail.");
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "아이템 강화에 실패하였습니다.");
                windowQuiz.CloseWindow();
            }
        }

        public void OpenReinforcePopup(JNetData_Item netItem, Sprite icon)
        {
            var dataItem = netItem.DataInfo;
            // nextDataItem refers to the same data object, so the current and next names show the
            // same Desc.
            var nextDataItem = dataItem;

            _selectedNetdata = netItem;

            // Fills the WeaponEvolutionPopup fields, using the supplied icon for both images.
            WeaponEvolutionPopup.Root.SetActive(true);
            WeaponEvolutionPopup.CurItemImage.sprite = icon;
            WeaponEvolutionPopup.NextItemImage.sprite = icon;
            WeaponEvolutionPopup.CurItemName.text = dataItem.Desc;
            WeaponEvolutionPopup.NextItemName.text = nextDataItem.Desc;
            WeaponEvolutionPopup.NextItemDesc.text = string.Format("+20");
            WeaponEvolutionPopup.EvolutionButtonText.text = string.Format("진화(성공률: 100%");
        }
        public async void OnClick_OpenWeaponReinforcePopup()
        {
            var netItem = JGameClientInstance.NetMyItemInventory.CurrentWeapon;
            // Loads the current weapon's icon before passing it to OpenReinforcePopup.
            var icon = await JGuiHelper.LoadIconAsync(netItem.DataInfo.IconName);
            OpenReinforcePopup(netItem, icon);
        }
        public void CloseReinforcePopup()
        {
            ReinforcePopup.Root.SetActive(false);
        }
    }
}
