// Stand-in for UIWidgets' DragSupport<T> (the UIWidgets package is not available here): the drag
// source of a UI object. Beginning a drag asks the subclass for the data (InitDrag); while dragging,
// DragPoint follows the pointer; at the end the topmost object under the pointer with an
// IDropSupport<T> that can take the data receives it, otherwise the drag is cancelled.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UIWidgets
{
    public abstract class DragSupport<T> : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>The data being dragged; cleared once the drag is over (Dropped).</summary>
        public T Data;

        /// <summary>Cursor image put back when a drag ends.</summary>
        public Texture2D DefaultCursorTexture;

        public Vector2 DefaultCursorHotSpot;

        public bool IsDragged { get; protected set; }

        RectTransform m_dragPoint;

        /// <summary>
        /// The point that follows the pointer during a drag, where the dragged look is hung; made
        /// on first use under this object.
        /// </summary>
        public RectTransform DragPoint
        {
            get
            {
                if (m_dragPoint == null)
                {
                    var go = new GameObject("DragPoint");
                    m_dragPoint = go.AddComponent<RectTransform>();
                    m_dragPoint.SetParent(transform, false);
                }
                return m_dragPoint;
            }
        }

        protected virtual void Start()
        {
        }

        /// <summary>Sets Data from the source object when a drag begins.</summary>
        protected abstract void InitDrag(PointerEventData eventData);

        /// <summary>The drag is over (success: the data went to a target); Data is cleared.</summary>
        public virtual void Dropped(bool success)
        {
            Data = default(T);
        }

        /// <summary>
        /// The topmost object under the pointer (the drag's own point aside) with an IDropSupport<T>
        /// decides: it is the target if it can take the data; if it cannot, its drop is cancelled
        /// and there is no target.
        /// </summary>
        protected virtual IDropSupport<T> FindTarget(PointerEventData eventData)
        {
            var system = EventSystem.current;
            if (system == null)
                return null;

            var results = new List<RaycastResult>();
            system.RaycastAll(eventData, results);
            foreach (var result in results)
            {
                if (result.gameObject == null)
                    continue;
                if (isUnderDragPoint(result.gameObject.transform))
                    continue;

                var target = result.gameObject.GetComponent<IDropSupport<T>>();
                if (target == null)
                    continue;

                if (target.CanReceiveDrop(Data, eventData))
                    return target;

                target.DropCanceled(Data, eventData);
                return null;
            }
            return null;
        }

        bool isUnderDragPoint(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                if (m_dragPoint != null && t == m_dragPoint)
                    return true;
            }
            return false;
        }

        protected virtual void OnBeginDrag(PointerEventData eventData)
        {
            InitDrag(eventData);
            IsDragged = true;
            DragPoint.position = eventData.position;
        }

        protected virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsDragged)
                return;

            DragPoint.position = eventData.position;
        }

        protected virtual void OnEndDrag(PointerEventData eventData)
        {
            if (!IsDragged)
                return;

            var target = FindTarget(eventData);
            if (target != null)
            {
                target.Drop(Data, eventData);
                Dropped(true);
            }
            else
            {
                Dropped(false);
            }

            IsDragged = false;
            Cursor.SetCursor(DefaultCursorTexture, DefaultCursorHotSpot, Compatibility.GetCursorMode());
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData) => OnBeginDrag(eventData);

        void IDragHandler.OnDrag(PointerEventData eventData) => OnDrag(eventData);

        void IEndDragHandler.OnEndDrag(PointerEventData eventData) => OnEndDrag(eventData);
    }
}
