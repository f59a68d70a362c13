/*
 * Turns UI pointer clicks into UnityEvents, firing OnClick when the event system reports a click
 * count of one and OnDoubleClick when it reports two.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Zensator.Game
{
public class JButtonClickHandler : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent OnClick;
    public UnityEvent OnDoubleClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        var clickCount = eventData.clickCount;
        // Click counts above two fire neither event, and the null-conditional calls skip an event
        // that is unassigned.
        if (clickCount == 1)
            OnClick?.Invoke();
        if (clickCount == 2)
            OnDoubleClick?.Invoke();
    }
}
}
