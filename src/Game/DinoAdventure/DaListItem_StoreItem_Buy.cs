/*
 * Fills one store row from store item data and forwards clicks to the store window's buy-info
 * view. Initialize first sets the price text from BuyPrice, then setItemPrice replaces it with a
 * formatted amount.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaListItem_StoreItem_Buy : JListItem_base
    {
        private JNetData_StoreItem _netItem;
        public Text ItemName;
        public Image Icon;
        public Text Description;
        public Text Price;
        public Image BuyType;

        public DaWindow_Store Window_Store { get { return DaWindow_Store.Instance; } }

        public async void Initialize(JNetData_StoreItem netItem)
        {
            _netItem = netItem;

            var buyPrice = _netItem.BuyPrice;
            JDataInfo_Item dataInfo = _netItem.DataInfo;

            ItemName.text = _netItem.DataInfo.Name;
            Price.text = buyPrice.ToString();
            Description.text = dataInfo.Desc;

            setItemPrice(buyPrice);
            Icon.sprite = await JGuiHelper.LoadIconAsync(_netItem.DataInfo.IconName);
        }



        /// <summary>
        /// Uses the first positive amount in the order money, gold, cash and formats it with n0.
        /// Under a culture that groups with commas, 12500 becomes "12,500" followed by the label.
        /// If no amount is positive, the price text and the buy-type sprite are cleared. Initialize
        /// passes only the gold amount.
        /// </summary>
        private void setItemPrice(int gold, int cash = 0, int money = 0)
        {
            if (money > 0)
            {
                Price.text = $"{money:n0} 골드";
                return;
            }

            if (gold > 0)
            {
                Price.text = $"{gold:n0} 골드";
                return;
            }

            if (cash > 0)
            {
                Price.text = $"{cash:n0} 골드";
                return;
            }

            Price.text = "";
            BuyType.sprite = null;
        }

        #region UnityEvent
        public void OnClick_Item()
        {
            DaWindow_Store.Instance.ShowBuyItemInfo(_netItem);
        }
        #endregion
    }
}
