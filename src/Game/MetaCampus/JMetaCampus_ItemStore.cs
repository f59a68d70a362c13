/*
 * Fills store list rows for both store modes: a buy row shows a store item's name, description,
 * price and icon, and a sell row shows an owned item's icon and count. Each row keeps its bound
 * network item and, when clicked, passes it to the single store window instance to show the buy or
 * sell detail.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
    public class McListItem_StoreItem_Buy : JListItem_base
    {
        private JNetData_StoreItem _netItem;

        public Text ItemName;
        public Image Icon;
        public Text Description;
        public Text Price;
        public Image BuyType;

        public McWindow_Store Window_Store { get { return McWindow_Store.Instance; } }

        public async void Initialize(JNetData_StoreItem netItem)
        {
            _netItem = netItem;

            var price = _netItem.BuyPrice;
            var dataInfo = _netItem.DataInfo;

            ItemName.text = _netItem.DataInfo.Name;
            // The plain number written here is replaced at once by setItemPrice's formatted text.
            Price.text = price.ToString();
            Description.text = dataInfo.Desc;

            // Only the gold slot is filled, so the price shows as gold; a price of 0 or less
            // clears the text and the buy-type image.
            setItemPrice(price, 0, 0);
            // The icon is set only after the asynchronous load ends, so until then the row shows
            // its text with whatever sprite the Image already had.
            Icon.sprite = await JGuiHelper.LoadIconAsync(_netItem.DataInfo.IconName);
        }

        /// <summary>
        /// The first positive amount wins, in the order money, gold, cash; {0:n0} adds group
        /// separators, so 12000 shows as 12,000 followed by the suffix in an en-US culture.
        /// </summary>
        private void setItemPrice(int gold, int cash, int money = 0)
        {
            if (money > 0)
            {
                Price.text = string.Format("{0:n0} 골드", money);
                return;
            }

            if (gold > 0)
            {
                Price.text = string.Format("{0:n0} 골드", gold);
                return;
            }

            if (cash > 0)
            {
                Price.text = string.Format("{0:n0} 골드", cash);
                return;
            }

            Price.text = "";
            BuyType.sprite = null;
        }

        public void OnClick_Item()
        {
            McWindow_Store.Instance.ShowBuyItemInfo(_netItem);
        }
    }
}

namespace Zensator.Game.MetaCampus
{
    public class McListItem_StoreItem_Sell : JListItem_base
    {
        private JNetData_Item _netItem;

        public Image Icon;
        public Text Count;

        public McWindow_Store Window_Store { get { return McWindow_Store.Instance; } }

        public async void Initialize(JNetData_Item netItem)
        {
            _netItem = netItem;
            Icon.sprite = await JGuiHelper.LoadIconAsync(_netItem.DataInfo.IconName);
            Count.text = netItem.ItemCount.ToString();
            // A count of 0 or less hides the count label.
            Count.gameObject.SetActive(netItem.ItemCount > 0);
        }

        public void OnClick_Item()
        {
            McWindow_Store.Instance.ShowSellItemInfo(_netItem);
        }
    }
}
