/*
 * Fills a detail window when it is enabled: its name, category label and colour, description and
 * icon come from the selected list item. A selected collection item wins over a selected inventory
 * slot, and the window closes itself when neither is selected. The icon sprite is copied from that
 * item's own image and fitted into a 130 by 130 box keeping its aspect. When the window is
 * disabled, it calls the selected collection item's click handler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeWindow_CollectionDesc : JWindow_base
    {
        public Text NumberText;
        public Text MiddleCategoryText;
        public Text CollectionDesc;
        public Image MainIcon;

        public void OnEnable()
        {
            DeDataInfo_FieldObject fieldObject = null;
            Image mainIcon = null;

            if (null != DeListItem_Collection.Selected)
            {
                var selected = DeListItem_Collection.Selected;
                fieldObject = selected.DataInfo;
                mainIcon = selected.MainIcon;
            }
            else if(null != DeListItem_InvenSlot.Selected)
            {
                fieldObject = DeListItem_InvenSlot.Selected.DataInfo;
                mainIcon = DeListItem_InvenSlot.Selected.MainIcon;
            }else
            {
                CloseWindow();
                return;
            }

            NumberText.text = fieldObject.Name;
            var eInstallType = fieldObject.InstallType;
            MiddleCategoryText.color = InstallTypeToColor(eInstallType); 
            MiddleCategoryText.text = InstallTypeToString(eInstallType);
            // Turns each stored backslash-n pair in the description data into a real line break.
            var description = fieldObject.DetailDesc.Replace("\\n","\n");
            CollectionDesc.text = description;

            MainIcon.sprite = mainIcon.sprite;

            var sizeDelta = new Vector2(130, 130);
            // A ratio of 0.5 gives a 65x130 box and a ratio of 2 gives 130x65; this only works
            // because the sprite was assigned just above.
            var ratio = MainIcon.preferredWidth / MainIcon.preferredHeight;
            if (ratio < 1f)
            {
                sizeDelta.x *= ratio;
            }
            else if (1f < ratio)
            {
                sizeDelta.y /= ratio;
            }
            MainIcon.rectTransform.sizeDelta = sizeDelta;
        }

        public override void OnDisable()
        {
            // Only a collection selection is handled here, and a selected inventory slot is left
            // as it is.
            var listItem = DeListItem_Collection.Selected;
            if (null != listItem)
            {
                listItem.OnClick_Item();
            }

            base.OnDisable();
        }


        public string InstallTypeToString(eInstallType install)
        {
            switch (install)
            {
                case eInstallType.Terrain: return "지형";
                case eInstallType.Plant: return "식물";
                case eInstallType.Animal: return "동물";
                case eInstallType.Climate: return "기후";
            }
            // Any install type outside these four gets an empty label, and white from the colour
            // helper below.
            return "";
        }

        public Color InstallTypeToColor(eInstallType install)
        {
            switch (install)
            {
                case eInstallType.Terrain: return Color.gray;
                case eInstallType.Plant: return Color.green;
                case eInstallType.Animal: return Color.blue;
                case eInstallType.Climate: return Color.yellow;
            }
            return Color.white;
        }

        public override void OnClick_Close()
        {
            JSoundManager.Instance.PlayEffect("Click1.wav");
            base.OnClick_Close();
        }
    }
}
