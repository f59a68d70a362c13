/*
 * Store window with buy and sell tabs. It lists store items or the player's storage items as rows,
 * shows a detail panel for the clicked row, and confirms each trade through a yes/no message box.
 * The buy list is cached in the shared JNetDataCenter client data and fetched from the server only
 * while that cache is empty. After a confirmed trade it refreshes the gold and diamond labels and
 * fires OnUpdateFieldUI; selling also rebuilds the list. Rows call back through the static
 * Instance set in Awake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.Game.DinoAdventure
{
    /// <summary>
    /// 상점 관련 창을 담당합니다.
    /// </summary>
    public class DaWindow_Store : JWindow_base
    {
        public enum eTab
        {
            Buy, Sell, Max
        }

        public enum eBuyTab
        {
            EquipItem, ConsumeItem, Costume, Max
        }

        [Serializable]
        public class NBaseInfo
        {
            public UnityEngine.UI.Text   Gold;
            public UnityEngine.UI.Text   Diamond;
        }

        [Serializable]
        public class NBuy
        {
            public Transform             ListViewRoot;
            public GameObject            ListViewPrefab;
            public GameObject            PopupRoot;
            public UnityEngine.UI.Text   Name;    
            public UnityEngine.UI.Image  Icon;
            public UnityEngine.UI.Text   Description;
            public UnityEngine.UI.Text   Price;
        }

        [Serializable]
        public class NSell
        {
            public Transform             ListViewRoot;
            public GameObject            ListViewPrefab;
            public UnityEngine.UI.Text   Name;
            public UnityEngine.UI.Image  Icon;
            public UnityEngine.UI.Text   Description;
            public UnityEngine.UI.Text   Count;
            public UnityEngine.UI.Text   Price;
        }

        // 참조 -------------------------------------------
        public static DaWindow_Store Instance;

        // 변수 -------------------------------------------
        private eTab                  _currentTab             = eTab.Buy;
        private eBuyTab               _currentBuyTab          = eBuyTab.EquipItem;
        private List<JNetData_StoreItem>  _netStoreItems      = null;
        private JNetData_StoreItem        _selectedBuyItem    = null;
        private JNetData_Item         _selectedSellItem       = null;

        /// <summary>
        /// Indexed by eTab value: the buy page first, the sell page second.
        /// </summary>
        public GameObject[]           TabRoots                = new GameObject[(int)eTab.Max];
        public NBaseInfo              BaseInfo                = new NBaseInfo();
        public NBuy                   Buy                     = new NBuy();
        public NSell                  Sell                    = new NSell();
        public List<JNetData_StoreItem>   NetStoreItems           => _netStoreItems;

        // 유니티 함수들 -----------------------------------
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        // 기능 함수들 -------------------------------------
        public void OnEnable()
        {
            RefreshBaseInfo();
            // Opening the window always shows the buy tab on its equipment sub-tab, because OnTab
            // resets the sub-tab.
            OnTab(eTab.Buy);
        }

        public void OnTab(int tab)
        {
            OnTab((eTab)tab);
        }
        public void OnTab(eTab tab)
        {
            _currentTab = tab;

            for (int i = 0; i < TabRoots.Length; ++i)
            {
                TabRoots[i].SetActive(i == (int)tab);
            } // foreach

            switch (_currentTab)
            {
                // Choosing Buy resets the sub-tab to equipment, and the list is rebuilt through
                // OnBuyTab.
                case eTab.Buy:  OnBuyTab(eBuyTab.EquipItem); break;
                case eTab.Sell: RefreshStoreItemList(); break;
            }
        }

        public void OnBuyTab(int tab)
        {
            OnBuyTab((eBuyTab)tab);
        }
        public void OnBuyTab(eBuyTab tab)
        {
            // The sub-tab is recorded before rebuilding because RefreshStoreItemList filters by
            // it.
            _currentBuyTab = tab;
            RefreshStoreItemList();
        }
        public void RefreshBaseInfo()
        {
            var netUser          = JNetDataCenter.ClientInstance.NetUser;
            var netAvatar        = JNetDataCenter.ClientInstance.NetMyAvatar;
            var netLearningState = JNetDataCenter.ClientInstance.NetLearningState;

            BaseInfo.Gold.text    = $"{netUser.Gold}";
            BaseInfo.Diamond.text = $"{netUser.Diamond}";
        }

        // 상점 아이템들 갱신
        public async void RefreshStoreItemList()
        {
            // Defaults to the buy list's root and prefab; the sell case switches to its own before
            // building rows.
            Transform listRoot  = Buy.ListViewRoot;
            GameObject listPrefab = Buy.ListViewPrefab;

            switch (_currentTab)
            {
                case eTab.Buy:
                    _netStoreItems = JNetDataCenter.ClientInstance.StoreItems;
                    // An empty cache triggers a fetch whose result is stored both here and back in
                    // the shared data. If the server also returns an empty list, the next refresh
                    // fetches again.
                    if (_netStoreItems.Count == 0)
                    {
                        _netStoreItems = JNetDataCenter.ClientInstance.StoreItems = await JGameNetClient.GetStoreItems();
                    }

                    var filteredItems = _netStoreItems.AsEnumerable();
                    switch(_currentBuyTab)
                    {
                        // These are the same filters as the inventory tabs: equip but not costume,
                        // non-equip, and every costume.
                        case eBuyTab.EquipItem: filteredItems = filteredItems.Where(m => m.DataInfo.IsEquipItem == true && m.DataInfo.IsCostumeItem == false); break;
                        case eBuyTab.ConsumeItem: filteredItems = filteredItems.Where(m => m.DataInfo.IsEquipItem == false); break;
                        case eBuyTab.Costume: filteredItems = filteredItems.Where(m => m.DataInfo.IsCostumeItem == true); break;
                    }
                   
                    
                    JUtil.DestroyAllChildren(listRoot);
                    foreach (JNetData_StoreItem iter in filteredItems)
                    {
                        var listItem = AddListItem<DaListItem_StoreItem_Buy>(listPrefab, listRoot);
                        listItem.Initialize(iter);
                    } // foreach
                    break;

                case eTab.Sell:
                    listRoot   = Sell.ListViewRoot;
                    listPrefab = Sell.ListViewPrefab;

                    // Every non-null main storage item is listed for sale, with no filter by type.
                    IEnumerable<JNetData_Item> mainStorageItems = JNetDataCenter.ClientInstance.NetItemInventory.MainStorageItems.Where(m => m != null);
                    JUtil.DestroyAllChildren(listRoot);
                    foreach (JNetData_Item iter in mainStorageItems)
                    {
                        var listItem = AddListItem<DaListItem_StoreItem_Sell>(listPrefab, listRoot);
                        listItem.Initialize(iter);
                    } // foreach 
                    break;
            } // switch
        }

        public async void ShowBuyItemInfo(JNetData_StoreItem item)
        {
            // A null item leaves the previous selection and panel as they were.
            if (item == null)
            {
                return;
            }

            _selectedBuyItem = item;

            var dataInfo  = _selectedBuyItem.DataInfo;

            Buy.PopupRoot.SetActive(true);
            Buy.Name.text = dataInfo.Name;
            Buy.Description.text = dataInfo.Desc;
            // The n0 format groups digits, so 12500 shows as 12,500 with the current culture's
            // separator.
            Buy.Price.text = $"{_selectedBuyItem.BuyPrice:n0}";
            // The text fields are filled before the icon load, so the icon appears last.
            Buy.Icon.sprite = await JGuiHelper.LoadIconAsync(dataInfo.IconName);
        }

        public void OnClick_CloseBuyPopup()
        {
            Buy.PopupRoot.SetActive(false);
        }

        public void OnClick_Purchase()
        {
            if (_selectedBuyItem == null)
            {
                return;
            }

            JNetData_User          netUser          = JNetDataCenter.ClientInstance.NetUser;
            JNetData_ItemInventory netItemInventory = JNetDataCenter.ClientInstance.NetItemInventory;
            JDataInfo_Item         itemInfo         = _selectedBuyItem.DataInfo;
            int                    itemCount        = 1;
            // The count is fixed at 1, so the cost equals the unit price: a 300 gold item needs at
            // least 300 gold.
            int                    buyPrice         = _selectedBuyItem.BuyPrice * itemCount;

            if (netUser.Gold < buyPrice)
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "골드가 부족합니다.");
                return;
            }

            if (itemInfo.IsConsumableItem || itemInfo.IsEquipItem) // 장비나 소모품은 저장소 확인.
            {
                // An item with neither flag, such as a costume that is not equip, skips the
                // storage check. Otherwise one free main storage slot is needed.
                if (netItemInventory.MainStorageEmptySlotCount < itemCount)
                {
                    JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "저장 공간이 부족합니다.");
                    return;
                }
            }

            string message = $"{itemInfo.Name}를(을) 구입하시겠습니까?";
            // Any button other than NO goes ahead with the purchase. The callback reads
            // _selectedBuyItem when the button is pressed, not when the box opened.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, message, async (r) =>
            {
                if (r == eMessageBoxButton.NO)
                {
                    return;
                }

                await JGameNetClient.BuyItem(netUser.UserID, netUser.ActiveAvatarID, _selectedBuyItem, itemCount);
                Debug.Log("BuyItem:");

                // The store list is not rebuilt after buying. Only the popup closes and the
                // currency labels refresh.
                Buy.PopupRoot.SetActive(false);
                RefreshBaseInfo();

                JEventHandler.ExecuteEvent(JGameEvents.OnUpdateFieldUI);
            }); // Item Buy.
        }

        public async void ShowSellItemInfo(JNetData_Item item)
        {
            // A null item leaves the sell panel and the previous selection unchanged. Unlike the
            // buy panel, there is no root to show here; the fields are filled in place.
            if (item == null)
            {
                return;
            }

            _selectedSellItem = item;

            var dataInfo      = _selectedSellItem.DataInfo;

            Sell.Name.text        = dataInfo.Name;
            Sell.Description.text = dataInfo.Desc;
            // The sell price comes from the item's data info, not from a store entry, and is
            // formatted like the buy price.
            Sell.Price.text       = $"{_selectedSellItem.DataInfo.SellPrice:n0}";
            Sell.Icon.sprite      = await JGuiHelper.LoadIconAsync(dataInfo.IconName);
            // The label always shows 1, matching the single unit that OnClick_Sell sends.
            Sell.Count.text       = "1";
        }

        public void OnClick_SellItem_IncreaseCount()
        {
            // 텍스트 UI로 올릴 것이라서 하지 않음.
        }

        public void OnClick_SellItem_DecreaseCount()
        {
            // 텍스트 UI로 올릴 것이라서 하지 않음.
        }

        public void OnClick_Sell()
        {
            if (_selectedSellItem == null)
            {
                return;
            }

            JNetData_User          netUser = JNetDataCenter.ClientInstance.NetUser;
            JNetData_ItemInventory netInventory = JNetDataCenter.ClientInstance.NetItemInventory;
            JDataInfo_Item itemInfo = _selectedSellItem.DataInfo;
            int itemCount = 1;

            string message = $"{itemInfo.Name}를(을) 판매하시겠습니까?";
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, message, async (r) =>
            {
                if (r == eMessageBoxButton.NO)
                {
                    return;
                }
                // Sends one unit of the item that is selected when the confirmation button is
                // pressed.
                string error = await JGameNetClient.SellItem(netUser.UserID, netUser.ActiveAvatarID, _selectedSellItem, itemCount);
                if(error == "")
                {
                    Debug.Log($"SellItem:{error}");
                }

                // The currency labels and the sell list are refreshed whatever string the request
                // returned. The list therefore shows the inventory as the client data holds it at
                // that moment.
                RefreshBaseInfo();
                RefreshStoreItemList();

                JEventHandler.ExecuteEvent(JGameEvents.OnUpdateFieldUI);
            }); // Item sell.
        }


        public void PurchaseInventorySlot()
        {
        } // func.




    } // DaWindow_Store
}
