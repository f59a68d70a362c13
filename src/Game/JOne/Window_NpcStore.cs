/*
 * NPC store UI made of a list item with hover and selection backgrounds, and a window with Buy,
 * Sell and ReBuy tabs. On Awake the window copies the three inspector tab arrays into a lookup
 * keyed by tab. On enable it finds the scene object named "Canvas", and on disable it drops that
 * reference. InputAmount parents its popup under that canvas, so it depends on an earlier enable
 * having found it. Change_Tab shows the chosen tab's sub window and hides the others, reapplies
 * the remembered money source and destroys any open amount popup. CheckUseMyMoney switches the
 * check marks between the inventory and warehouse money options.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Zensator.Game.JOne.JWindow_PlayerStatus;

namespace Zensator.Game.JOne
{
    /// <summary>
    /// List entry that shows at most one of two backgrounds, chosen by eItemState.
    /// </summary>
    public class JListItem_NpcStore : JListItem_base
    {

        public enum eNpcStoreItemState
        {
            NoSelect = 0,
            MouseOn,
            Select,
            Max
        }


        /// <summary>
        /// Serialized, but Awake overwrites it with NoSelect.
        /// </summary>
        public eNpcStoreItemState eItemState = eNpcStoreItemState.NoSelect;

        public GameObject SelectBackground;
        public GameObject MouseOnBackground;
        public GameObject ItemIcon;
        public GameObject ItemInfo;
        public GameObject temPrice;

        public NpcStoreItemData ItemData = new NpcStoreItemData();

        /// <summary>
        /// Serializable so the price and quantity fields can be edited in the inspector as part of
        /// ItemData.
        /// </summary>
        [System.Serializable]
        public class NpcStoreItemData
        {
            public String Name;
            public String Wight;
            public int MaximumPossessionQuantity;
            public int PurchasePrice;
            public int SalePrice;
        }


        #region UnityCallBack
        public override void Awake()
        {
            base.Awake();

            // Forces both backgrounds off at start, whatever their saved active state.
            Change_ItemState(0);

        }
        #endregion


        /// <summary>
        /// The int is cast without a range check. Values 0, 1 and 2 select a state; 3 (Max) or any
        /// other value is stored but matches no case, so both backgrounds keep their current state.
        /// </summary>
        public void Change_ItemState(int iState)
        {
            eItemState = (eNpcStoreItemState)iState;

            switch (( eNpcStoreItemState )eItemState)
            {
                case eNpcStoreItemState.NoSelect:
                    {
                        MouseOnBackground.SetActive(false);
                        SelectBackground.SetActive(false);
                        break;
                    }
                case eNpcStoreItemState.MouseOn:
                    {
                        MouseOnBackground.SetActive(true);
                        SelectBackground.SetActive(false);
                        break;
                    }
                case eNpcStoreItemState.Select:
                    {
                        MouseOnBackground.SetActive(false);
                        SelectBackground.SetActive(true);
                        break;
                    }
            }
        }


    }

    public class JWindow_NpcStore : JWindow_base
    {
        public enum eNpcStoreType
        {
            Altinova_Temp_Weapon = 0,
            Max,
        }

        /// <summary>
        /// Max is 3, which sizes Toggle_Tabs and bounds the loop in Change_Tab.
        /// </summary>
        public enum eStoreTab
        {
            Buy = 0,
            Sell,
            ReBuy,
            Max,
        }


        /// <summary>
        /// Positions within each tab's object array. Of these, only SubWindow is read here.
        /// </summary>
        public enum eTabObjectList
        {
            SubWindow = 0,
            ScrollView,
            Content,
            ByOne,
            ByMany,
            Max,
        }

        public enum eUseMoney
        {
            Inventory = 0,
            Warehouse,
            Max,
        }
        /// <summary>
        /// Remembered so that Change_Tab can reapply the same money choice whenever a tab is shown.
        /// </summary>
        public eUseMoney eCurCheckUseMoney = eUseMoney.Inventory;

        #region NpcStore  
        public NNpcStore StoreData = new NNpcStore();

        [Serializable]
        public class NNpcStore
        {
            Dictionary<eNpcStoreType, List<string>> StoreItemList = new Dictionary<eNpcStoreType, List<string>>();
        }
        #endregion

        /// <summary>
        /// Set on enable and cleared on disable; InputAmount needs it to be non-null.
        /// </summary>
        GameObject _canvas;
        public GameObject StoreWindow;

        /// <summary>
        /// Built once in Set_Object. Each list copies the matching inspector array in order, so an
        /// eTabObjectList value can index it.
        /// </summary>
        private Dictionary<eStoreTab, List<GameObject>> _tab_ObjectList;
        public GameObject[] Toggle_Tabs = new GameObject[( int )eStoreTab.Max];
        public GameObject[] BuyTab_ObjectList = new GameObject[( int )eTabObjectList.Max];
        public GameObject[] SellTab_ObjectList = new GameObject[( int )eTabObjectList.Max];
        public GameObject[] ReBuyTab_ObjectList = new GameObject[( int )eTabObjectList.Max];

        public GameObject[] UseMoney = new GameObject[( int )eUseMoney.Max];

        public GameObject InputAmountPopup_Prefab;
        public GameObject NpcStoreListItem_Prefab;

        [HideInInspector]
        public GameObject InputAmountPopup;

        #region UnityCallBack
        public override void Awake()
        {
            base.Awake();

            Set_Object();
            Base_Setting();
        }

        #endregion

        void Base_Setting()
        {
     
        }

        void Set_Object()
        {
            // Makes the method idempotent: a second call keeps the lookup that already exists.
            if (_tab_ObjectList != null)
                return;


            _tab_ObjectList = new Dictionary<eStoreTab, List<GameObject>>();
            List<GameObject> buyTab_GameObjectList = new List<GameObject>();
            List<GameObject> sellTab_GameObjectList = new List<GameObject>();
            List<GameObject> reBuyTab_GameObjectList = new List<GameObject>();

            // Null entries are copied as well, so list positions stay aligned with eTabObjectList
            // values.
            foreach (var iter in BuyTab_ObjectList)
            {
                buyTab_GameObjectList.Add(iter);
            }
            _tab_ObjectList.Add(eStoreTab.Buy, buyTab_GameObjectList);

            foreach (var iter in SellTab_ObjectList)
            {
                sellTab_GameObjectList.Add(iter);
            }
            _tab_ObjectList.Add(eStoreTab.Sell, sellTab_GameObjectList);


            foreach (var iter in ReBuyTab_ObjectList)
            {
                reBuyTab_GameObjectList.Add(iter);
            }
            _tab_ObjectList.Add(eStoreTab.ReBuy, reBuyTab_GameObjectList);

        }

        public void OnEnable()
        {
            // GameObject.Find returns only an active object with this exact name. A null result is
            // only logged, and the next InputAmount call then throws.
            _canvas = GameObject.Find("Canvas");
            if (_canvas == null)
                Debug.Log("Cannot Connect Canvas - JWindow_NpcStore");

        }
        public override void OnDisable()
        {
            base.OnDisable();

            _canvas = null;
            
        }



        #region EditWindow



        /// <summary>
        /// Records the choice, then rebuilds both check marks. A value other than 0 or 1 is stored
        /// but changes nothing on screen.
        /// </summary>
        public void CheckUseMyMoney(int iCheckType)
        {
            eCurCheckUseMoney = (eUseMoney)iCheckType;

            switch (eCurCheckUseMoney)
            {
                case eUseMoney.Inventory:
                    {
                        // Looks for a child named "Check" under the first child of UseMoney[0]. If
                        // it is missing, Find returns null and accessing .gameObject throws.
                        GameObject goInventoryCheck = UseMoney[0].transform.GetChild(0).Find("Check").gameObject;
                        goInventoryCheck.SetActive(true);
                        // The Check object's children are switched on along with it, so the whole
                        // mark becomes visible.
                        for (int i = 0; i < goInventoryCheck.transform.childCount; i++)
                        {
                            goInventoryCheck.transform.GetChild(i).gameObject.SetActive(true);
                        }

                        GameObject goWarehouseCheck = UseMoney[1].transform.GetChild(0).Find("Check").gameObject;
                        for (int i = 0; i < goWarehouseCheck.transform.childCount; i++)
                        {
                            // The warehouse mark's children are turned off before the mark itself.
                            // The end state is the same as the reverse order.
                            goWarehouseCheck.transform.GetChild(i).gameObject.SetActive(false);
                        }
                        goWarehouseCheck.SetActive(false);
                        break;
                    }
                case eUseMoney.Warehouse:
                    {
                        // Mirror of the inventory case: the inventory mark is hidden and the
                        // warehouse mark is shown.
                        GameObject goInventoryCheck = UseMoney[0].transform.GetChild(0).Find("Check").gameObject;
                        goInventoryCheck.SetActive(false);
                        for (int i = 0; i < goInventoryCheck.transform.childCount; i++)
                        {
                            goInventoryCheck.transform.GetChild(i).gameObject.SetActive(false);
                        }

                        GameObject goWarehouseCheck = UseMoney[1].transform.GetChild(0).Find("Check").gameObject;
                        for (int i = 0; i < goWarehouseCheck.transform.childCount; i++)
                        {
                            goWarehouseCheck.transform.GetChild(i).gameObject.SetActive(true);
                        }
                        goWarehouseCheck.SetActive(true);

                        break;
                    }
            }
        }

        /// <summary>
        /// Opens at most one amount popup at a time. It is parented to the canvas and moved down by
        /// half its own height from the clicked object's position; a popup 200 high ends up 100
        /// units below go.
        /// </summary>
        public void InputAmount(GameObject go)
        {
            if (null == go)
                return;

            if (null != InputAmountPopup)
                return;

            // Requires _canvas. Without it, GetComponent on a null reference throws.
            InputAmountPopup = GameObject.Instantiate(InputAmountPopup_Prefab, _canvas.GetComponent<RectTransform>()).gameObject;

            Vector2 size = InputAmountPopup.GetComponent<RectTransform>().sizeDelta;
            Vector3 offset = new Vector3(0, -size.y * 0.5f, 0);

            InputAmountPopup.GetComponent<RectTransform>().position = offset + go.GetComponent<RectTransform>().position;

        }

       



        #region EventCallBack

        /// <summary>
        /// Acts only when the toggle for iTab is on, so the call from a toggle switching off
        /// changes nothing. An iTab outside 0 to 2 throws at the Toggle_Tabs index.
        /// </summary>
        public void Change_Tab(int iTab)
        {
            if (Toggle_Tabs[iTab].GetComponent<Toggle>().isOn)
            {
                for (int i = 0; i < ( int )eStoreTab.Max; i++)
                {
                    if (i == iTab)
                    {
                        _tab_ObjectList[( eStoreTab )i][(int)eTabObjectList.SubWindow].SetActive(true);
                        // Runs each time a tab is shown, so the money check marks always match
                        // eCurCheckUseMoney.
                        CheckUseMyMoney((int)eCurCheckUseMoney);
                        continue;
                    }

                    _tab_ObjectList[( eStoreTab )i][( int )eTabObjectList.SubWindow].SetActive(false);
                }

                // The field is not reset. Unity's null comparison treats a destroyed object as
                // null, so InputAmount can create a new popup in a later frame.
                if (null != InputAmountPopup)
                    GameObject.Destroy(InputAmountPopup.gameObject);
            }
        }



        #endregion

        /// <summary>
        /// Only hides StoreWindow, without calling the base CloseWindow. Does nothing when
        /// StoreWindow is unassigned.
        /// </summary>
        public override void CloseWindow()
        {
            if (null == StoreWindow)
                return;

            StoreWindow.SetActive(false);
        }



        #endregion








        public void Test_ItemSetting()
        {

        }

    }


}
