/*
 * Shows one inventory item as a sell row with its icon and count, and a click sends the item to
 * the store window's sell panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
	/// <summary>
	/// 인벤토리 아이템 ListItem
	/// </summary>
    public class DfListItem_StoreItem_Sell : JListItem_base
    {
        private JNetData_Item   _netItem;

        public Image    Icon;
        public Text     Count;

        public DfWindow_Store       Window_Store => DfWindow_Store.Instance;

        public async void Initialize(JNetData_Item netItem)
        {
            _netItem            = netItem;
            Icon.sprite         = await JGuiHelper.LoadIconAsync(_netItem.DataInfo.IconName);
            // The count is set only after the icon load completes, and it shows for any count
            // above 0, unlike the inventory row, which needs a count above 1.
            Count.text          = netItem.ItemCount.ToString();
            Count.gameObject.SetActive(netItem.ItemCount > 0);
        }

        public void OnClick_Item()
        {
            DfWindow_Store.Instance.ShowSellItemInfo(_netItem);
        }
    }
}
