/*
 * Drives one inventory row, showing an item's name, description, count and icon and choosing the
 * button set for the inventory window's current tab. Equip and costume actions run in two steps:
 * first on the window's preview avatar inventory with no network send, then on the player's real
 * inventory with a send. The window refreshes only after both steps finish. Using an item consumes
 * it locally, removes one from storage over the network, and then refreshes the inventory window
 * and, if one is enabled, the village window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
    public class McListItem_InvenItem : JListItem_base
    {
        public Image Icon;
        public Text ItemName;
        public Text Description;
        public Text ItemCount;

        /// <summary>
        /// Indexed by the inventory tab value, so Initialize activates only the entry whose index
        /// equals the current tab.
        /// </summary>
        public GameObject[] TabRoots = new GameObject[3];
        public GameObject[] EquipTabButtons;
        public GameObject[] CostumeTabButtons;

        private JNetData_Item _netdata;
        public JNetData_Item NetData { get { return _netdata; } }
        public McWindow_Inventory Window_Inventory { get { return McWindow_Inventory.Instance; } }

        public async void Initialize(JNetData_Item netdata)
        {
            _netdata = netdata;
            Description.text = netdata.DataInfo.Desc;
            ItemName.text = netdata.DataInfo.DisplayName;
            // The count label appears only for stacks of two or more; a count of 1 hides it and 3
            // shows "3".
            ItemCount.gameObject.SetActive(netdata.ItemCount > 1);
            ItemCount.text = string.Format("{0}", netdata.ItemCount);
            Icon.sprite = await JGuiHelper.LoadIconAsync(netdata.DataInfo.IconName);

            var tabIndex = McWindow_Inventory.Instance.CurrentTab;
            for (int n = 0; n < TabRoots.Length; ++n)
            {
                TabRoots[n].SetActive(n == (int)tabIndex);
            }

            // Any other tab leaves both button arrays in their existing state.
            switch (tabIndex)
            {
                case McWindow_Inventory.eTab.EquipItem:
                    EquipTabButtons[0].SetActive(true);
                    EquipTabButtons[1].SetActive(false);
                    EquipTabButtons[2].SetActive(true);
                    break;
                case McWindow_Inventory.eTab.CostumeItem:
                    CostumeTabButtons[0].SetActive(true);
                    CostumeTabButtons[1].SetActive(false);
                    CostumeTabButtons[2].SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// The awaits run in order, so the real equip is sent only after the preview equip
        /// completes; as async void, the caller cannot await it or catch its exceptions.
        /// </summary>
        public async void OnClick_Equip()
        {
            Debug.Log("OnClick_Equip");
            // 미리보기용 데이터에서 장비
            await Window_Inventory.InvenAvatar.ItemInventory.EquipItemAsync(_netdata, false, netSend: false);
            // 실제 장비
            await JGameClientInstance.MyAvatarItemInventory.EquipItemAsync(_netdata, true, netSend: true);
            McWindow_Inventory.Instance.RefreshWindow();
        }

        public async void OnClick_UnEquip()
        {
            Debug.Log("OnClick_UnEquip");
            // 미리보기용 데이터에서 장비해체
            await Window_Inventory.InvenAvatar.ItemInventory.UnequipItem(_netdata.ItemID, false, netSend: false);
            // 실제 장비해체
            await JGameClientInstance.MyAvatarItemInventory.UnequipItem(_netdata.ItemID, true, netSend: true);
            McWindow_Inventory.Instance.RefreshWindow();
        }

        public void OnClick_EquipReinforce()
        {
            Debug.Log("OnClick_EquipReinforce");
            // Passes the row's current icon sprite with the item, so the popup shows the same
            // image as the row.
            McWindow_Inventory.Instance.OpenReinforcePopup(NetData, Icon.sprite);
        }

        #region Costume
        public async void OnClick_PutOnCostume()
        {
            Debug.Log("OnClick_PutOnCostume");
            await Window_Inventory.InvenAvatar.ItemInventory.EquipItemAsync(_netdata, false, netSend: false);
            await JGameClientInstance.MyAvatarItemInventory.EquipItemAsync(_netdata, true, netSend: true);
            McWindow_Inventory.Instance.RefreshWindow();
        }

        public async void OnClick_TakeOffCostume()
        {
            Debug.Log("OnClick_TakeOffCostume");
            await Window_Inventory.InvenAvatar.ItemInventory.UnequipItem(_netdata.ItemID, false, netSend: false);
            await JGameClientInstance.MyAvatarItemInventory.UnequipItem(_netdata.ItemID, true, netSend: true);
            McWindow_Inventory.Instance.RefreshWindow();
        }
        #endregion

        public async void OnClick_Use()
        {
            Debug.Log("OnClick_Use");

            JGameClientInstance.MyAvatarItemInventory.TryUseItem(_netdata, true);
            // Removes exactly one unit from storage after the local use, and the window refresh
            // waits for this call to finish.
            await JGameNetClient.RemoveStorageItem(_netdata, 1);

            McWindow_Inventory.Instance.RefreshWindow();
            // The null-conditional skips the refresh when no village window is enabled, because
            // that window clears its instance when disabled.
            McWindow_Village.Instance?.RefreshWindow();
        }
    }
}
