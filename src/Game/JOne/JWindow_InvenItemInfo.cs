/*
 * Item info popup that fills its icon, name, description, help text and sell price from one item.
 * It closes itself whenever the inventory window is missing or hidden.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Zensator.Game.JOne
{
	public class JWindow_InvenItemInfo : JWindow_base
	{
		public GameObject	MyGo;

		public Image	ItemImage;
		public Text		ItemNameText;
		public Text		ItemInfoText;
		public Text		ItemPropertyText;
		public Text		SystemHelpText;
		public Text		ItemWeightText;
		public Text		SellPriceText;

		private void Update()
		{
			var inven_window = JWindowManager.Instance.FindWindow<JWindow_Inventory>();
			if(null == inven_window)
			{
				CloseWindow();
			}
			else if(false == inven_window.gameObject.activeSelf)
			{
				CloseWindow();
			}
		}

		public async void SetData(JNetData_Item data)
		{
			NetData = data;

			// The text fields are set only after the awaited icon load finishes. Both data and
			// data.DataInfo must be non-null here.
			ItemImage.sprite = await JAssetManager.LoadAsync<Sprite>(data.DataInfo.IconName, false);
			ItemNameText.text = data.DataInfo.DisplayName;
			ItemInfoText.text = data.DataInfo.Desc;

			SystemHelpText.text = data.DataInfo.SpecDesc;

			SellPriceText.text = data.DataInfo.SellPrice.ToString();

		}
	}
}
