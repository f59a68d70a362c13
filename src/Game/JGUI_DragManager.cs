/*
 * Routes drag gestures on the in-game canvas to the chat log and minimap sub-windows. OnBeginDrag
 * raycasts the pointer through the canvas GraphicRaycaster, matches the hits against the
 * Ray_Targets slots, stores the match in _select_target and records the mouse start point on that
 * sub-window. OnDrag then switches the sub-window's move or zoom flag on and calls its move or
 * zoom step, and OnEndDrag clears those flags. The sub-windows are reached through the
 * JWindow_InGame component on this same GameObject, indexed by eSubWindow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.Game
{
public class JGUI_DragManager : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Indexes into Ray_Targets; Max serves only as the array length, so the inspector array has to
    /// keep this slot order.
    /// </summary>
    private enum eDragTarget
    {
        Zoom_MiniMap,
        Zoom_ChattingLog,
        Move_ChattingLog,
        Move_HostKey,
        Max,
    };

    public Canvas _canvas;
    protected GraphicRaycaster _gr;

    /// <summary>
    /// Each slot holds the UI object that starts that kind of drag; a null slot is skipped during
    /// matching.
    /// </summary>
    public GameObject[] Ray_Targets = new GameObject[(int)eDragTarget.Max];

    private GameObject _select_target;  //드래그 타겟 Gameobject 참조    

    public virtual void Awake()
	{		
        // Needs _canvas to be assigned and to carry a GraphicRaycaster, because every drag handler
        // raycasts through _gr.
        _gr = _canvas.GetComponent<GraphicRaycaster>();
	}

	public virtual void OnBeginDrag(PointerEventData eventData)
	{
		//1. rayCasting으로 RayCast에 최종 hit된 Object의 Collider와 최초 Object의 Collider와 일치한지 확인.
		_select_target = null;
		List<RaycastResult> results = new List<RaycastResult>();
		_gr.Raycast(eventData, results);

		// With no hits, _select_target stays null from the reset above, so OnDrag and OnEndDrag
		// return at once.
		if (results.Count != 0)
		{
            foreach (var result in results)     //자식객체가 애초에 파라미터로 받아오므로, null체크는 하지 않는다.
            {   
                foreach (GameObject obj in Ray_Targets)
                {
                    if (obj != null && result.gameObject == obj.gameObject)     //해당 객체와 일치한다면, 드래그 할 오브젝트로 설정.
                    {
                        // A match on a slot without a branch below, Move_HostKey, is kept but the
                        // scan goes on, so a later matching hit can replace it; a chat or minimap
                        // match returns immediately.
                        _select_target = result.gameObject;
                        // Both chat targets record the start point the same way; whether the drag
                        // moves or zooms is decided in OnDrag.
                        if(_select_target == Ray_Targets[(int)eDragTarget.Move_ChattingLog])
                        {
                            // Assumes JWindow_InGame is on this GameObject; the null check covers
                            // only a chat sub-window that lacks a JSubWindow_Chat component.
                            JSubWindow_Chat chattingLog = gameObject.GetComponent<JWindow_InGame>().SubWindows[(int)JWindow_InGame.eSubWindow.Chat].GetComponent<JSubWindow_Chat>();
                            if(chattingLog == null)
                            {
                                return;
                            }
                            chattingLog.Set_MouseClickPos();
                            return;
                        }
                        else if(_select_target == Ray_Targets[(int)eDragTarget.Zoom_ChattingLog])
                        {
                            JSubWindow_Chat chattingLog = gameObject.GetComponent<JWindow_InGame>().SubWindows[(int)JWindow_InGame.eSubWindow.Chat].GetComponent<JSubWindow_Chat>();
                            if (chattingLog == null)
                            {
                                return;
                            }
                            chattingLog.Set_MouseClickPos();
                            return;
                        }
                        else if(_select_target == Ray_Targets[(int)eDragTarget.Zoom_MiniMap])
                        {
                            // Records the start point so that the minimap's Zoom_InOut can compute
                            // its deltas from it.
                            JSubWindow_MiniMap minimap = gameObject.GetComponent<JWindow_InGame>().SubWindows[(int)JWindow_InGame.eSubWindow.MiniMap].GetComponent<JSubWindow_MiniMap>();
                            if (minimap == null)
                            {
                                return;
                            }
                            minimap.Set_MouseClickPos();
                            return;
                        }
                    }
                }
            }
		}
	}

	public virtual void OnDrag(PointerEventData eventData)
    {
		if (_select_target == null)
		{
			return;
		}

        // The flag is set on every drag callback before the call, because MoveWindow and
        // Zoom_InOut return early while their flag is false.
        if(_select_target == Ray_Targets[(int)eDragTarget.Move_ChattingLog])
        {
            JSubWindow_Chat chattingLog = gameObject.GetComponent<JWindow_InGame>().SubWindows[(int)JWindow_InGame.eSubWindow.Chat].GetComponent<JSubWindow_Chat>();
            if (chattingLog == null)
            {
                return;
            }
            chattingLog.MoveOnOff = true;
            chattingLog.MoveWindow();
        }
        if(_select_target == Ray_Targets[(int)eDragTarget.Zoom_ChattingLog])
        {
            JSubWindow_Chat chattingLog = gameObject.GetComponent<JWindow_InGame>().SubWindows[(int)JWindow_InGame.eSubWindow.Chat].GetComponent<JSubWindow_Chat>();
            if (chattingLog == null)
            {
                return;
            }
            chattingLog.ZoomOnOff = true;
            chattingLog.Zoom_InOut();
        }
        else if(_select_target == Ray_Targets[(int)eDragTarget.Zoom_MiniMap])
        {
            // The minimap is fetched the same way as the chat window, through the MiniMap slot of
            // JWindow_InGame.SubWindows.
            JSubWindow_MiniMap minimap = gameObject.GetComponent<JWindow_InGame>().SubWindows[(int)JWindow_InGame.eSubWindow.MiniMap].GetComponent<JSubWindow_MiniMap>();
            if (minimap == null)
            {
                return;
            }
            minimap.ZoomOnOff = true;
            minimap.Zoom_InOut();
        }
    }
    
    public virtual void OnEndDrag(PointerEventData eventData)
    {
		// _select_target is left as it is here; the next OnBeginDrag resets it.
		if (_select_target == null)
		{
			return;
		}

        // Ending either chat drag clears both MoveOnOff and ZoomOnOff.
        if (_select_target == Ray_Targets[(int)eDragTarget.Zoom_ChattingLog] || _select_target == Ray_Targets[(int)eDragTarget.Move_ChattingLog])
        {
            JSubWindow_Chat chattingLog = gameObject.GetComponent<JWindow_InGame>().SubWindows[(int)JWindow_InGame.eSubWindow.Chat].GetComponent<JSubWindow_Chat>();
            if (chattingLog == null)
            {
                return;
            }
            // With both flags false, later MoveWindow or Zoom_InOut calls do nothing until the
            // next drag sets them again.
            chattingLog.MoveOnOff = false;
            chattingLog.ZoomOnOff = false;
        }
        else if (_select_target == Ray_Targets[(int)eDragTarget.Zoom_MiniMap])
        {
            JSubWindow_MiniMap minimap = gameObject.GetComponent<JWindow_InGame>().SubWindows[(int)JWindow_InGame.eSubWindow.MiniMap].GetComponent<JSubWindow_MiniMap>();
            if (minimap == null)
            {
                return;
            }
            minimap.ZoomOnOff = false;
        }
    }
}
}
