/*
 * Shows one inventory item as a row in the store's sell list and passes clicks on to the store
 * window. The store window creates and initializes each row, and a click hands the row's item to
 * DaWindow_Store.ShowSellItemInfo, which fills the sell panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    /// <summary>
    /// 상점 판매 목록의 아이템 항목을 담당합니다.
    /// </summary>
    public class DaListItem_StoreItem_Sell : JListItem_base
    {
        // 변수 -------------------------------------------
        private JNetData_Item         _netItem;

        public Image                  Icon;
        public Text                   Count;
        public DaWindow_Store         Window_Store            => DaWindow_Store.Instance;

        // 기능 함수들 ------------------------------------
        public async void Initialize(JNetData_Item netItem)
        {
            _netItem = netItem;
            Icon.sprite = await JGuiHelper.LoadIconAsync(_netItem.DataInfo.IconName);
            Count.text = netItem.ItemCount.ToString();
            // The count is set only after the icon has loaded, because it follows the await. The
            // label is hidden unless the count is above zero: a count of 3 shows "3", and a count
            // of 0 hides it.
            Count.gameObject.SetActive(netItem.ItemCount > 0f);
        }

        public void OnClick_Item()
        {
            DaWindow_Store.Instance.ShowSellItemInfo(_netItem);
        }
    }
}
