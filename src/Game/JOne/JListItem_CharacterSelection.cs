/*
 * Fills one character slot in a list. SetData stores the avatar data and shows its name. Unless
 * GameDebugSetting.SkipLobby is set, it then awaits the icon sprite, and only after that switches
 * between the empty and filled views and sets the selection mark. A null entry turns the slot into
 * its empty view with the mark hidden. OnClick_EnterField hands the slot's avatar key to the main
 * lobby window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JListItem_CharacterSelection : JListItem_base
    {
        public static JListItem_CharacterSelection Selected;
        public JNetData_Avatar NetData {get;set; }

        public GameObject EmptyUI;
        public GameObject NotEmptyUI;
        public GameObject SelectedMark;
        public Text Nickname;
        public Image CharacterIcon;

        /// <summary>
        /// Being async void, callers don't wait for it, so the view switch and the mark are applied
        /// only once the icon load finishes.
        /// </summary>
        internal async void SetData(JNetData_Avatar netdata)
        {
            if(netdata == null)
            {
                NetData = null;
                SelectedMark.SetActive(false);
                SetDataUI();
                return;
            }
            NetData = netdata;
            Nickname.text = netdata.DataInfo.Name;

            var iconPath = NetData.DataInfo.Icon;
            if (JGameClientRoot.Instance.GameDebugSetting.SkipLobby == false)
            {
                CharacterIcon.sprite = await JAssetManager.LoadAsync<Sprite>(iconPath);
            }
            SetDataUI();

            // Only keys whose last digit is 6 get the mark: 21000006 % 10 = 6 shows it, while
            // 21000007 gives 7 and hides it.
            if (netdata.AvatarKey % 10 == 6)
            { 
                SelectedMark.SetActive(true);
            }
            else
            {
                SelectedMark.SetActive(false);
            }
        }

        /// <summary>
        /// Does the same as SetData's non-null path but leaves the empty/filled views and the mark
        /// as they are.
        /// </summary>
        public async void InitSlotData(JNetData_Avatar netdata)
        {
            NetData = netdata;
            Nickname.text = netdata.DataInfo.Name;
            if (JGameClientRoot.Instance.GameDebugSetting.SkipLobby == false)
            {
                CharacterIcon.sprite = await JAssetManager.LoadAsync<Sprite>(NetData.DataInfo.Icon);              
            }
        }


        public void SetDataUI()
        {
            var isEmpty = NetData == null;
            EmptyUI.SetActive(isEmpty);
            NotEmptyUI.SetActive(!isEmpty);
        }
        public void OnClick_NewCharacterOrSelect()
        {
            
        }

        public void OnClick_EnterField()        //필드 입장
        {
            JSingleton<JWindowManager>.Instance.FindWindow<JWindow_LobbyMain>()
                                               .EnterField(NetData.AvatarKey);
        }
    }
}
