/*
 * Base behaviour for windows: opening and closing by toggling the GameObject or handing
 * destruction to the window manager, optional bring-to-front support, and focus reporting on
 * pointer down through a static callback. It also locks child buttons, either all at once on a
 * timer keyed by a unique id or by parent-name group, and offers static helpers that build, list
 * and remove list-item children under a parent Transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UIWidgets;

namespace Zensator
{
    public class JWindow_base : JEntity, IPointerDownHandler
    {
        public static Action<JWindow_base> OnFocusWindow;

        public static string GuiPath
        {
            get;
            set;
        }
        public virtual void Open()
        {
            gameObject.SetActive(true);
        }
        public virtual void CloseWindow(bool destroy)
        {
            if (destroy)
            {
                // Destroying is left to the window manager; only the non-destroy path deactivates
                // the GameObject here.
                JSingleton<JWindowManager>.Instance.CloseWindow(this, true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        public virtual void CloseWindow()
        {
            CloseWindow(false);
        }
        public virtual void OnClick_Close()
        {
            CloseWindow(false);
        }

        /// <summary>
        /// Returns the new active state, while the GameObject overload below returns the state
        /// before the toggle.
        /// </summary>
        public virtual bool ToggleOpenClose()
        {
            bool prev = gameObject.activeSelf;
            gameObject.SetActive(!prev);
            return !prev;
        }

        public virtual bool ToggleOpenClose(GameObject go)
        {
            bool prev = go.activeSelf;
            go.SetActive(!prev);
            return prev;
        }
        
        public bool UsingFocusWindow = true;
        public bool BringToFront;


        protected RectTransform _rectTransform = null;
        protected BringToFront _bringToFront = null;
        /// <summary>
        /// Maps each lock id from ButtonLock to its running coroutine; an entry is removed on
        /// timeout or on ButtonUnlock.
        /// </summary>
        private Dictionary<long, Coroutine> _overlap_coroutine = new Dictionary<long, Coroutine>();
        public override void Awake()
        {
            base.Awake();

            _rectTransform = GetComponent<RectTransform>();
            // The helper component exists only when the flag is set at Awake, so turning the flag
            // on later leaves ToFront doing nothing.
            if (BringToFront == true)
            {
                _bringToFront = gameObject.AddComponent<BringToFront>();
            }
        }
        public void ToFront()
        {
            if (BringToFront == false || _bringToFront == null)
                return;
            _bringToFront.ToFront();
        }
        public virtual void SetPosition(Vector3 pos)
        {
            _rectTransform.anchoredPosition = pos;
        }

        public virtual void RefreshData()
        {
            SetActive(true);
        }

        public virtual void FadeEnd()
        {

        }

        public long ButtonLock(Action error_action = null)
        {
            return ButtonLock(10.0f, error_action);
        }

        class OverlapInfo
        {
            public float _wait_time;
            public Action _error_action;
            public long _coroutine_id;
        }

        /// <summary>
        /// The coroutine runs up to its first yield inside StartCoroutine, so buttons are already
        /// disabled when the id is stored. Example: ButtonLock() locks for 10 seconds, then
        /// re-enables buttons and calls error_action.
        /// </summary>
        public virtual long ButtonLock(float wait_time, Action error_action = null)
        {
            var id = JUtil.CreateUniqueId();

            _overlap_coroutine.Add(id, StartCoroutine("OverlapButtonCoroutine", new OverlapInfo() { _wait_time = wait_time, _error_action = error_action, _coroutine_id = id }));

            return id;
        }
        /// <summary>
        /// Returns false when the lock was still pending and is now cancelled, true when the id is
        /// unknown, for instance because the timeout already fired and removed it.
        /// </summary>
        public virtual bool ButtonUnlock(long coroutine_id, bool enable_button = true)
        {
            if (_overlap_coroutine.ContainsKey(coroutine_id) == true)
            {
                StopCoroutine(_overlap_coroutine[coroutine_id]);
                if (enable_button == true)
                    EnableButton();

                _overlap_coroutine.Remove(coroutine_id);
                return false;
            }
            return true;
        }


        IEnumerator OverlapButtonCoroutine(OverlapInfo overlap_info)
        {
            DisableButton();
            yield return new WaitForSeconds(overlap_info._wait_time);
            EnableButton();
            // The error action runs only when the wait expires; a cancelled lock never reaches
            // here.
            overlap_info._error_action?.Invoke();
            _overlap_coroutine.Remove(overlap_info._coroutine_id);
        }




        public void DisableButton()
        {
            // Without the includeInactive argument, buttons under inactive children are not
            // affected.
            Button[] buttons = gameObject.GetComponentsInChildren<Button>();

            foreach (var button in buttons)
            {
                button.interactable = false;
            }
        }
        public void EnableButton()
        {
            Button[] buttons = gameObject.GetComponentsInChildren<Button>();

            foreach (var button in buttons)
            {
                button.interactable = true;
            }
        }

        private Dictionary<string, List<Button>> _button_groups = new Dictionary<string, List<Button>>();
        private string _disable_group_name = null;
        public void DisableGroupButton()
        {
            if (EventSystem.current.currentSelectedGameObject == null)
                return;

            // The group key is the parent's name, so the selected button's siblings plus any
            // buttons under same-named parents are disabled together.
            Transform parent = EventSystem.current.currentSelectedGameObject.transform.parent;

            //현재 창에 잡히지 않는 버튼이라면 그룹 다시 갱신
            if (_button_groups.ContainsKey(parent.name) == false)
                SetGroupButton();

            foreach (Button button in _button_groups[parent.name])
            {
                button.interactable = false;
            }

            // Only one group name is remembered; EnableGroupButton re-enables just the group
            // stored here.
            _disable_group_name = parent.name;
        }
        public void EnableGroupButton()
        {
            if (_disable_group_name != null)
            {
                foreach (Button button in _button_groups[_disable_group_name])
                {
                    button.interactable = true;
                }
            }
            _disable_group_name = null;
        }

        public void SetGroupButton()
        {
            // Rebuilt from scratch, so buttons no longer present are dropped and only active
            // buttons are grouped.
            _button_groups.Clear();

            Button[] buttons = gameObject.GetComponentsInChildren<Button>();

            foreach (var button in buttons)
            {
                if(button.transform.parent == null)
                    continue;

                GameObject parent = button.transform.parent.gameObject;

                //부모 GameObject 이름이 같은 버튼들 묶음
                if (_button_groups.ContainsKey(parent.name) == false)
                    _button_groups.Add(parent.name, new List<Button>());

                _button_groups[parent.name].Add(button);
            }
        }


        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (UsingFocusWindow == true)
            {
                // Listeners of the static callback receive this window, letting one handler track
                // focus across windows.
                OnFocusWindow?.Invoke(this);
            }
        }

        public static void ClearListItem(Transform parentTM)
        {
            JUtil.DestroyAllChildren(parentTM, false);            
        }

        static public T GetListItem<T>(Transform parentTM, int index) where T : JListItem_base
        {
            return parentTM.GetChildComponent<T>(index);
        }

        static public T AddListItem<T>(GameObject prefab, Transform parentTM, bool resetTM = true) where T : JListItem_base
        {
            // Instantiated without a parent, then reparented keeping its world transform, which is
            // why local position and scale are reset when resetTM is true; rotation is not reset.
            GameObject go = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity, null);
            go.SetActive(true);

            T ret = go.GetComponent<T>();
            go.transform.SetParent(parentTM);

            if (resetTM == true)
            {
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = new Vector3(1, 1, 1);
            }

            return ret;
        }

        static public IEnumerable<T> GetListItems<T>(Transform parentTM) where T : JListItem_base
        {
            // Lazy: children are read as enumeration proceeds, and those without a T component are
            // skipped.
            for (int i = 0; i < parentTM.childCount; ++i)
            {
                T child = parentTM.GetChild(i).GetComponent<T>();
                if (child != null)
                {
                    yield return child;
                }
            }
        }

        static public void RemoveListItem<T>(Transform parentTM, Func<T, bool> pred) where T : JListItem_base
        {
            // Iterates from the last child backwards so indices stay valid; Destroy takes effect
            // at frame end, so removed items still count as children until then.
            for (int i = parentTM.childCount - 1; i >= 0; --i)
            {
                T child = parentTM.GetChild(i).GetComponent<T>();
                if (child != null && pred(child))
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
        }
    }
}
