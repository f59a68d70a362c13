/*
 * Shows the description of the inventory slot held in the static DeListItem_InvenSlot.Selected. It
 * fits the slot's icon into a 100-unit box, shows an outline for climate items, and types out the
 * name and description with DOTween. OnClick_Select puts that item into the matching quick slot of
 * the dino world window and closes the inventory window.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeWindow_InvenDesc : JWindow_base
    {
        public Image ItemMainIcon;
        public Image ItemOutlineIcon;
        public Text ItemName;
        public Text ItemDesc;


        //////////////////////////////////////////////////////////////////////////////
        public void OnEnable()
        {

        }
        //////////////////////////////////////////////////////////////////////////////
        public override void OnDisable()
        {
            base.OnDisable();
        }
        //////////////////////////////////////////////////////////////////////////////
        public override void RefreshData()
        {
            var invenItem = DeListItem_InvenSlot.Selected;
            if (null == invenItem) {
                // With nothing selected the window hides itself instead of showing old data.
                gameObject.SetActive(false);
                return;
            }

            // Killing the text tweens first stops a previous selection's typing from writing over
            // the new text.
            ItemName.DOKill();
            ItemDesc.DOKill();

            ItemMainIcon.sprite = invenItem.MainIcon.sprite;

            // Keeps the sprite's aspect ratio inside 100 by 100: a preferred size of 200x100 gives
            // scale 2 and (100, 50), and 50x100 gives 0.5 and (50, 100).
            Vector2 size = new Vector2(100f, 100f);
            var scale = ItemMainIcon.preferredWidth / ItemMainIcon.preferredHeight;
            if (scale < 1f) size.x *= scale;
            else if (1f < scale) size.y /= scale;

            ItemMainIcon.rectTransform.sizeDelta = size;
            ItemOutlineIcon.gameObject.SetActive(invenItem.InstallType == eInstallType.Climate);

            ItemName.text = "";
            ItemDesc.text = "";

            // The name types at 0.1 s per character of the plain name, so "Rock" becomes "[Rock]"
            // over 0.4 s. The description starts only when the name finishes, with literal \n
            // sequences turned into line breaks, and types at 0.05 s per character.
            ItemName.DOText("[" + invenItem.ItemName + "]", 0.1f * invenItem.ItemName.Length).onComplete = () =>
            {
                var desc = invenItem.ItemJokeDesc.Replace("\\n", "\n");
                ItemDesc.DOText(desc, 0.05f * desc.Length);
            };
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnClick_Select()
        {
            JSoundManager.Instance.PlayEffect("Click1.wav", 0.6f);

            ItemName.DOKill();
            ItemDesc.DOKill();

            var invenItem = DeListItem_InvenSlot.Selected;
            if (null == invenItem)
            {
                CloseWindow();
                return;
            }

            // The int value of InstallType selects the quick slot, so QuickSlots is indexed in
            // eInstallType order.
            DeRoot.Instance.Scene_DinoWorld.Window_DinoWorld.QuickSlots[(int)invenItem.InstallType].ChangeSlotData(invenItem);
            DeWindow_Inventory.Instance.CloseWindow();
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnClick_DetailDesc()
        {
            JSoundManager.Instance.PlayEffect("Click1.wav", 0.6f);

            // 도감 설명 창 열기
            JSingleton<JWindowManager>.Instance.OpenWindow<DeWindow_CollectionDesc>();
        }
        //////////////////////////////////////////////////////////////////////////////
    }
}
