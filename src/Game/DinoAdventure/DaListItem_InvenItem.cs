/*
 * Drives one inventory row. Initialize fills the texts and icon from item data, then shows the tab
 * root that matches the inventory window's current tab and sets that tab's buttons. The click
 * handlers act on the stored item. The equip and costume handlers change the inventory window's
 * preview avatar first, then the player's own avatar inventory, and finally refresh the inventory
 * window. Most handlers use the shared DaWindow_Inventory.Instance, so that window must exist when
 * they run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaListItem_InvenItem : JListItem_base
    {
        public Image Icon;
        public Text ItemName;
        public Text Description;
        public Text ItemCount;

        /// <summary>
        /// Indexed by the integer value of DaWindow_Inventory.eTab. Initialize turns on only the
        /// root whose index equals the current tab, so the array order must follow that enum.
        /// </summary>
        public GameObject[] TabRoots = new GameObject[3];
        public GameObject[] UseTabButtons;
        public GameObject[] EquipTabButtons;
        public GameObject[] CostumeTabButtons;


        private JNetData_Item _netdata;
        public JNetData_Item NetData
        {
            get { return _netdata; }
        }


        /// <summary>
        /// Reads the static window instance on each access rather than caching it.
        /// </summary>
        public DaWindow_Inventory Window_Inventory { get { return DaWindow_Inventory.Instance; } }
        public async void Initialize(JNetData_Item netdata)
        {
            _netdata = netdata;

            Description.text = netdata.DataInfo.Desc;
            ItemName.text = netdata.DataInfo.DisplayName;
            // The count label is hidden for a single item. A count of 1 shows nothing; a count of
            // 5 shows "5".
            ItemCount.gameObject.SetActive(netdata.ItemCount > 1);
            ItemCount.text = string.Format("{0}", netdata.ItemCount);
            // The texts are set before this await, so the row shows text before the icon arrives.
            // The tab setup below runs only after the icon has loaded.
            Icon.sprite = await JGuiHelper.LoadIconAsync(netdata.DataInfo.IconName);

            var curTab = DaWindow_Inventory.Instance.CurrentTab;

            for (var i = 0; i < TabRoots.Length; ++i)
            {
                TabRoots[i].SetActive(i == (int)curTab);
            }

            // Only the buttons listed for each tab are set here; the other buttons keep the state
            // the prefab gave them.
            switch (curTab)
            {
                case DaWindow_Inventory.eTab.StorageItem:
                    UseTabButtons[0].SetActive(true);   // use
                    break;

                case DaWindow_Inventory.eTab.EquipItem:
                    EquipTabButtons[0].SetActive(true);     // UnEnhance
                    EquipTabButtons[1].SetActive(false);    // Enhance
                    EquipTabButtons[2].SetActive(true);     // Unequip     
                    break;

                case DaWindow_Inventory.eTab.CostumeItem:
                    CostumeTabButtons[0].SetActive(true);   // PutOn Costume
                    CostumeTabButtons[1].SetActive(false);  // Don't use now
                    CostumeTabButtons[2].SetActive(true);   // TakeOff Costume
                    break;
            }
        }


        #region UnityEvent
        public async void OnClick_Use()
        {
            Debug.Log("OnClick_Use");
            // Updates the local inventory first, then removes one unit on the server. The
            // inventory window and, if it is open, the village window refresh only after that
            // await.
            JGameClientInstance.MyAvatarItemInventory.TryUseItem(_netdata, false);
            await JGameNetClient.RemoveStorageItem(_netdata, 1);

            DaWindow_Inventory.Instance.RefreshWindow();
            DaWindow_Village.Instance?.RefreshWindow();
        }
        
        public async void OnClick_Equip()
        {
            Debug.Log("OnClick_Equip");
            // The preview avatar is updated before the player's own inventory, and the second call
            // waits for the first to finish.
            await Window_Inventory.InvenAvatar.ItemInventory.EquipItemAsync(_netdata, false, false);
            await JGameClientInstance.MyAvatarItemInventory.EquipItemAsync(_netdata, true, true);

            DaWindow_Inventory.Instance.RefreshWindow();
        }

        public async void OnClick_UnEquip()
        {
            Debug.Log("OnClick_UnEquip");
            await Window_Inventory.InvenAvatar.ItemInventory.UnequipItem(_netdata.ItemID, false, false);
            await JGameClientInstance.MyAvatarItemInventory.UnequipItem(_netdata.ItemID, true, true);

            DaWindow_Inventory.Instance.RefreshWindow();
        }

        public void OnClick_EquipReinforce()
        {
            Debug.Log("OnClick_EquipReinforce");
            // Passes this row itself to the window, not only its item data.
            DaWindow_Inventory.Instance.OpenReinforcePopup(this);
        }

        public async void OnClick_PutOnCostume()
        {
            Debug.Log("OnClick_PutOnCostume");
            await Window_Inventory.InvenAvatar.ItemInventory.EquipItemAsync(_netdata, false, false);
            await JGameClientInstance.MyAvatarItemInventory.EquipItemAsync(_netdata, true, true);

            DaWindow_Inventory.Instance.RefreshWindow();
        }

        public async void OnClick_TakeOffCostume()
        {
            Debug.Log("OnClick_TakeOffCostume");
            await Window_Inventory.InvenAvatar.ItemInventory.UnequipItem(_netdata.ItemID, false, false);
            await JGameClientInstance.MyAvatarItemInventory.UnequipItem(_netdata.ItemID, true, true);

            DaWindow_Inventory.Instance.RefreshWindow();
        }

        public async void OnClick_DinoHatching()
        {
            Debug.Log("OnClick_DinoHatching");
            // Sends the player's avatar ID and this item's ID. The result is only logged, and no
            // window is refreshed.
            var netdata = await DaNetClient.DinoHatchingAsync(JNetDataCenter.ClientInstance.MyAvatarID, _netdata.ItemID);
            Debug.Log("DinoHatching:"+netdata);
        }
        #endregion


        
    }
}
