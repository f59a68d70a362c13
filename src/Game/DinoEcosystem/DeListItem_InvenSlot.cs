/*
 * Shows one inventory slot. Initialize looks up the field-object data for an item key, loads its
 * icon and fits it into a square box. Clicks drive a selection that all slots share through the
 * static Selected field. Selecting a slot opens a description window and a tooltip placed at the
 * slot, while deselecting it or clicking an empty slot closes both. The category properties
 * forward or cast fields of the loaded data, so they need Initialize to have found data first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Zensator.Game.DinoEcosystem
{
    public class DeListItem_InvenSlot : JListItem_base
    {
        public Image MainIcon;
        public Image OutlineIcon;
        public Image SelectIcon;
        public Text ItemNameText;
        public Text DescText;
        public Text ItemCountText;
        /// <summary>
        /// Shared by every slot, so at most one slot shows its SelectIcon at a time; null when
        /// nothing is selected.
        /// </summary>
        public static DeListItem_InvenSlot Selected;

        public DeWindow_Inventory Window_Inventory { get { return DeWindow_Inventory.Instance; } }
        private DeDataInfo_FieldObject _dataInfo = null;
        public DeDataInfo_FieldObject DataInfo { get { return _dataInfo; } }
        public string ItemName { get { return _dataInfo.Name; } }
        public string ItemJokeDesc { get { return _dataInfo.JokeDesc; } }
        public string ItemIconName { get { return _dataInfo.IconName; } }
        public string AssetName { get { return _dataInfo.AssetName; } }
        public int LargeCategory { get { return _dataInfo.LargeCategory; } }
        public int MiddleCategory { get { return _dataInfo.MiddleCategory; } }
        public int SmallCategory { get { return _dataInfo.SmallCategory; } }
        public eInstallType InstallType { get { return (eInstallType)LargeCategory; } }
        /// <summary>
        /// TerrainType, PlantType, AnimalType and ClimateType all cast the same MiddleCategory
        /// number, only to different enums.
        /// </summary>
        public eTerrainType TerrainType { get { return (eTerrainType)MiddleCategory; } }
        public ePlantType PlantType { get { return (ePlantType)MiddleCategory; } }
        public eAnimalType AnimalType { get { return (eAnimalType)MiddleCategory; } }
        public eClimateType ClimateType { get { return (eClimateType)MiddleCategory; } }//기후타입

        public async void Initialize(int itemKey)
        {
            _dataInfo = DeDataInfoManager.FindFieldObject(itemKey);

            if (null == _dataInfo)
            {
                // An unknown key leaves the slot blank, and because _dataInfo stays null, clicks
                // treat the slot as empty.
                MainIcon.sprite = null;
                MainIcon.enabled = false;
                OutlineIcon.gameObject.SetActive(false);
            }
            else
            {
                MainIcon.sprite = await JGuiHelper.LoadIconAsync(ItemIconName);

                // Fits the icon into a 95 by 95 box keeping its aspect: preferred 50x100 gives
                // ratio 0.5 and 47.5x95, preferred 200x100 gives ratio 2 and 95x47.5. The ratio is
                // read after the sprite is assigned because preferred sizes come from it.
                var sizeDelta = new Vector2(95, 95);
                var ratio = MainIcon.preferredWidth / MainIcon.preferredHeight;
                if(ratio < 1f)
                {
                    sizeDelta.x *= ratio;
                }else if(1f < ratio)
                {
                    sizeDelta.y /= ratio;
                }
                MainIcon.rectTransform.sizeDelta = sizeDelta;

                MainIcon.enabled = true;
                OutlineIcon.gameObject.SetActive(eInstallType.Climate == InstallType);
            }
        }

        private async void openWindows()
        {
            // Opened at offset (0, -320); each window fills its content in RefreshData only if
            // opening returned it.
            var windows = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<DeWindow_InvenDesc>(0, -320);
            if(null != windows)
            {
                windows.RefreshData();
            }

            var tooltipWindow = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<DeWindow_ItemTooltip>();
            if (null != tooltipWindow)
            {
                // Moves the tooltip onto the slot first, then shifts it 20 units down in anchored
                // space.
                tooltipWindow.transform.position = this.transform.position;
                tooltipWindow.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, -20);
                tooltipWindow.RefreshData();
            }
        }
        private void closeWindows()
        {
            JSingleton<JWindowManager>.Instance.CloseWindow<DeWindow_ItemTooltip>();
            JSingleton<JWindowManager>.Instance.CloseWindow<DeWindow_InvenDesc>();
        }

        public void OnClick_InvenItem()
        {
            JSoundManager.Instance.PlayEffect("Click1.wav");

            // An empty slot clears any existing selection, including another slot's highlight, and
            // closes both windows.
            if (null == _dataInfo)
            {
                if (null != Selected)
                {
                    Selected.SelectIcon.gameObject.SetActive(false);
                    Selected = null;
                }
                SelectIcon.gameObject.SetActive(false);
                closeWindows();
                return;
            }

            if (null != Selected)
            {
                Selected.SelectIcon.gameObject.SetActive(false);
                // A second click on the selected slot toggles it off, while a click on another
                // slot only unhighlights the old one before selecting this one.
                if (this == Selected)
                {
                    Selected = null;
                    closeWindows();
                    return;
                }
            }

            Selected = this;
            SelectIcon.gameObject.SetActive(true);
            openWindows();
        }
    }
}
