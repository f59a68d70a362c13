/*
 * Shows one store item as a buy row. Initialize stores the JNetData_StoreItem, shows its name,
 * description and gold price and loads its icon, and a click hands the item to the store window's
 * buy panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfListItem_StoreItem_Buy : JListItem_base
    {
        private JNetData_StoreItem _netItem;

        public Text         ItemName;
        public Image        Icon;
        public Text         Description;
        public Text         Price;
        public Image        BuyType;

        public DfWindow_Store       Window_Store => DfWindow_Store.Instance;



        public async void Initialize(JNetData_StoreItem netItem)
        {
            _netItem = netItem;

            int buyPrice            = _netItem.BuyPrice;
            var diItem              = _netItem.DataInfo;
            ItemName.text           = _netItem.DataInfo.Name;
            Price.text              = buyPrice.ToString();
            Description.text        = diItem.Desc;
            // This overwrites the plain price text set above. Cash and money are 0 here, so a buy
            // price of 12500 shows "12,500 골드" (the separator depends on culture), and a price of
            // 0 or less shows nothing.
            setItemPrice(gold: buyPrice, cash: 0);
            Icon.sprite             = await JGuiHelper.LoadIconAsync(_netItem.DataInfo.IconName);
        }

        private void setItemPrice(int gold, int cash, int money = 0)
        {
            // money takes precedence over gold, and gold over cash. If none of them is positive,
            // the text is cleared and BuyType loses its sprite.
            if (money > 0)
            {
                Price.text          = $"{money:n0} 골드";
            }
            else if (gold > 0)
            {
                Price.text          = $"{gold:n0} 골드";
            }
            else if (cash > 0)
            {
                Price.text          = $"{cash:n0} 골드";
            }
            else
            {
                Price.text          = "";
                BuyType.sprite      = null;
            }
        }

        public void OnClick_Item()
        {
            DfWindow_Store.Instance.ShowBuyItemInfo(_netItem);
        }
    }
}
