/*
 * Bottom quick-menu bar: Awake saves the local position of its first eight children, Icon_Clicked
 * routes an icon index to an action, and Update slides icons each frame. Toggling the fast-menu
 * icon flips the shown state and sets one of two movement flags, and while either flag is set
 * further toggles are ignored. Showing reactivates every entry of Objects and slides icons back to
 * their saved positions; hiding slides icons 0 to 6 toward the saved x of child 7, the toggle
 * icon, deactivating each on arrival.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JSubWindow_LowerQuickMenu : JWindow_base
    {
        /// <summary>
        /// Starts true, so the first toggle hides the menu.
        /// </summary>
        private bool _quickMenuOnOff = true;
        /// <summary>
        /// Indexed by eQuickMenuMoveState: ON means a show slide is running, OFF a hide slide.
        /// </summary>
        private bool[] _quickMenuOnOffMovement = new bool[2];
        /// <summary>
        /// Holds one entry per eLower_QuickMenu value, so the transform needs at least eight
        /// children in enum order.
        /// </summary>
        private Vector3[] _originalPos = new Vector3[8];

        /// <summary>
        /// Indexed by eLower_QuickMenu; the show path activates each entry and compares its
        /// position to the saved one.
        /// </summary>
        public GameObject[] Objects = new GameObject[(int)eLower_QuickMenu.Max];

        public enum eLower_QuickMenu
        {
            Message = 0,
            Shop,
            Party,
            ChatWindowOnOff,
            Notice,
            MainMenu,
            GameSetting,
            FastMenuOnOff,
            Max,
        }

        public enum eQuickMenuMoveState
        {
            ON = 0,
            OFF,
            Max
        }

        public override void Awake()
        {
            base.Awake();
            Set_ObjectOriginalPosition();
        }

        // Update is called once per frame
        void Update()
        {
            ObjectMove();
        }

        public void OnEnable()
        {
        }

        private void Set_ObjectOriginalPosition()
        {
            for (int i = 0; i < (int)eLower_QuickMenu.Max; i++)
            {
                _originalPos[i] = gameObject.transform.GetChild(i).localPosition;

            }

        }

        /// <summary>
        /// Casts the index to eLower_QuickMenu; values outside 0 to 7 match no case and do nothing,
        /// and only the chat and fast-menu icons do more than log.
        /// </summary>
        public void Icon_Clicked(int IconNum)
        {
            switch ((eLower_QuickMenu)IconNum)
            {
                case eLower_QuickMenu.Message:
                    {
                        Debug.Log("메세지 창 오픈");
                    }
                    break;

                case eLower_QuickMenu.Shop:
                    {

                        Debug.Log("상점 오픈");
                    }
                    break;

                case eLower_QuickMenu.Party:
                    {
                        Debug.Log("파티창 오픈");
                    }
                    break;

                case eLower_QuickMenu.ChatWindowOnOff:
                    {
                        ChatWindow_OnOff();
                    }
                    break;

                case eLower_QuickMenu.Notice:
                    {
                        Debug.Log("알림창 오픈(미정)");
                    }
                    break;

                case eLower_QuickMenu.MainMenu:
                    {
                        Debug.Log("메인메뉴 창 오픈");
                    }
                    break;

                case eLower_QuickMenu.GameSetting:
                    {
                        Debug.Log("게임 셋팅 창 오픈");
                    }
                    break;

                case eLower_QuickMenu.FastMenuOnOff:
                    {
                        QuickMenu_OnOff();
                    }
                    break;

            }

        }

        private void ChatWindow_OnOff()
        {
            // Looked up by name on every click; a missing object or empty chat slot makes the
            // click a no-op.
            GameObject go = GameObject.Find("JWindow_InGame");

            if (null == go)
                return;

            GameObject go2 = go.GetComponent<JWindow_InGame>().SubWindows[(int)JWindow_InGame.eSubWindow.Chat];

            if (null == go2)
                return;

            if (go2.activeSelf)
                go2.SetActive(false);
            else
                go2.SetActive(true);
        }

        private void QuickMenu_OnOff()
        {
            // A slide already in progress blocks the toggle, so rapid clicks cannot reverse a
            // half-finished move.
            if (_quickMenuOnOffMovement[(int)eQuickMenuMoveState.ON] || _quickMenuOnOffMovement[(int)eQuickMenuMoveState.OFF])
                return;

            _quickMenuOnOff = !_quickMenuOnOff;

            _quickMenuOnOffMovement[(int)eQuickMenuMoveState.OFF] = false;
            _quickMenuOnOffMovement[(int)eQuickMenuMoveState.ON] = false;

            if (_quickMenuOnOff)
            {
                // Icons are reactivated before the show slide so they are visible while moving,
                // since hiding leaves them disabled.
                foreach (var obj in Objects)
                {
                    obj.SetActive(true);
                }

                _quickMenuOnOffMovement[(int)eQuickMenuMoveState.OFF] = false;
                _quickMenuOnOffMovement[(int)eQuickMenuMoveState.ON] = true;

            }
            else if (_quickMenuOnOff == false)
            {
                // Hiding only sets the flag; each icon is deactivated later, in QuickMenu_Move,
                // when it reaches the target.
                _quickMenuOnOffMovement[(int)eQuickMenuMoveState.OFF] = true;
                _quickMenuOnOffMovement[(int)eQuickMenuMoveState.ON] = false;
            }
        }

        /// <summary>
        /// Moves children 0 to 6 only, so the toggle icon at index 7 never slides; once all seven
        /// are inactive the hide flag clears.
        /// </summary>
        private void ObjectMove()
        {
            int iCount = 0;

            for (int i = 0; i < (int)eLower_QuickMenu.FastMenuOnOff; i++)
            {

                GameObject go = gameObject.transform.GetChild(i).gameObject;
                QuickMenu_Move(go, i);

                if (!go.activeSelf)
                    iCount++;

                // Because the count is checked inside the loop, it can only reach seven on the
                // last pass, after every child was examined.
                if (iCount == (int)eLower_QuickMenu.FastMenuOnOff)
                {
                    _quickMenuOnOffMovement[(int)eQuickMenuMoveState.OFF] = false;
                }
            }

        }

        /// <summary>
        /// Each frame an icon covers 7 percent of the remaining x distance, so a 100-unit gap
        /// becomes 93, then about 86.5; within 5 units it snaps to the target.
        /// </summary>
        private void QuickMenu_Move(GameObject go, int iCount)
        {
            if (_quickMenuOnOffMovement[(int)eQuickMenuMoveState.ON])
            {
                float Distance = _originalPos[iCount].x - go.transform.localPosition.x;

                float Move = go.transform.localPosition.x + (Distance * 0.07f);

                if (Mathf.Abs(Distance) < Mathf.Abs(5f))
                {
                    go.transform.localPosition = _originalPos[iCount];

                    int Count = 0;

                    for (int i = 0; i < (int)eLower_QuickMenu.Max; i++)
                    {
                        if (Objects[i].transform.localPosition == _originalPos[i])
                        {
                            Count++;
                        }

                    }

                    // The show flag clears once every icon is back at its saved position.
                    if (Count == (int)eLower_QuickMenu.Max)
                        _quickMenuOnOffMovement[(int)eQuickMenuMoveState.ON] = false;
                }
                else
                {
                    go.transform.localPosition = new Vector3(Move, go.transform.localPosition.y, go.transform.localPosition.z);
                }
            }
            else if (_quickMenuOnOffMovement[(int)eQuickMenuMoveState.OFF])
            {

                // Hiding aims every icon at child 7's saved position; only x is eased, and y and z
                // come from the target on the final snap.
                float Distance = _originalPos[7].x - go.transform.localPosition.x;

                float Move = go.transform.localPosition.x + (Distance * 0.07f);

                if (Mathf.Abs(Distance) < Mathf.Abs(5f))
                {
                    go.transform.localPosition = _originalPos[7];
                    go.SetActive(false);
                }
                else
                {
                    go.transform.localPosition = new Vector3(Move, go.transform.localPosition.y, go.transform.localPosition.z);
                }

            }

        }


    }

}
