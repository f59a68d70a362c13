/*
 * Chat log sub-window that moves and resizes its background by mouse movement while
 * JGUI_DragManager drives a drag, and toggles a move lock from its option icons. A drag starts
 * with Set_MouseClickPos; each later MoveWindow or Zoom_InOut call applies only the movement since
 * the previous call and then resets the reference point, so no movement is applied twice.
 */
using UnityEngine;

namespace Zensator.Game
{
public class JSubWindow_Chat : JWindow_base
{
    private enum eUpperOptionButton { Lock, Setting, Zoom, Max };

    private Camera UICamera;

    public GameObject[] Upper_OptionObjects = new GameObject[(int)eUpperOptionButton.Max];
    public GameObject ChatLogBaackground;
    
    public bool ZoomOnOff;				//줌인 드래그 시작 여부
    public bool MoveOnOff;				//창 이동드래그 시작 여부

    /// <summary>
    /// Starts locked, so MoveWindow does nothing until the Lock option has been toggled once.
    /// </summary>
    private bool _moveLock = true;       //창 이동 잠금
    private Vector3 _clickMousePoint;	//클릭한 마우스 좌표

    public override void Awake()
    {
        base.Awake();
    }

    private void Update()
    {

    }
    public void OnEnable()
    {
    }

    public void OptionIcon_Clicked(int iOption)
    {
        // iOption is cast straight to the enum; Zoom and values outside the enum pass through with
        // no effect.
        switch ((eUpperOptionButton)iOption)
        {
            case eUpperOptionButton.Lock:
                ChangeLockIcon();
                break;
            case eUpperOptionButton.Setting:
                Debug.Log("채팅창 옵션설정 Window(MainMenu) 오픈 // 열려있다면 열지 않기");
                break;
        }
    }

    public void Set_MouseClickPos()
    {
        _clickMousePoint = Input.mousePosition;
    }

    public void Zoom_InOut()
	{
		if (ZoomOnOff == false)
		{
			return;
		}

        // Adding the delta to offsetMax moves the top-right corner; a drag of (10, -4) pixels
        // moves it 10 right and 4 down.
        Vector3 dragPoint = Input.mousePosition - _clickMousePoint;

        if(null == ChatLogBaackground)
        {
            return;
        }

        ChatLogBaackground.GetComponent<RectTransform>().offsetMax += new Vector2(dragPoint.x, dragPoint.y);
        // Resetting the reference point makes the next call measure from here, not from the drag
        // start.
        _clickMousePoint = Input.mousePosition;
	}

    public void MoveWindow()
    {
        if (_moveLock || MoveOnOff == false || null == ChatLogBaackground)
        {
            return;
        }
        Vector3 deltaValue = Input.mousePosition - _clickMousePoint;
        // Moves the background by the raw mouse delta in screen pixels added to its world
        // position.
        ChatLogBaackground.transform.position = ChatLogBaackground.transform.position + deltaValue;
        _clickMousePoint = Input.mousePosition;
    }

    private void ChangeLockIcon()
    {
        // Child 0 is shown while locked and child 1 while unlocked, so the Lock option object
        // needs at least two children in that order.
        GameObject obj = Upper_OptionObjects[(int)eUpperOptionButton.Lock].gameObject;

        _moveLock = !_moveLock;
        if (_moveLock)
        {
            obj.transform.GetChild(0).gameObject.SetActive(true);
            obj.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            obj.transform.GetChild(0).gameObject.SetActive(false);
            obj.transform.GetChild(1).gameObject.SetActive(true);
        }
    }
}
}
