/*
 * Runs the store window, with a Buy tab split into equipment, consumable and costume sub-tabs and
 * a Sell tab listing the player's main-storage items. OnTab and OnBuyTab both feed into
 * RefreshStoreItemList, which rebuilds the visible list from the cached store catalogue or from
 * the item inventory, depending on _currentTab. Selecting an entry fills an info panel and records
 * _selectedBuyItem or _selectedSellItem. OnClick_Purchase and OnClick_Sell confirm through a
 * YES/NO message box, call the network client, then refresh gold and raise OnUpdateFieldUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
    public class McWindow_Store : JWindow_base
    {
        #region records UI
        [Serializable]
        public class NBaseInfo
        {
            public Text Gold;
            public Text Diamond;
        }
        [Serializable]
        public class NBuy
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
            public GameObject PopupRoot;
            public Text Name;
            public Image Icon;
            public Text Description;
            public Text Price;
        }

        [Serializable]
        public class NSell
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
            public Text Name;
            public Image Icon;
            public Text Description;
            public Text Count;
            public Text Price;
        }

        /// <summary>
        /// Indexed by (int)eTab, with one root per top-level tab.
        /// </summary>
        public GameObject[] TabRoots = new GameObject[(int)eTab.Max];
        public NBaseInfo BaseInfo = new NBaseInfo();
        public NBuy Buy = new NBuy();
        public NSell Sell = new NSell();
        #endregion

        public static McWindow_Store Instance = null;

        public enum eTab
        {
            Buy,
            Sell,
            Max
        }

        public enum eBuyTab
        {
            EquipItem,
            ConsumeItem,
            Costume,
            Max
        }

        private eTab _currentTab = eTab.Buy;
        private eBuyTab _currentBuyTab = eBuyTab.EquipItem;
        /// <summary>
        /// Cached copy of the client's store catalogue, filled in RefreshStoreItemList.
        /// </summary>
        private List<JNetData_StoreItem> _netStoreItems = null;
        public List<JNetData_StoreItem> NetStoreItems => _netStoreItems;
        /// <summary>
        /// Set by the ShowInfo methods and read by the purchase and sell handlers, including inside
        /// their confirmation callbacks.
        /// </summary>
        private JNetData_StoreItem _selectedBuyItem;
        private JNetData_Item _selectedSellItem;

        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }

        public void OnEnable()
        {
            // Gold and diamond are refreshed before the Buy tab is opened, so the window always
            // starts on Buy.
            RefreshBaseInfo();
            OnTab(eTab.Buy);
        }

        /// <summary>
        /// Integer overload for UI events; the value is cast to eTab.
        /// </summary>
        public void OnTab(int tab)
        {
            OnTab((eTab)tab);
        }

        public void OnTab(eTab tab)
        {
            _currentTab = tab;
            for (int i = 0; i < TabRoots.Length; ++i)
                TabRoots[i].SetActive(i == (int)tab);

            switch(_currentTab)
            {
                case eTab.Buy:
                    // Choosing Buy always resets the sub-tab to EquipItem.
                    OnBuyTab(eBuyTab.EquipItem);
                    break;
                case eTab.Sell:
                    RefreshStoreItemList();
                    break;
            }
        }

        public void OnBuyTab(int tab)
        {
            OnBuyTab((eBuyTab)tab);
        }

        public void OnBuyTab(eBuyTab tab)
        {
            _currentBuyTab = tab;
            RefreshStoreItemList();
        }

        public void RefreshBaseInfo()
        {
            var netUser = JNetDataCenter.ClientInstance.NetUser;
            var netAvatar = JNetDataCenter.ClientInstance.NetMyAvatar;
            var netState = JNetDataCenter.ClientInstance.NetLearningState;
            BaseInfo.Gold.text = string.Format("{0}", netUser.Gold);
            BaseInfo.Diamond.text = string.Format("{0}", netUser.Diamond);
        }

        public async void RefreshStoreItemList()
        {
            Transform listRoot = Buy.ListViewRoot;
            GameObject listPrefab = Buy.ListViewPrefab;
            // The avatar's class key restricts every Buy sub-tab to items valid for that class.
            int avatarClassKey = JNetDataCenter.ClientInstance.NetMyAvatar.DataInfo_AvatarClass.Key;

            switch (_currentTab)
            {
                case eTab.Buy:
                    _netStoreItems = JNetDataCenter.ClientInstance.StoreItems;
                    // The catalogue is fetched only when the cached list is empty, and the result
                    // is written back to ClientInstance.StoreItems so later refreshes reuse it; an
                    // empty catalogue therefore triggers a fetch on every refresh.
                    if (_netStoreItems.Count == 0)
                        JNetDataCenter.ClientInstance.StoreItems = _netStoreItems = await JGameNetClient.GetStoreItems();

                    var netItems = _netStoreItems.AsEnumerable();
                    switch (_currentBuyTab)
                    {
                        case eBuyTab.EquipItem:
                            netItems = from m in netItems
                                       where m.DataInfo.IsEquipItem && !m.DataInfo.IsCostumeItem && m.DataInfo.IsValidClassKey(avatarClassKey)
                                       select m;
                            break;
                        case eBuyTab.ConsumeItem:
                            // Every item not flagged as equipment lands in this sub-tab.
                            netItems = from m in netItems
                                       where !m.DataInfo.IsEquipItem && m.DataInfo.IsValidClassKey(avatarClassKey)
                                       select m;
                            break;
                        case eBuyTab.Costume:
                            netItems = from m in netItems
                                       where m.DataInfo.IsCostumeItem && m.DataInfo.IsValidClassKey(avatarClassKey)
                                       select m;
                            break;
                    }

                    // Old entries are destroyed first, so switching sub-tabs replaces the list.
                    JUtil.DestroyAllChildren(listRoot);
                    foreach (var item in netItems)
                        AddListItem<McListItem_StoreItem_Buy>(listPrefab, listRoot).Initialize(item);
                    break;
                case eTab.Sell:
                    listRoot = Sell.ListViewRoot;
                    listPrefab = Sell.ListViewPrefab;

                    // Null entries are empty storage slots and are skipped.
                    var sellItems = from m in JNetDataCenter.ClientInstance.NetItemInventory.MainStorageItems
                                    where m != null
                                    select m;

                    JUtil.DestroyAllChildren(listRoot);
                    foreach (var item in sellItems)
                        AddListItem<McListItem_StoreItem_Sell>(listPrefab, listRoot).Initialize(item);
                    break;
            }
        }

        public async void ShowBuyItemInfo(JNetData_StoreItem item)
        {
            if (item == null) return;

            _selectedBuyItem = item;
            var dataItem = _selectedBuyItem.DataInfo;

            Buy.PopupRoot.SetActive(true);
            Buy.Name.text = dataItem.Name;
            Buy.Description.text = dataItem.Desc;
            // The n0 format adds group separators and drops decimals, e.g. 12500 shows "12,500"
            // under a culture that groups with commas.
            Buy.Price.text = string.Format("{0:n0}", _selectedBuyItem.BuyPrice);
            // The icon is assigned last, after the text fields are already filled.
            Buy.Icon.sprite = await JGuiHelper.LoadIconAsync(dataItem.IconName);
        }

        public void OnClick_CloseBuyPopup()
        {
            Buy.PopupRoot.SetActive(false);
        }

        public void OnClick_Purchase()
        {
            if (_selectedBuyItem == null)
                return;

            var netUser = JNetDataCenter.ClientInstance.NetUser;
            var netItemInventory = JNetDataCenter.ClientInstance.NetItemInventory;
            var dataItem = _selectedBuyItem.DataInfo;
            int itemCount = 1;

            // Gold is checked on the client before the confirmation dialog appears.
            if (netUser.Gold < _selectedBuyItem.BuyPrice)
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "골드가 부족합니다.");
                return;
            }

            // Storage space is only checked for consumable or equipment items; for example, a
            // costume flagged as neither skips the check.
            if (dataItem.IsConsumableItem || dataItem.IsEquipItem)
            {
                if (netItemInventory.MainStorageEmptySlotCount < itemCount)
                {
                    JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "저장 공간이 부족합니다.");
                    return;
                }
            }

            string msg = string.Format("{0}를(을) 구입하시겠습니까?", dataItem.Name);
            // The callback reads _selectedBuyItem when the button is pressed, not when the dialog
            // was opened.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, msg, async (r) =>
            {
                if (r == eMessageBoxButton.NO) return;

                // Waits for the purchase reply before closing the popup and refreshing gold; the
                // buy list itself is not rebuilt.
                await JGameNetClient.BuyItem(netUser.UserID, netUser.ActiveAvatarID, _selectedBuyItem, itemCount);
                Debug.Log("BuyItem:");
                Buy.PopupRoot.SetActive(false);
                RefreshBaseInfo();
                // Raises OnUpdateFieldUI so listeners outside this window can update after the
                // purchase.
                JEventHandler.ExecuteEvent(JGameEvents.OnUpdateFieldUI);
            });
        }

        public async void ShowSellItemInfo(JNetData_Item item)
        {
            if (item == null) return;

            _selectedSellItem = item;
            var dataItem = _selectedSellItem.DataInfo;

            Sell.Name.text = dataItem.Name;
            Sell.Description.text = dataItem.Desc;
            Sell.Price.text = string.Format("{0:n0}", _selectedSellItem.DataInfo.SellPrice);
            Sell.Icon.sprite = await JGuiHelper.LoadIconAsync(dataItem.IconName);
            // The sell count always starts at 1, matching the fixed itemCount that OnClick_Sell
            // sends.
            Sell.Count.text = "1";
        }

        public void OnClick_SellItem_IncreaseCount()
        {

        }

        public void OnClick_SellItem_DecreaseCount()
        {

        }

        public void OnClick_Sell()
        {
            if (_selectedSellItem == null) return;

            var netUser = JNetDataCenter.ClientInstance.NetUser;
            var netItemInventory = JNetDataCenter.ClientInstance.NetItemInventory;
            var dataItem = _selectedSellItem.DataInfo;
            int itemCount = 1;

            string msg = string.Format("{0}를(을) 판매하시겠습니까?", dataItem.Name);
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, msg, async (r) =>
            {
                if (r == eMessageBoxButton.NO) return;

                // SellItem returns a string and is awaited before anything is refreshed.
                string error = await JGameNetClient.SellItem(netUser.UserID, netUser.ActiveAvatarID, _selectedSellItem, itemCount);
                if (error == "")
                    Debug.Log("SellItem:" + error);
                RefreshBaseInfo();
                // _currentTab is Sell at this point, so this rebuilds the sell list from the
                // updated inventory.
                RefreshStoreItemList();
                JEventHandler.ExecuteEvent(JGameEvents.OnUpdateFieldUI);
            });
        }

        public void PurchaseInventorySlot()
        {

        }
    }
}
