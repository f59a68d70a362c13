/*
 * Payment hooks, the store list item and the store window. JListItem_Store shows one price with
 * the icon for its currency. A purchase click first hands the item to the window's SetItemInfo and
 * then calls OpenPopup_Purchase, which reads the stored selection, so the order of those two calls
 * matters. JWindow_Store keeps the current tab and subtab, and every tab change refetches the shop
 * items for the main tab. Each enable resets the view to Purchase and Equipment.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Zensator.Game.JOne
{
    public class JBillingSystem
    {
        /// <summary>
        /// Static fields, so a single order id and web billing flag are shared by all callers.
        /// </summary>
        public static string _order_id = "";
        public static bool   _web_billing = false;

        public static void Platform_Payment(long itemId, int price = -1, bool web_billing = false)
        {
            
        }


        public static void OnEvent_PaymentSucceed(long item_type, string arg)
        {
     
        }

        static void onSucceed_payment(long item_type)
        {

        }

        static void onSucceed_web_payment(long item_type)
        {

        }

        public static void OnEvent_PaymentCancel(string arg)
        {
            Debug.Log("[결제] 사용자 취소");
        }

        public static void OnEvent_PaymentSystemFail(string arg)
        {
            Debug.Log("[콜백] [결제] 시스템 실패");
        }


    }

    public class JListItem_Store : JListItem_base
    {
        public static JListItem_Store ActiveDungeonPoint;

        JNetData_Item _netItem;

        public Text Name;
        public Slider RemainTime;
        public Text PurchaseCount;
        public Image Icon;
        public Text Description;
        public Text Price;
        public Image BuyType;

        public bool ItemCheck = false;
      

        /// <summary>
        /// Reads the static each time it is used, so it is null until a store window has run Awake.
        /// </summary>
        public JWindow_Store Window_Store => JWindow_Store.Instance;

        public void SetItemInfo(JNetData_Item netItem)
        {
            _netItem = netItem;
        }

        /// <summary>
        /// The first positive amount wins, in the order money, gold, cash: gold 500 with cash 30
        /// shows "500" with the Gold icon. The format "{0:n0}" groups digits by the current
        /// culture, so 1234567 becomes "1,234,567". When all three are zero or less, the price is
        /// blank and there is no icon.
        /// </summary>
        async void setItemPrice(int gold, int cash, int money = 0)
        {
            if (0 < money)
            {
                Price.text = string.Format("{0:n0}", money);
                // The text is set before the icon load is awaited, so the icon can appear later
                // than the price.
                BuyType.sprite = await JGuiHelper.LoadIconAsync("Money");
            }
            else if (0 < gold)
            {
                Price.text = string.Format("{0:n0}", gold);
                BuyType.sprite = await JGuiHelper.LoadIconAsync("Gold");
            }
            else if (0 < cash)
            {
                Price.text = string.Format("{0:n0}", cash);
                BuyType.sprite = await JGuiHelper.LoadIconAsync("Cash");
            }
            else
            {
                Price.text = "";
                BuyType.sprite = null;
            }
        }

        public void OnClick_info()
        {
            Debug.Log("[MdcListItem_store] OnClick_info");
            if (null != JWindow_Store.Instance)
            {
                // Set only when a store window exists.
                ItemCheck = true;
                JWindow_Store.Instance.OpenPopup_ItemInfo();
            }

        }

        public void OnClick_Purchase()
        {
            JLogger.Write("[JListItem_Store] OnClick_purchase");

            // Must come before OpenPopup_Purchase. A null _netItem makes SetItemInfo return false
            // and keep the earlier selection, which the popup then uses.
            JWindow_Store.Instance.SetItemInfo(_netItem);
            JWindow_Store.Instance.OpenPopup_Purchase();
        }
    }

    public class JWindow_Store : JWindow_base
    {
        public static JWindow_Store Instance;

        public eStoreItemTab  _currentTab;
        public eStoreItemSubTab _currentSubTab;

        List<JNetData_Item> _storeItems;
        JNetData_Item _selectedItem;

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void OnEnable()
        {
            // Every enable discards the last tab and subtab chosen.
            ChangeTab(eStoreItemTab.Purchase, eStoreItemSubTab.Equipment);
        }

        public override void OnDisable()
        {
        }



        #region Tab


        public void ChangeTab(eStoreItemTab tab, eStoreItemSubTab subTab)
        {
            _currentTab = tab;
            _currentSubTab = subTab;

            refreshStoreItemList();
        }

        /// <summary>
        /// A tab click keeps the current subtab, and a subtab click keeps the current tab.
        /// </summary>
        public void OnClick_ChangeTab(int tab)
        {
            ChangeTab((eStoreItemTab)tab, _currentSubTab);
        }

        public void OnClick_ChangeSubTab(int subtab)
        {
            ChangeTab(_currentTab, (eStoreItemSubTab)subtab);
        }

        void refreshStoreItemList()
        {
            // Only the main tab is passed in, so the fetched list depends on the tab alone; a
            // subtab change fetches the same list again.
            _storeItems = JGameInstance.ClientInstance.GetShopItems( _currentTab );
            
             
        }
      

        #endregion


        #region WindowPopup_ItemInfo

        public void OpenPopup_ItemInfo()
        {
        }

        #endregion

        #region Buy-Sell

        /// <summary>
        /// A null item returns false and leaves the previous selection in place.
        /// </summary>
        public bool SetItemInfo(JNetData_Item item)
        {
            if (null == item)
                return false;

            _selectedItem = item;
            return true;
        }

        public void OpenPopup_Purchase()
        {
            var item = _selectedItem;

            if (item == null)
                return;
        }

        void purchase_impl()
        {
        }


        public void PurchaseInventorySlot()
        {
        }




        #endregion

      
    }

}
