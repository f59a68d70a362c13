/*
 * Draws one mail row. RefreshData shows the subject and turns on exactly one of the PostObjs, for
 * unread without gifts, unread with gifts, or read. Clicking marks the mail read, moves the shared
 * Selected highlight here and passes the mail to the post window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeListItem_Post : JListItem_base
    {
        public DeNetData_Post NetData { get; set; }
        public static DeListItem_Post Selected;
        /// <summary>
        /// Indexed by ePostState, so it needs one object for each state before Max, in enum order.
        /// </summary>
        public GameObject[] PostObjs = new GameObject[(int)ePostState.Max];
        public GameObject Select;
        public Text SubjectText;
        private ePostState _postState = ePostState.Close;

        public enum ePostState
        {
            Close = 0,
            CloseGift,
            Open,
            Max,
        }

        public void RefreshData(DeNetData_Post netData)
        {
            NetData = netData;
            SubjectText.text = netData.Subject;
            Select.SetActive(false);

            foreach (var obj in PostObjs)
            {
                obj.SetActive(false);
            }

            // A ReadDate whose Kind is Unspecified counts as unread, and then a null or empty
            // GiftItemKeys picks Close while any key picks CloseGift.
            if (DateTimeKind.Unspecified == netData.ReadDate.Kind)
            {
                // 보상 가지고 있으면.
                _postState = null == netData.GiftItemKeys || 0 >= netData.GiftItemKeys.Length ? ePostState.Close : ePostState.CloseGift;
            }
            else
            {
                _postState = ePostState.Open;
            }

            PostObjs[(int)_postState].SetActive(true);
        }

        public void OnClick_Post()
        {
            if (null == NetData)
            {
                return;
            }

            if (null != Selected)
            {
                Selected.Select.SetActive(false);
            }
            Selected = this;
            Select.SetActive(true);
            
            // DateTime.Now has Kind Local, so a later RefreshData with this same data object shows
            // the mail as Open.
            NetData.ReadDate = DateTime.Now;

            foreach (var obj in PostObjs)
            {
                obj.SetActive(false);
            }

            _postState = ePostState.Open;
            PostObjs[(int)_postState].SetActive(true);

            DeWindow_Post.Instance.ChangePost(NetData);
        }
    }
}
