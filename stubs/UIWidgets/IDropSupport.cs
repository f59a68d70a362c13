// Stand-in for UIWidgets' IDropSupport<T> (the UIWidgets package is not available here): a
// component that can take the data of a DragSupport<T> dropped on its object.
using UnityEngine.EventSystems;

namespace UIWidgets
{
    public interface IDropSupport<T>
    {
        /// <summary>Whether this target takes the data; asked before Drop.</summary>
        bool CanReceiveDrop(T data, PointerEventData eventData);

        void Drop(T data, PointerEventData eventData);

        /// <summary>The drag over this target ended without a drop on it.</summary>
        void DropCanceled(T data, PointerEventData eventData);
    }
}
