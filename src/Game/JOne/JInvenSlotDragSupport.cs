using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zensator.Game.JOne
{
    /// <summary>
    /// Drag source for inventory slots; it shows a floating icon and puts slot data back after a
    /// drop or a cancel.
    /// </summary>
    public class JInvenSlotDragSupport : DragSupport<JNetData_InvenSlotElement>
    {
        public Vector3 DragInfoOffset = new Vector3(-5, 5, 0);
        protected JWindow_DragInfo _dragInfo;

        protected override void Start()
        {
            base.Start();

            // Needs JWindow_FieldMain.Instance to exist before Start, or this throws.
            _dragInfo = JWindow_FieldMain.Instance.SlotDragInfo;
        }

        protected override void InitDrag(PointerEventData eventData)
        {
            var slotUI = GetComponent<JListItem_InvenSlot>();
            if ( null != slotUI )
            {
                // A slot that refuses the drag hands on no data.
                if ( slotUI.StartDrag())
                {
                    Data = slotUI.NetData;
                    ShowDragInfo();
                }

            }
        }

        public override void Dropped(bool success)
        {
            HideDragInfo();
            base.Dropped(success);

        }

        protected override void OnEndDrag(PointerEventData eventData)
        {
            if ( ! IsDragged )
                return;

            // On success the source slot takes the target's previous data (OriginalData, saved in
            // Drop), which swaps the two slots. Skill slots, and slots dropped on a quick slot, keep
            // their own data. A target that is
            // not a JInvenSlotDropSupport makes invenDropTarget null and throws.
            var dropTarget = FindTarget(eventData);

            var sourceUI = GetComponent<JListItem_InvenSlot>();
            if( dropTarget != null)
            {
                var data = Data;
                dropTarget.Drop(Data, eventData);

                Dropped(true);

                // A quick slot only links the element, so a slot dragged onto one keeps its own.
                var invenDropTarget = dropTarget as JInvenSlotDropSupport;
                var onQuickSlot = null != invenDropTarget.GetComponent<JListItem_QuickSlot>() && null == sourceUI as JListItem_QuickSlot;
                if( null == sourceUI as JListItem_SkillSlot )
                    sourceUI.SetData(onQuickSlot ? data : invenDropTarget.OriginalData, true);
            }
            else
            {
                var itemUI = GetComponent<JListItem_InvenSlot>();

                // Data is saved before Dropped(false) runs, and the slot is then restored from the
                // saved copy.
                var d = Data;

                Dropped(false);
                
                itemUI.SetData(d, false);
            }

            IsDragged = false;
            Cursor.SetCursor(DefaultCursorTexture, DefaultCursorHotSpot, Compatibility.GetCursorMode());
        }


        protected virtual async void ShowDragInfo()
        {
            if (_dragInfo == null)
                return;

            // The drag point is moved to the canvas so the floating info draws above the window.
            JSingleton<JWindowManager>.Instance.MoveToCanvas(DragPoint);
            _dragInfo.transform.SetParent(DragPoint, false);
            _dragInfo.transform.localPosition = DragInfoOffset;
            _dragInfo.SetActive(true);

            if( null != Data )
            {
                var icon = await JGuiHelper.LoadIconAsync(Data.IconName);
                _dragInfo.SetData(icon, Data.SlotType.ToString());
            }

        }

        protected virtual void HideDragInfo()
        {
            if (_dragInfo == null)
                return;

            _dragInfo.SetActive(false);
        }
    }
}
