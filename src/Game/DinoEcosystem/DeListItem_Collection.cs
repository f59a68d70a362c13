/*
 * List entry for one collectible field object. Init shows its name, puts it behind a 90% black
 * mask with its button disabled, and then loads the icon asynchronously; Active lifts the mask and
 * enables the button. Clicking toggles one shared selection held in the static Selected, and the
 * description window opens only when a different item is chosen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeListItem_Collection : JListItem_base
    {
        /// <summary>
        /// Static and shared by every entry, so selecting one entry turns off the previous entry's
        /// highlight.
        /// </summary>
        public static DeListItem_Collection Selected;

        public GameObject SelectGo;
        public Image MainIcon;
        public Text NameText;
        public Button ButtonMask;
        public Image ImageMask;

        private DeDataInfo_FieldObject _dataInfo;

        public int Key
        {
            get { return _dataInfo.Key; }
        }

        public eInstallType InstallType
        {
            get { return _dataInfo.InstallType; }
        }

        public DeDataInfo_FieldObject DataInfo
        {
            get { return _dataInfo; }
        }

        public async void Init(DeDataInfo_FieldObject dataInfo)
        {
            _dataInfo = dataInfo;

            NameText.text = _dataInfo.Name;
            ButtonMask.interactable = false;
            ImageMask.color = new Color(0f, 0f, 0f, 0.9f);

            // The sprite is set after the await, so the name and mask show first and the icon
            // appears once loading finishes.
            MainIcon.sprite = await JGuiHelper.LoadIconAsync(_dataInfo.IconName);
        }

        public void Active()
        {
            ButtonMask.interactable = true;
            ImageMask.color = new Color(0f, 0f, 0f, 0f);
        }

        public void OnClick_Item()
        {
            JSoundManager.Instance.PlayEffect("Click1.wav",0.6f);

            if (this != Selected)
            {
                if (null != Selected)
                {
                    Selected.SelectGo.SetActive(false);
                }

                SelectGo.SetActive(true);
                Selected = this;

                JSingleton<JWindowManager>.Instance.OpenWindow<DeWindow_CollectionDesc>(true);
            }
            else
            {
                SelectGo.SetActive(false);
                Selected = null;
            }
        }
    }
}
