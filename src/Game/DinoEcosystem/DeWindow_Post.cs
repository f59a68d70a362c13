/*
 * Shows the player's mailbox as a list built from DeClientInstance.AllPosts, plus a detail panel
 * for one post. Enabling the window or calling RefreshData clears the list, then instantiates one
 * list item per post asynchronously, and finally resets the detail panel. ChangePost fills the
 * panel from a single post. The remove handlers edit AllPosts directly and then rebuild the list
 * from it. refreshVersion is shared by overlapping rebuilds, so only the newest rebuild keeps
 * adding items.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Zensator.Game.DinoEcosystem 
{
    public class DeWindow_Post : JWindow_base
    {
        /// <summary>
        /// Set in Awake to the instance that awoke last. Nothing in this class clears it.
        /// </summary>
        public static DeWindow_Post Instance = null;

        public GameObject Content = null;
        public GameObject EmptyContent = null;
        /// <summary>
        /// Gift slots. ChangePost activates one slot per gift key, up to this array's length, and
        /// hides the rest.
        /// </summary>
        public Image[] GiftItemImages = new Image[4];
        
        //detail
        public Text SubjectText = null;
        public Text SenderText = null;
        public Text SendTimeYMDText = null;
        public Text SendTimeHMText = null;
        public Text ContentsText = null;

        /// <summary>
        /// Incremented by each refreshContent call. After an await, a rebuild that finds a
        /// different value knows a newer rebuild has started.
        /// </summary>
        private int refreshVersion = 0;
        
        public override void Awake()
        {
            base.Awake();

            Instance = this;                
        }

        /// <summary>
        /// Rebuilds on every activation, so posts changed while the window was hidden appear.
        /// </summary>
        public void OnEnable()
        {                                  
            RefreshData();                
        }

        public override void OnDisable()
        {            
            base.OnDisable();
        }

        public override void RefreshData()
        {   
            refreshContent();
        }

        /// <summary>
        /// Because this is async void, callers never wait for it. The list fills over several
        /// frames as each prefab finishes loading.
        /// </summary>
        private async void refreshContent()
        {
            int version = ++refreshVersion;
            // Holds a reference to the shared list, not a copy of it.
            List<DeNetData_Post> netPosts = DeClientInstance.AllPosts;
            var count = netPosts.Count;
            
            EmptyContent.SetActive(count == 0);

            // Destroy is deferred to the end of the frame. The loop walks backwards over the
            // children present right now.
            for (var i = Content.transform.childCount - 1; 0 <= i; --i)
                Destroy(Content.transform.GetChild(i).gameObject);

            var gridLayoutGroup = Content.GetComponent<GridLayoutGroup>();
            if (null != gridLayoutGroup)
            {
                var rectTransform = Content.GetComponent<RectTransform>();
                Vector2 sizeDelta = rectTransform.sizeDelta;
                // Sizes the content to fit every row. For example, a cell height of 100, spacing
                // of 10 and 3 posts give 3*100 + 10*2 = 320.
                sizeDelta.y = gridLayoutGroup.cellSize.y * count + gridLayoutGroup.spacing.y * (count - 1);

                rectTransform.sizeDelta = sizeDelta;
            }
            

            // Walks the posts from last to first, so the last entry in AllPosts is instantiated
            // first and becomes the earliest child in the grid.
            for (var i = count-1; 0 <= i; --i)
            {
                // A second refresh started meanwhile ends this one, so items are not added twice.
                var item = (await JAssetManager.InstantiateAsync("Assets/Data/15. Gui/Prefabs/DeListItem_Post.prefab", Vector3.zero, Quaternion.identity, Content.transform, false)).GetComponent<DeListItem_Post>();
                // The item just loaded is discarded too, because the newer rebuild creates its
                // own.
                if (version != refreshVersion)
                {
                    if (null != item)
                        Destroy(item.gameObject);
                    return;
                }
                item.transform.localPosition = Vector3.zero;
                item.RefreshData(netPosts[i]);
            }
            
            // Runs only after every item is placed. An aborted rebuild returns before this and
            // leaves the reset to the newer rebuild.
            resetPostDesc();
        }
        private void resetPostDesc()
        {
            // Fixed literal labels replace the previous post's fields.
            SubjectText.text = "제목";
            SenderText.text = "이름";
            ContentsText.text = "내용";
            SendTimeYMDText.text = "";
            SendTimeHMText.text = "";
            
            foreach (Image giftItemImage in GiftItemImages)
            {
                giftItemImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Fills the detail panel from one post. Only the month is zero-padded, so month 7 shows as
        /// 07 and month 11 as 11, while day, hour and minute keep their plain digits.
        /// </summary>
        public void ChangePost(DeNetData_Post netData)
        {
            string textMonth;
            
            SubjectText.text = netData.Subject;
            SenderText.text = netData.UserName;
            ContentsText.text = netData.Contents;

            var sendTime = netData.SendDate;

            textMonth = sendTime.Month < 10 ? "0" + sendTime.Month.ToString() : sendTime.Month.ToString();
            SendTimeYMDText.text = sendTime.Year.ToString() + "-" + textMonth + "-" + sendTime.Day.ToString();
            SendTimeHMText.text = sendTime.Hour.ToString() + ":" + sendTime.Minute.ToString();
            
            // Hides every gift slot first, so slots shown for a previous post do not stay visible.
            foreach (Image giftItemImage in GiftItemImages)
            {
                giftItemImage.gameObject.SetActive(false);
            }

            if (null != netData.GiftItemKeys)
            {
                // Shows the first min(key count, slot count) slots. For example, 6 keys with 4
                // slots show all 4, and 2 keys show the first 2.
                for (int i = 0; i < netData.GiftItemKeys.Length && i < GiftItemImages.Length; i++)
                {
                    GiftItemImages[i].gameObject.SetActive(true);
                }
            }
        }

        public void OnClick_ReceiveAll()
        {
            
        }
        public void OnClick_RemoveAll()
        {
            // Clears the selection before its object is destroyed, so the static reference does
            // not outlive the item.
            DeListItem_Post.Selected = null;
            
            // DestroyImmediate removes each child at once, so the container is already empty when
            // RefreshData runs.
            for (var i = Content.transform.childCount - 1; 0 <= i; --i)
                DestroyImmediate(Content.transform.GetChild(i).gameObject);

            // Empties the shared list, so the rebuild shows EmptyContent.
            DeClientInstance.AllPosts.Clear();
            RefreshData();
        }
        /// <summary>
        /// Removes the selected item's post from AllPosts, destroys that item, clears the selection
        /// and rebuilds. With nothing selected, it only clears the selection and rebuilds.
        /// </summary>
        public void OnClick_RemovePost()
        {                        
            var deletePost = DeListItem_Post.Selected;
            if (null != deletePost)
            {
                if (null != deletePost.NetData)
                {
                    // List.Remove drops the first element equal to this post and does nothing if
                    // the post is absent.
                    DeClientInstance.AllPosts.Remove(deletePost.NetData);
                }

                DestroyImmediate(deletePost.gameObject);
            }                           

            DeListItem_Post.Selected = null;

            RefreshData();
        }                

        /// <summary>
        /// Only logs which gift slot was clicked.
        /// </summary>
        public void OnClick_Gift(int idx)
        {            
            Debug.Log($"OnClick_Gift [Index = {idx}]");
        }
        
        public override void OnClick_Close()
        {
            JSoundManager.Instance.PlayEffect("Click1.wav");

            base.OnClick_Close();
        }
    }

}
