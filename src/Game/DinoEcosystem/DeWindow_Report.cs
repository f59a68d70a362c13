/*
 * Shows the collection book with two tabs. Awake copies the owned keys from
 * DeClientInstance.VirtualCollectionKeys and builds one slot per avatar data entry with a positive
 * key. It then marks owned slots active, writes an owned/total count and hides both tabs. Every
 * enable opens the Collection tab through OnTab, which tracks CurrentTab so that one tab's
 * selector and root are shown at a time. Switching tabs or disabling the window clears the static
 * slot selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeWindow_Report : JWindow_base
    {
        [Serializable]
        public class NSetting
        {
            public Transform SlotRoot;
            public GameObject SlotPrefab;
            public Text SlotCountText;
            
            /// <summary>
            /// Indexed by eTab value, so entry 0 is Resource and entry 1 is Collection.
            /// </summary>
            public GameObject[] SelectTabs = new GameObject[(int)eTab.Max];
            public GameObject[] RootTabs = new GameObject[(int)eTab.Max];
        }
        public NSetting Setting = new NSetting();

        public enum eTab
        {
            /// <summary>
            /// None means no tab is shown yet. Max only sizes the arrays and bounds the indices.
            /// </summary>
            None = -1,
            Resource,
            Collection,
            Max,
        }

        public static DeWindow_Report Instance = null;
        private eTab _currentTab = eTab.None;
        public eTab CurrentTab { get { return _currentTab; } set { _currentTab = value; } }

        private List<int> _netCollectionKey = new List<int>();
        private List<DeListItem_Collection> _collectionSlots = new List<DeListItem_Collection>();
        
        public override void Awake()
        {
            base.Awake();

            Instance = this;

            // Owned keys are applied to slots only in Awake. A later SetNetDataCollections call
            // refills the key list but does not re-mark slots or update the count text.
            SetNetDataCollections(DeClientInstance.VirtualCollectionKeys);
            
            foreach (var avatar in JGameDataInfoManager.GetDataInfos<DeDataInfo_FieldObject>(eDataInfoType.Avatar))
            {
                if (0 < avatar.Key)
                {
                    // One slot per avatar entry with a key above zero. Entries with key zero or
                    // below get no slot.
                    DeListItem_Collection slot = Instantiate(Setting.SlotPrefab, Setting.SlotRoot).GetComponent<DeListItem_Collection>();
                    slot.Init(avatar);    
                    
                    _collectionSlots.Add(slot);
                }
            }
            // For each slot, a linear search over the owned keys activates the slot on the first
            // match.
            foreach (DeListItem_Collection slot in _collectionSlots)
            {
                foreach (int key in _netCollectionKey)
                {
                    if (slot.Key == key)
                    {
                        slot.Active();
                        break;
                    }
                }
            }
            // For example, 3 owned keys and 10 slots show 3 / 10. The left number counts keys, not
            // activated slots.
            Setting.SlotCountText.text = _netCollectionKey.Count.ToString() + " / " + _collectionSlots.Count.ToString();
            
            for (int i = 0; i < (int)eTab.Max; i++)
            {
                setActiveTab(i, false);
            }            
        }
        public void OnEnable()
        {
            OnTab(eTab.Collection);
        }

        public override void OnDisable()
        {
            resetSelectSlot();
            
            base.OnDisable();
        }

        public void SetNetDataCollections(IEnumerable<int> netCollectionKeys)
        {
            _netCollectionKey.Clear();
            
            foreach (int key in netCollectionKeys)
            {
                _netCollectionKey.Add(key);
            }
        }
        
        /// <summary>
        /// Hides the selection marker of the currently selected slot, if any, and clears the static
        /// selection.
        /// </summary>
        private void resetSelectSlot()
        {
            if (null != DeListItem_Collection.Selected)
                DeListItem_Collection.Selected.SelectGo.SetActive(false);

            DeListItem_Collection.Selected = null;
        }

        private void setActiveTab(int idx, bool isActive)
        {
            // Ignores None (-1) and Max, so any eTab value can be passed safely.
            if (idx < 0 || (int)eTab.Max <= idx)
                return;

            Setting.SelectTabs[idx].SetActive(isActive);
            Setting.RootTabs[idx].SetActive(isActive);
        }
        
        /// <summary>
        /// Integer overload, so the tab can be chosen by an int such as one passed from a UI event.
        /// </summary>
        public void OnTab(int tab) { OnTab((eTab)tab); }
        public void OnTab(eTab tab)
        {
            // Selecting the tab already shown does nothing. This includes reopening the window
            // while CurrentTab is still Collection.
            if (CurrentTab == tab)
                return;

            resetSelectSlot();

            // There is no previous tab to hide while CurrentTab is still None.
            if (eTab.None < CurrentTab)
                setActiveTab((int)CurrentTab, false);

            CurrentTab = tab;
            setActiveTab((int)CurrentTab, true);
        }

        public override void OnClick_Close()
        {
            JSoundManager.Instance.PlayEffect("Click1.wav");

            base.OnClick_Close();
        }
    }
}
