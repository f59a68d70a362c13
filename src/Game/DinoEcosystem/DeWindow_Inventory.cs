/*
 * Builds a scrollable grid of 56 inventory slots and fills them with the item keys of one install
 * type at a time, chosen with the tab buttons. Awake starts the asynchronous slot creation. Once
 * every slot exists, initAsync either opens the Terrain tab or runs OnAwakeComplete, so a caller
 * that sets that callback before then chooses the first tab itself. The selected slot lives in the
 * static DeListItem_InvenSlot.Selected, and scrolling, switching tabs or disabling the window
 * clears it and closes the tooltip and description windows.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Zensator.Game.DinoEcosystem
{
    public class DeWindow_Inventory : JWindow_base
    {
        public static DeWindow_Inventory Instance;

        [Serializable]
        public class NSetting
        {
            public Text SlotCount;
            /// <summary>
            /// One selection marker per install type, indexed by the eInstallType value.
            /// </summary>
            public GameObject[] SelectTabs = new GameObject[4];
        }

        public NSetting Setting = new NSetting();

        //////////////////////////////////////////////////////////////////////////////

        private ScrollRect _scrollRect;
        private RectTransform _scrollRectTM;
        private List<DeListItem_InvenSlot> _invenSlots = new List<DeListItem_InvenSlot>();
        /// <summary>
        /// None until the first tab is opened; OnTab treats a negative value as having no marker to
        /// hide.
        /// </summary>
        private eInstallType _currentTab = eInstallType.None;

        //////////////////////////////////////////////////////////////////////////////

        public eInstallType CurrentTab
        {
            get => _currentTab;
            set
            {
                // Also writes the static DeQuickSlot.SelectTab, so the quick slots see the same
                // tab.
                DeQuickSlot.SelectTab = _currentTab = value;
            }
        }

        public Action OnAwakeComplete { get; set; }

        //////////////////////////////////////////////////////////////////////////////

        public override void Awake()
        {
            base.Awake();

            Instance = this;
            _scrollRect = GetComponentInChildren<ScrollRect>();
            _scrollRectTM = _scrollRect.GetComponent<RectTransform>();

            _scrollRect.onValueChanged.AddListener((Vector2 value) =>
            {
                // clamp is the scroll rect's height plus the viewport's sizeDelta height; the
                // content may move at most to its own height minus clamp.
                var clamp = _scrollRectTM.sizeDelta.y + _scrollRect.viewport.sizeDelta.y;

                // At or above the top, the content is snapped to zero and its momentum is stopped.
                if (_scrollRect.content.localPosition.y <= 0f)
                {
                    _scrollRect.content.anchoredPosition3D = Vector3.zero;
                    _scrollRect.StopMovement();
                    return;
                }

                // Past the bottom, the content is pinned: a content height of 1000 and a clamp of
                // 500 put the limit at 500, so a position of 520 is set back to 500.
                if (_scrollRect.content.sizeDelta.y < _scrollRect.content.anchoredPosition3D.y + clamp)
                {
                    _scrollRect.content.anchoredPosition3D = new Vector3(0f, _scrollRect.content.sizeDelta.y - clamp, 0f);
                    _scrollRect.StopMovement();
                    return;
                }

                // Any other scroll clears the selection and closes the tooltip and description
                // windows.
                resetSelectSlot();
            });

            initAsync();
        }
        //////////////////////////////////////////////////////////////////////////////
        private async void initAsync()
        {
            _invenSlots.Clear();
            // Slots are created one awaited instantiation at a time. If one fails, the method
            // stops there, leaving fewer slots and skipping the tab setup below.
            for (int i = 0; i < 56; ++i)
            {
                var invenSlot = await JAssetManager.InstantiateAsync<DeListItem_InvenSlot>("Assets/Data/15. Gui/Prefabs/ListItem_InvenSlot.prefab", Vector3.zero, Quaternion.identity, _scrollRect.content);
                if (null == invenSlot)
                {
                    Debug.LogError("DeWindow_Inventory::Awake - DeListItem_InvenItem is null !!");
                    return;
                }

                invenSlot.LocalPosition = Vector3.zero;
                _invenSlots.Add(invenSlot);
            }

            // Tab markers are hidden only after all slots exist.
            foreach(var tab in Setting.SelectTabs)
            {
                tab.SetActive(false);
            }

            // 퀵슬롯을 통해 접근하지 않으면 지형 설치 창을 엑티브 워준다.
            if (null == OnAwakeComplete)
            {
                OnTab(eInstallType.Terrain);
            }
            else
            {
                OnAwakeComplete();
            }
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnEnable()
        {

        }
        //////////////////////////////////////////////////////////////////////////////
        public override void OnDisable()
        {
            // Clears the selection before the base disable so the tooltip and description windows
            // close with the inventory.
            resetSelectSlot();
            base.OnDisable();
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnTab(int tab)
        {
            JSoundManager.Instance.PlayEffect("Click1.wav", 0.6f);
            
            OnTab((eInstallType)tab);
        }
        //////////////////////////////////////////////////////////////////////////////
        public void RefreshWindow()
        {
            var tab = CurrentTab;
            // Nothing is reloaded before any tab has been opened.
            if (eInstallType.None == tab) return;

            // Clears the stored tab so OnTab reloads the slots of the same tab.
            _currentTab = eInstallType.None;
            OnTab(tab);
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnTab(eInstallType tab)
        {
            // The scroll is reset before the same-tab check, so choosing the open tab again only
            // scrolls back to the top and does not reload the slots.
            _scrollRect.content.anchoredPosition3D = Vector3.zero;
            _scrollRect.StopMovement();

            if (CurrentTab == tab) return;
            resetSelectSlot();

            // The previous tab's marker is hidden while CurrentTab still holds that tab; the
            // setter then moves to the new tab.
            if (-1 < (int)CurrentTab) Setting.SelectTabs[(int)CurrentTab].SetActive(false);

            CurrentTab = tab;
            Setting.SelectTabs[(int)CurrentTab].SetActive(true);

            var inventory = DeClientInstance.VirtualItemKeys[(int)CurrentTab];
            var slotCount = _invenSlots.Count;

            for (int i = 0; i < slotCount; i++)
            {
                // Slots past the item count get -1: with 3 keys and 56 slots, slots 0–2 get keys
                // and slots 3–55 get -1.
                _invenSlots[i].Initialize(inventory.Count <= i ? -1 : inventory[i]);
            }

            var invenCount = inventory.Count;
            // Counts below 10 are padded to two digits, so 3 items read "03 / 56".
            string invenCountStr = invenCount < 10 ? "0" + invenCount.ToString() : invenCount.ToString();

            Setting.SlotCount.text = invenCountStr + " / " + slotCount;
        }
        //////////////////////////////////////////////////////////////////////////////
        private void resetSelectSlot()
        {
            if (null != DeListItem_InvenSlot.Selected)
            {
                DeListItem_InvenSlot.Selected.SelectIcon.gameObject.SetActive(false);
            }

            // Cleared even when nothing was selected; the tooltip and description windows are then
            // closed through the window manager when it exists.
            DeListItem_InvenSlot.Selected = null;

            if (null != JSingleton<JWindowManager>.Instance)
            {
                JSingleton<JWindowManager>.Instance.CloseWindow<DeWindow_ItemTooltip>(false);
                JSingleton<JWindowManager>.Instance.CloseWindow<DeWindow_InvenDesc>(false);
            }
        }
        //////////////////////////////////////////////////////////////////////////////
        public void RefreshSlots()
        {
        }
        //////////////////////////////////////////////////////////////////////////////
        public override void OnClick_Close()
        {
            JSoundManager.Instance.PlayEffect("Click1.wav", 0.6f);
            base.OnClick_Close();
        }
        //////////////////////////////////////////////////////////////////////////////
    }
}
