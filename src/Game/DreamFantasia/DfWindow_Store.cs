/*
 * Runs the store window with a Buy tab and a Sell tab. The buy list is fetched from the server
 * only when the cached list in the data center is empty, then stored back there. It is filtered by
 * the chosen buy sub-tab and by the avatar's class. The sell list is built from the non-null items
 * in main storage. Selecting a list entry fills that tab's info panel. Purchase and sale each ask
 * for yes-or-no confirmation, then call the server and refresh the currency display and the field
 * UI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_Store : JWindow_base
    {
        /// <summary>
        /// Indexed by eTab, and OnTab toggles every entry, so each must be assigned.
        /// </summary>
        [SerializeField] public GameObject[] TabRoots = new GameObject[(int)eTab.Max];
        [SerializeField] public NBaseInfo BaseInfo = new();
        [SerializeField] public NBuy Buy = new();
        [SerializeField] public NSell Sell = new();

        [System.Serializable]
        public class NBaseInfo
        {
            public Text     Gold;
            public Text     Diamond;
        }

        [System.Serializable]
        public class NBuy
        {
            public Transform    ListViewRoot;
            public GameObject   ListViewPrefab;

            public GameObject   PopupRoot;
            public Text         Name;
            public Image        Icon;
            public Text         Description;
            public Text         Price;
        }

        [System.Serializable]
        public class NSell
        {
            public Transform    ListViewRoot;
            public GameObject   ListViewPrefab;

            public Text         Name;
            public Image        Icon;
            public Text         Description;
            public Text         Count;
            public Text         Price;
        }

        /// <summary>
        /// The buy sub-tabs act only as filters on the same cached store list.
        /// </summary>
        public enum eBuyTab
        {
            EquipItem,
            ConsumeItem,
            Costume,
            Max
        }

        public enum eTab
        {
            Buy,
            Sell,
            Max
        }

        public static DfWindow_Store        Instance;
        private eTab                        _currentTab;
        private eBuyTab                     _currentBuyTab;
        /// <summary>
        /// After a refresh this holds the same list as the data center's StoreItems.
        /// </summary>
        private List<JNetData_StoreItem>    _netStoreItems;
        private JNetData_StoreItem          _selectedBuyItem;
        private JNetData_Item               _selectedSellItem;

        public List<JNetData_StoreItem> NetStoreItems => _netStoreItems;

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void OnEnable()
        {
            RefreshBaseInfo();
            OnTab(eTab.Buy);
        }

        /// <summary>
        /// This int overload lets UI events that pass an integer reach the enum version.
        /// </summary>
        public void OnTab(int tab)
        {
            OnTab((eTab)tab);
        }

        public void OnTab(eTab tab)
        {
            _currentTab = tab;

            for (int i = 0; i < TabRoots.Length; i++)
            {
                TabRoots[i].SetActive(i == (int)tab);
            }

            switch (_currentTab)
            {
                case eTab.Buy:
                {
                    // Entering the Buy tab always resets the sub-tab to equipment items.
                    OnBuyTab(eBuyTab.EquipItem);
                }
                break;
                case eTab.Sell:
                {
                    RefreshStoreItemList();
                }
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
            JNetData_User user = JNetDataCenter.ClientInstance.NetUser;
            JNetData_Avatar avatar = JNetDataCenter.ClientInstance.NetMyAvatar;
            JNetData_LearningState netTraining = JNetDataCenter.ClientInstance.NetLearningState;
            BaseInfo.Gold.text = string.Format("{0}", user.Gold);
            BaseInfo.Diamond.text = string.Format("{0}", user.Diamond);
        }

        public async void RefreshStoreItemList()
        {
            Transform itemListRoot = Buy.ListViewRoot;
            GameObject itemListPrefab = Buy.ListViewPrefab;

            // The class key is used only by the buy filters, not by the sell list.
            int avatarClassKey = JNetDataCenter.ClientInstance.NetMyAvatar.DataInfo_AvatarClass.Key;

            switch (_currentTab)
            {
                case eTab.Buy:
                {
                    _netStoreItems = JNetDataCenter.ClientInstance.StoreItems;
                    // Fetches from the server only when the cache is empty, and stores the result
                    // in both places. If the server returns no items, every later refresh fetches
                    // again.
                    if (_netStoreItems.Count == 0) _netStoreItems = JNetDataCenter.ClientInstance.StoreItems = await JGameNetClient.GetStoreItems(); 

                    var items = _netStoreItems.AsEnumerable();
                    
                    switch (_currentBuyTab)
                    {
                        // Equipment excludes items that are also costumes. An item flagged as both
                        // appears only under Costume.
                        case eBuyTab.EquipItem:
                            items = items.Where(m => m.DataInfo.IsEquipItem && m.DataInfo.IsCostumeItem == false 
                                               && m.DataInfo.IsValidClassKey(avatarClassKey));
                            break;
                        case eBuyTab.ConsumeItem:
                            // Consumables are every non-equipment item that is valid for the
                            // class.
                            items = items.Where(m => m.DataInfo.IsEquipItem == false && m.DataInfo.IsValidClassKey(avatarClassKey));
                            break;
                        case eBuyTab.Costume:
                            items = items.Where(m => m.DataInfo.IsCostumeItem && m.DataInfo.IsValidClassKey(avatarClassKey));
                            break;
                        default:
                            break;
                    }

                    // Old entries are destroyed before new ones are added, so repeated refreshes
                    // don't duplicate the list.
                    JUtil.DestroyAllChildren(itemListRoot);
                    foreach (var item in items)
                    {
                        AddListItem<DfListItem_StoreItem_Buy>(itemListPrefab, itemListRoot)
                            .Initialize(item);
                    }
                }
                break;
                case eTab.Sell:
                {
                    // The Sell tab swaps in its own root and prefab, so the buy list is left
                    // untouched.
                    itemListRoot = Sell.ListViewRoot;
                    itemListPrefab = Sell.ListViewPrefab;

                    var items = JNetDataCenter.ClientInstance.NetItemInventory.MainStorageItems
                        .Where(m => m != null);

                    JUtil.DestroyAllChildren(itemListRoot);
                    foreach (JNetData_Item item in items)
                    {
                        AddListItem<DfListItem_StoreItem_Sell>(itemListPrefab, itemListRoot)
                            .Initialize(item);
                    }
                }
                break;
            }
        }

        public async void ShowBuyItemInfo(JNetData_StoreItem item)
        {
            // A null item leaves the previous selection and popup unchanged.
            if (item == null) return;

            _selectedBuyItem = item;
            JDataInfo_Item dataInfo = _selectedBuyItem.DataInfo;
            Buy.PopupRoot.SetActive(true);
            Buy.Name.text = dataInfo.Name;
            Buy.Description.text = dataInfo.Desc;
            // The "n0" format adds group separators and drops decimals, so 12500 becomes "12,500"
            // in an English culture.
            Buy.Price.text = string.Format("{0:n0}", _selectedBuyItem.BuyPrice);
            Buy.Icon.sprite = await JGuiHelper.LoadIconAsync(dataInfo.IconName);
        }

        public void OnClick_CloseBuyPopup() { Buy.PopupRoot.SetActive(false); }

        public void OnClick_Purchase()
        {
            if (_selectedBuyItem == null) return;

            JNetData_User userNetData = JNetDataCenter.ClientInstance.NetUser;
            JNetData_ItemInventory itemInventoryNetdata = JNetDataCenter.ClientInstance.NetItemInventory;

            JDataInfo_Item dataInfo = _selectedBuyItem.DataInfo;
            int itemCount = 1;
            // Only a strictly lower balance is refused, so 100 gold buys an item priced at 100.
            if (userNetData.Gold < _selectedBuyItem.BuyPrice)
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "골드가 부족합니다.");
                return;
            }
            // The storage check runs only for consumable or equipment items, with room needed for
            // itemCount, which is 1.
            if (dataInfo.IsConsumableItem || dataInfo.IsEquipItem)
            {
                if (itemInventoryNetdata.MainStorageEmptySlotCount < itemCount)
                {
                    JSingleton<JWindowManager>.Instance
                        .ShowMessageBox(eMessageBoxType.OK, "저장 공간이 부족합니다.");
                    return;
                }
            }

            string msg = string.Format("{0}를(을) 구입하시겠습니까?", dataInfo.Name);
            // The lambda reads _selectedBuyItem when YES is pressed, so it buys whatever is
            // selected at that moment.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, msg, async r =>
            {
                if (r == eMessageBoxButton.NO) return;
                
                await JGameNetClient.BuyItem(userNetData.UserID, userNetData.ActiveAvatarID, _selectedBuyItem, itemCount);
                Debug.Log("BuyItem:");
                // After the server call the popup closes and gold is redisplayed. The buy list
                // itself is not rebuilt.
                Buy.PopupRoot.SetActive(false);
                RefreshBaseInfo();
                JEventHandler.ExecuteEvent(JGameEvents.OnUpdateFieldUI);
            });
        }

        public async void ShowSellItemInfo(JNetData_Item item)
        {
            if (item == null) return;

            _selectedSellItem = item;
            JDataInfo_Item dataInfo = _selectedSellItem.DataInfo;
            Sell.Name.text = dataInfo.Name;
            Sell.Description.text = dataInfo.Desc;
            Sell.Price.text = string.Format("{0:n0}", _selectedSellItem.DataInfo.SellPrice);
            Sell.Icon.sprite = await JGuiHelper.LoadIconAsync(dataInfo.IconName);
            // The count shown is always 1, matching the fixed itemCount used by OnClick_Sell.
            Sell.Count.text = "1";
        }

        public void OnClick_SellItem_IncreaseCount() { }

        public void OnClick_SellItem_DecreaseCount() { }

        /// <summary>
        /// Selling checks only that an item is selected, then asks for confirmation before selling
        /// one unit.
        /// </summary>
        public void OnClick_Sell()
        {
            if (_selectedSellItem == null) return;

            JNetData_User userNetData  = JNetDataCenter.ClientInstance.NetUser;
            JNetData_ItemInventory itemInventoryNetdata = JNetDataCenter.ClientInstance.NetItemInventory;
            JDataInfo_Item dataInfo = _selectedSellItem.DataInfo;
            int itemCount = 1;

            var msg = string.Format("{0}를(을) 판매하시겠습니까?", dataInfo.Name);
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, msg, async r =>
            {
                if (r == eMessageBoxButton.NO) return;

                var result = await JGameNetClient.SellItem(userNetData.UserID, userNetData.ActiveAvatarID, _selectedSellItem, itemCount);
                if (result == "") Debug.Log("SellItem:" + result);
                RefreshBaseInfo();
                // The list is rebuilt for the current tab, so the sell list reflects storage after
                // the sale.
                RefreshStoreItemList();
                JEventHandler.ExecuteEvent(JGameEvents.OnUpdateFieldUI);
            }); 
        }

        public void PurchaseInventorySlot() { }
    }
}
