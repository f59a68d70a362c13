/*
 * Shows one abnormal state in a slot: its progress fills the duration image, its stack count fills
 * the text, and its icon fills the image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JListItem_AbnormalSlot : JListItem_InvenSlot
    {
        public Image AbnormalImage;
        public Image AbnormalDurationImage;
        public Text AbnormalStackCountText;

        public void SetAbnormalState(JAvatarAbnormalState abnormalState)
        {
            // A null state leaves the previous display untouched.
            if(abnormalState == null)
                return;
            //

            AbnormalDurationImage.fillAmount = abnormalState.Progress;
            AbnormalStackCountText.text = abnormalState.CurrentStack.ToString();
            AbnormalImage.sprite = abnormalState.Icon;
        }
    }
}
