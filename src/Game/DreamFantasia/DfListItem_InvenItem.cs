/*
 * Shows one stored item as an inventory row and carries out that row's actions. Initialize fills
 * the texts and icon and shows the button set for the inventory window's current tab. Each handler
 * equips, unequips, reinforces or uses the item through DfWindow_Inventory.Instance, and then
 * calls its RefreshWindow, which destroys and rebuilds every row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
	/// <summary>
	/// 인벤토리 아이템 ListItem
	/// </summary>
    public class DfListItem_InvenItem : JListItem_base
    {
		/// <summary>
		/// Only Initialize sets this, and every click handler reads it, so a row must be
		/// initialized before any of its buttons work.
		/// </summary>
		private JNetData_Item		_netdata;
        public JNetData_Item		NetData => _netdata;

        public Image		Icon;
        public Text			ItemName;
        public Text			Description;
        public Text			ItemCount;
        public GameObject[] EquipTabButtons;
        public GameObject[] CostumeTabButtons;

        public GameObject[] TabRoots = new GameObject[(int)DfWindow_Inventory.eTab.Max];

        public DfWindow_Inventory Window_Inventory => DfWindow_Inventory.Instance;

        public async void Initialize(JNetData_Item netdata)
        {
            _netdata = netdata;
            Description.text            = netdata.DataInfo.Desc;
            ItemName.text               = netdata.DataInfo.DisplayName;
            // The label appears only for counts above 1: a count of 1 hides it and a count of 3
            // shows "3". The text is set either way.
            ItemCount.gameObject.SetActive(netdata.ItemCount > 1);
            ItemCount.text              = $"{netdata.ItemCount}";
            // Initialize is async void, so the tab lookup below runs only after the icon finishes
            // loading, and it reads whichever tab is current at that moment.
            Icon.sprite                 = await JGuiHelper.LoadIconAsync(netdata.DataInfo.IconName);

			// 탭 버튼 표시
            var tab                     = DfWindow_Inventory.Instance.CurrentTab;
            for (int i = 0; i < TabRoots.Length; ++i) { TabRoots[i].SetActive(i == (int)tab); }
            // EquipItem turns on buttons 0 and 2 of EquipTabButtons, and CostumeItem turns on only
            // button 0 of CostumeTabButtons. Weapon matches no case, so no button is toggled. Each
            // array needs at least three entries.
            switch (tab)
            {
                case DfWindow_Inventory.eTab.EquipItem:
                    {
                        EquipTabButtons[0].SetActive(true);
                        EquipTabButtons[1].SetActive(false);
                        EquipTabButtons[2].SetActive(true);
                    }
                    break;
                case DfWindow_Inventory.eTab.CostumeItem:
                    {
                        CostumeTabButtons[0].SetActive(true);
                        CostumeTabButtons[1].SetActive(false);
                        CostumeTabButtons[2].SetActive(false);
                    }
                    break;
            }
        }

        public async void OnClick_Equip()
        {
            Debug.Log("OnClick_Equip");

            // The inventory window's preview avatar is changed first, then the client's own
            // avatar, and each call is awaited before the rebuild.
            await Window_Inventory.InvenAvatar.ItemInventory.EquipItemAsync(_netdata, false, false);
            await JGameClientInstance.MyAvatarItemInventory.EquipItemAsync(_netdata, true, true);

            DfWindow_Inventory.Instance.RefreshWindow();
        }

        public async void OnClick_UnEquip()
        {
            Debug.Log("OnClick_UnEquip");

            await Window_Inventory.InvenAvatar.ItemInventory.UnequipItem(_netdata.ItemID, false, false);
            await JGameClientInstance.MyAvatarItemInventory.UnequipItem(_netdata.ItemID, true, true);

            DfWindow_Inventory.Instance.RefreshWindow();
        }

        public void OnClick_EquipReinforce()
        {
            Debug.Log("OnClick_EquipReinforce");
            DfWindow_Inventory.Instance.OpenReinforcePopup(NetData, Icon.sprite);
        }

        public async void OnClick_PutOnCostume()
        {
            Debug.Log("OnClick_PutOnCostume");

            await Window_Inventory.InvenAvatar.ItemInventory.EquipItemAsync(_netdata, false, false);
            await JGameClientInstance.MyAvatarItemInventory.EquipItemAsync(_netdata, true, true);

            DfWindow_Inventory.Instance.RefreshWindow();
        }

        public async void OnClick_TakeOffCostume()
        {
            Debug.Log("OnClick_TakeOffCostume");

            await Window_Inventory.InvenAvatar.ItemInventory.UnequipItem(_netdata.ItemID, false, false);
            await JGameClientInstance.MyAvatarItemInventory.UnequipItem(_netdata.ItemID, true, true);

            DfWindow_Inventory.Instance.RefreshWindow();
        }

        public async void OnClick_Use()
        {
            Debug.Log("OnClick_Use");

            // TryUseItem isn't awaited. One unit is then removed through JGameNetClient, and the
            // windows refresh after that call returns. The ?. skips the village refresh while
            // DfWindow_Village is disabled, because its OnDisable clears Instance.
            JGameClientInstance.MyAvatarItemInventory.TryUseItem(_netdata, false);
            await JGameNetClient.RemoveStorageItem(_netdata, 1);

            DfWindow_Inventory.Instance.RefreshWindow();
            DfWindow_Village.Instance?.RefreshWindow();
        }

    }
}
