/*
 * Runs a three-tab friends window with a friend list, a user search and a pending-request list,
 * each tab built from the NTabInfo objects in TabInfos. Switching goes through OnClick_Tab, which
 * sets _currentTab and calls RefreshData. RefreshData hides the previous tab, shows and fills the
 * new one, and records it in _prevTab so a repeated call does nothing. Lists come from
 * DeClientInstance.NetFriendInfo and are filled with prefabs loaded through JAssetManager, one
 * awaited item at a time. The two search handlers share _findLock so that only one search fills
 * the Find tab at a time.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeWindow_Friend : JWindow_base
    {
        /// <summary>
        /// Set in Awake, so it refers to the most recently awakened window of this type.
        /// </summary>
        public static DeWindow_Friend Instance;

        /// <summary>
        /// Indexes TabInfos: List, Find and Request are 0–2, Max (3) sizes the array, and None (-1)
        /// means no tab has been shown yet.
        /// </summary>
        public enum eTab : int
        {
            List = 0, Find, Request,
            Max,
            None = -1,
        }

        /// <summary>
        /// Scene objects for one tab. Custom1 is the content parent that holds the list items and
        /// is sized by resizeContent. On List and Request, Custom2 carries the count Text and
        /// Custom3 is shown when the list is empty. On Find, Custom3 carries the search InputField
        /// and Custom2 is shown when there are no results.
        /// </summary>
        [Serializable]
        public class NTabInfo
        {
            public GameObject Root;
            public GameObject Selected;

            public GameObject Custom1;
            public GameObject Custom2;
            public GameObject Custom3;
        }

        /// <summary>
        /// Defaults to one slot per tab (3), but the inspector-assigned array replaces it. Every
        /// entry needs Root and Selected set, because Awake touches both.
        /// </summary>
        public NTabInfo[] TabInfos = new NTabInfo[(int)eTab.Max];
        //////////////////////////////////////////////////////////////////////////////

        private eTab _currentTab = eTab.None;
        /// <summary>
        /// The tab that RefreshData last built; RefreshData compares it with _currentTab to skip
        /// rebuilding a tab that is already shown.
        /// </summary>
        private eTab _prevTab = eTab.None;

        /// <summary>
        /// Shown as the denominator of the friend count; this class displays it but does not limit
        /// the list to it.
        /// </summary>
        public const int MaxFriendCount = 20;
        /// <summary>
        /// Denominator of the request counter on the Request tab, used both when the list is built
        /// and in OnUpdate.
        /// </summary>
        public const int MaxFriendRequestCount = 20;

        //////////////////////////////////////////////////////////////////////////////
        public override void Awake()
        {
            base.Awake();

            Instance = this;

            // Starting with _prevTab None and _currentTab List makes the first RefreshData (from
            // OnEnable) open the List tab without hiding anything.
            _prevTab = eTab.None;
            _currentTab = eTab.List;

            // Hides every tab's panel and highlight, so only the tab that RefreshData opens is
            // visible.
            foreach (NTabInfo tabInfo in TabInfos)
            {
                tabInfo.Selected.SetActive(false);
                tabInfo.Root.SetActive(false);
            }
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnEnable()
        {
            // Because RefreshData skips an unchanged tab, re-enabling the window after it has been
            // shown keeps the tab's existing content instead of reloading it.
            RefreshData();
        }
        //////////////////////////////////////////////////////////////////////////////
        public override void OnDisable()
        {
            base.OnDisable();
        }
        //////////////////////////////////////////////////////////////////////////////
        public override void RefreshData()
        {
            // Also turns OnClick_Tab on the tab that is already open into a no-op.
            if (_prevTab == _currentTab) return;

            if (_prevTab != eTab.None)
            {
                TabInfos[(int)_prevTab].Selected.SetActive(false);
                TabInfos[(int)_prevTab].Root.SetActive(false);
            }
            TabInfos[(int)_currentTab].Selected.SetActive(true);
            TabInfos[(int)_currentTab].Root.SetActive(true);

            switch (_currentTab)
            {
                case eTab.List: createFriendList(); break;
                case eTab.Find:
                    {
                        // Entering Find clears the search text and old results, then shows the
                        // no-results object.
                        TabInfos[(int)_currentTab].Custom3.GetComponent<InputField>().text = "";
                        clearContent();
                        TabInfos[(int)_currentTab].Custom2.SetActive(true);
                    }
                    break;
                case eTab.Request: createFriendRequestList(); break;
            }

            // Recorded last so the next call can hide this tab's objects.
            _prevTab = _currentTab;
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnUpdate()
        {
            // Recomputes the Find and Request tabs from their current child counts, since their
            // items are added one awaited instantiation at a time.
            switch (_currentTab)
            {
                case eTab.Find:
                    {
                        var cellCount = TabInfos[(int)_currentTab].Custom1.transform.childCount;
                        TabInfos[(int)_currentTab].Custom2.SetActive(cellCount == 0);
                        resizeContent(cellCount);
                    }
                    break;

                case eTab.Request:
                    {
                        var cellCount = TabInfos[(int)_currentTab].Custom1.transform.childCount;
                        // Example: with 3 request items the counter reads "3 / 20" and the
                        // empty-list object is hidden.
                        TabInfos[(int)_currentTab].Custom3.SetActive(cellCount == 0);
                        TabInfos[(int)_currentTab].Custom2.GetComponent<Text>().text = cellCount.ToString() + " / " + MaxFriendRequestCount.ToString();
                        resizeContent(cellCount);
                    }
                    break;
            }
        }
        //////////////////////////////////////////////////////////////////////////////
        private async void createFriendList()
        {
            clearContent();

            List<DeNetData_User> netDatas = DeClientInstance.NetFriendInfo.FriendList.NetUsers;
            int cellCount = netDatas.Count;
            TabInfos[(int)_currentTab].Custom3.SetActive(cellCount <= 0);
            TabInfos[(int)_currentTab].Custom2.GetComponent<Text>().text = cellCount.ToString() + " / " + MaxFriendCount.ToString();
            // The content is sized for all entries up front, before any item has been
            // instantiated.
            resizeContent(cellCount);

            // Items are created from the last entry to the first, each awaited before the next, so
            // the last entry is instantiated first. They are parented to the List tab's content by
            // fixed index, not by _currentTab.
            for (int i = cellCount - 1; 0 <= i; i--)
            {
                var listItem = (await JAssetManager.InstantiateAsync("Assets/Data/15. Gui/Prefabs/DeListItem_FriendList.prefab", Vector3.zero, Quaternion.identity, TabInfos[(int)eTab.List].Custom1.transform)).GetComponent<DeListItem_FriendList>();
                listItem.transform.localPosition = Vector3.zero;
                listItem.RefreshData(netDatas[i]);
            }
        }
        //////////////////////////////////////////////////////////////////////////////
        private async void createFriendRequestList()
        {
            clearContent();

            var netDatas = DeClientInstance.NetFriendInfo.FriendRequestList.NetUsers;
            int cellCount = netDatas.Count;
            TabInfos[(int)_currentTab].Custom3.SetActive(cellCount <= 0);
            TabInfos[(int)_currentTab].Custom2.GetComponent<Text>().text = cellCount.ToString() + " / " + MaxFriendRequestCount.ToString();
            resizeContent(cellCount);

            for (int i = cellCount - 1; 0 <= i; i--)
            {
                var listItem = (await JAssetManager.InstantiateAsync("Assets/Data/15. Gui/Prefabs/DeListItem_FriendRequest.prefab", Vector3.zero, Quaternion.identity, TabInfos[(int)eTab.Request].Custom1.transform)).GetComponent<DeListItem_FriendRequest>();
                listItem.transform.localPosition = Vector3.zero;
                // isClientRequest selects Send for requests this client made and Recv otherwise;
                // the item receives this as its RequestType.
                listItem.RequestType = netDatas[i].isClientRequest ? DeListItem_FriendRequest.eReqType.Send : DeListItem_FriendRequest.eReqType.Recv;
                listItem.RefreshData(netDatas[i].user);
            }
        }
        //////////////////////////////////////////////////////////////////////////////
        private void clearContent()
        {
            if (eTab.None == _currentTab) return;
            var contentObj = TabInfos[(int)_currentTab].Custom1;
            // Children are destroyed from the last index down. Unity destroys objects at the end
            // of the frame, so childCount does not drop during the loop.
            for (int i = contentObj.transform.childCount - 1; 0 <= i; i--)
            {
                GameObject.Destroy(contentObj.transform.GetChild(i).gameObject);
            }
        }
        //////////////////////////////////////////////////////////////////////////////
        private void resizeContent(int cellCount)
        {
            // Skips when no tab is shown or the count is negative, and content without a
            // GridLayoutGroup keeps its size.
            if (eTab.None == _currentTab || cellCount < 0) return;

            var contentObj = TabInfos[(int)_currentTab].Custom1;
            var gridLayout = contentObj.GetComponent<GridLayoutGroup>();
            if (null != gridLayout)
            {
                var rt = contentObj.GetComponent<RectTransform>();
                var size = rt.sizeDelta;
                // Only the height changes: it becomes cellCount rows plus the gaps between them.
                // Example: cell height 100 and spacing 10 with 3 cells gives 100*3 + 10*2 = 320.
                size.y = gridLayout.cellSize.y * cellCount + gridLayout.spacing.y * (cellCount - 1);
                rt.sizeDelta = size;
            }
        }
        //////////////////////////////////////////////////////////////////////////////
        private bool _findLock = false;

        public async void OnClick_Find()
        {
            // Custom3 and Custom2 are read as the Find tab's objects, so these handlers rely on
            // Find being the current tab.
            var findName = TabInfos[(int)_currentTab].Custom3.GetComponent<InputField>().text;

            // An empty query shows the no-results object. It is checked before the lock, so it
            // also works while another search is running.
            if (string.IsNullOrEmpty(findName))
            {
                TabInfos[(int)_currentTab].Custom2.SetActive(true);
                return;
            }

            if (_findLock) return;
            _findLock = true;
            TabInfos[(int)_currentTab].Custom2.SetActive(false);
            clearContent();
            // Results appear after a half-second pause, and the tab is checked again once the
            // pause ends.
            await new WaitForSeconds(0.5f);
            // Left for another tab meanwhile: showing Find again clears its results anyway.
            if (eTab.Find != _currentTab)
            {
                _findLock = false;
                return;
            }

            // Integer Random.Range excludes the upper bound, so 1 to 4 users are created. Each is
            // named after the query, gets a level from 1 to 99, and is appended to the shared
            // DeClientInstance.AllNetUser list.
            int count = UnityEngine.Random.Range(1, 5);

            for (int i = 0; i < count; i++)
            {
                DeClientInstance.AllNetUser.Add(new DeNetData_User()
                {
                    Name = findName,
                    Level = UnityEngine.Random.Range(1, 100),
                });
            }

            resizeContent(count);

            for (int i = count - 1; 0 <= i; i--)
            {
                var listItem = (await JAssetManager.InstantiateAsync("Assets/Data/15. Gui/Prefabs/DeListItem_FriendFind.prefab", Vector3.zero, Quaternion.identity, TabInfos[(int)eTab.Find].Custom1.transform)).GetComponent<DeListItem_FriendFind>();
                listItem.transform.localPosition = Vector3.zero;
                // The new users are the last count entries of AllNetUser. Example: 10 users before
                // and count 3 gives a list of 13, so i = 2, 1, 0 reads entries 12, 11, 10.
                listItem.RefreshData(DeClientInstance.AllNetUser[DeClientInstance.AllNetUser.Count - count + i]);
            }

            _findLock = false;
        }
        //////////////////////////////////////////////////////////////////////////////
        public async void OnClick_AutoFind()
        {
            // Shows 1 to 4 random users from AllNetUser who are neither friends nor in the request
            // list. It uses the same lock, clearing and half-second delay as OnClick_Find.
            if (_findLock) return;
            _findLock = true;
            TabInfos[(int)_currentTab].Custom2.SetActive(false);
            clearContent();
            await new WaitForSeconds(0.5f);
            if (eTab.Find != _currentTab)
            {
                _findLock = false;
                return;
            }

            int maxCount = UnityEngine.Random.Range(1, 5);

            List<DeNetData_User> allUsers = DeClientInstance.AllNetUser;
            if (allUsers.Count <= 0)
            {
                // ※ 루틴을 빠져나갈 때에는 _findLock 을 false로 바꾸고 나가야 한다 ※
                _findLock = false;
                return;
            }

            // JUtil.Shuffle receives the shared AllNetUser list itself, not a copy, and the scan
            // below follows the resulting order.
            JUtil.Shuffle(allUsers);
            var friendUsers = DeClientInstance.NetFriendInfo.FriendList.NetUsers;
            var requestUsers = DeClientInstance.NetFriendInfo.FriendRequestList.NetUsers;

            // Friends and the users of every pending request are gathered so they can be skipped
            // by UserID.
            List<DeNetData_User> alreadyAdded = new List<DeNetData_User>();
            foreach (var user in friendUsers) alreadyAdded.Add(user);
            foreach (var user in requestUsers) alreadyAdded.Add(user.user);

            var addedData = new List<DeNetData_User>();
            int index = 0;
            // Worked case: maxCount 2 and users [A friend, B, C requested, D]. A is skipped to
            // index 1 and B is taken; C is skipped to index 3 and D is taken, giving [B, D].
            while (index < maxCount)
            {
                if (allUsers.Count <= index) break;

                // if already added ?
                bool isAdded = true;
                // Re-checks each new index after a skip, so runs of already known users are passed
                // over; the break after the loop catches running off the end.
                while (isAdded && index < allUsers.Count)
                {
                    isAdded = false;
                    foreach (var user in alreadyAdded)
                    {
                        if (allUsers[index].UserID == user.UserID)
                        {
                            ++index;
                            isAdded = true;
                            break;
                        }
                    }
                }

                if (allUsers.Count <= index) break;

                addedData.Add(allUsers[index++]);
            }

            // The count shown is what was found, which can be fewer than the random target or
            // zero.
            maxCount = addedData.Count;
            resizeContent(maxCount);

            // Items again go to the Find content by fixed index and are created from the last
            // found user to the first.
            for (int i = maxCount - 1; 0 <= i; i--)
            {
                var listItem = (await JAssetManager.InstantiateAsync("Assets/Data/15. Gui/Prefabs/DeListItem_FriendFind.prefab", Vector3.zero, Quaternion.identity, TabInfos[(int)eTab.Find].Custom1.transform)).GetComponent<DeListItem_FriendFind>();
                listItem.transform.localPosition = Vector3.zero;
                listItem.RefreshData(addedData[i]);
            }

            _findLock = false;
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnClick_Tab(int idx)
        {
            // idx follows eTab's values: 0 List, 1 Find, 2 Request.
            OnClick_Tab((eTab)idx);
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnClick_Tab(eTab tab)
        {
            // Reselecting the open tab changes nothing, because RefreshData sees it equal to
            // _prevTab.
            _currentTab = tab;
            RefreshData();
        }
        //////////////////////////////////////////////////////////////////////////////
        public override void OnClick_Close()
        {
            // Plays the click effect before the base window closes.
            JSoundManager.Instance.PlayEffect("Click1.wav", 0.6f);
            base.OnClick_Close();
        }
        //////////////////////////////////////////////////////////////////////////////
    }

}
