/*
 * Character selection window. Awake hides its sub-windows, builds a hero list from consecutive
 * avatar keys plus one null entry, and renders one JListItem_CharacterSelection per entry under
 * HeroListItemRoot. Selection is read back from the items themselves: the item whose SelectedMark
 * is active counts as selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JWindow_CharacterSelection : JWindow_base
    {
        /// <summary>
        /// Values index Subwindows, so the list order in the scene must match: DeleteCharacter is 0
        /// and ExitGame is 1.
        /// </summary>
        public enum eSubWindow
        {
            DeleteCharacter,
            ExitGame,
            Max,
        }

        public GameObject HeroListItemPrefab;
        public Transform HeroListItemRoot;
        public List<GameObject> Subwindows = new List<GameObject>();
        public List<JNetData_Avatar> NetHeros { get; set; }
        
        public override void Awake()
        {
            base.Awake();
            foreach (var sub in Subwindows)
            {
                sub.SetActive(false);
            }

            NetHeros = new List<JNetData_Avatar>();
            // Keys run from 21000002 (i = 0) to 21000014 (i = 12), and each name is looked up
            // through JGameDataInfoManager.FindAvatar.
            for (var i = 0; i < 13; ++i)
            {
                var avatarKey = 21000002 + i;
                var name = JGameDataInfoManager.FindAvatar(avatarKey).Name;
                var netHero = new JNetData_Avatar
                {
                    AvatarID = JUniqueID.NewID(),
                    AvatarKey = avatarKey,
                    Name = name
                };
                // Contains uses JNetData_Avatar's equality, so an entry equal to one already
                // listed is skipped.
                if (NetHeros.Contains(netHero) == false)
                {
                    NetHeros.Add(netHero);
                }
            }
            // The trailing null renders as one empty slot after the heroes.
            NetHeros.Add(null);

            UpdateHeroListUI();
        }

        public void OnClick_Play()
        {
        }

        public void OnClickEvent_DeleteCharacterRequest()
        {
            ShowSubWindow(eSubWindow.DeleteCharacter, true);
        }

        public void OnClickEvent_DeleteCharacter(bool input)
        {
        }
        /// <summary>
        /// Clears the marked slot's data and switches it to its empty view; NetHeros itself is left
        /// as it is.
        /// </summary>
        void deleteCharacter()
        {
            var target = FindSelectCharacter();
            target.NetData = null;
            target.SetDataUI();
        }


        public void OnClick_Back()
        {
        }
        /// <summary>
        /// With allExcute true, sub_window is ignored and every sub-window is set to OpenClose.
        /// </summary>
        public void ShowSubWindow(eSubWindow sub_window, bool OpenClose, bool allExcute = false)
        {
            if (!allExcute)
            {
                Subwindows[(int)sub_window].SetActive(OpenClose);
            }
            else
            {
                foreach (var sub in Subwindows)
                {
                    sub.SetActive(OpenClose);
                }
            }
        }

        #region Character List
        /// <summary>
        /// 캐릭터 슬롯뷰 갱신
        /// </summary>
        public void UpdateHeroListUI()
        {
            // Runs ClearListItem on the root first, then adds one item per NetHeros entry in list
            // order.
            ClearListItem(HeroListItemRoot);
            NetHeros.ForEach((netHero) =>
            {
                var item = AddListItem<JListItem_CharacterSelection>(HeroListItemPrefab, HeroListItemRoot);
                item.SetData(netHero);
            });

        }
        /// <summary>
        /// 선택된 캐릭터 몇번인지.
        /// </summary>
        public JListItem_CharacterSelection FindSelectCharacter()
        {
            // If several items are marked, the last one found wins; with none marked, null is
            // returned.
            JListItem_CharacterSelection res = null;
            HeroListItemRoot.GetComponentsInChildren<JListItem_CharacterSelection>()
                            .ForEach((d) =>
                            {
                                if (d.SelectedMark.activeSelf)
                                {
                                    res = d;
                                }
                            });
            return res;
        }
        /// <summary>
        /// 인덱스별 캐릭터 데이터 불러오기
        /// </summary>
        public JListItem_CharacterSelection FindCharacterData(int index)
        {
            if (0 > index)
                return null;
            // Indexes the items in hierarchy order; an index at or past the item count throws from
            // the array access.
            return HeroListItemRoot.GetComponentsInChildren<JListItem_CharacterSelection>()[index];
        }
        #endregion
    }
}
