/*
 * One server slot in the server selection window. It toggles its hover, selection and main-server
 * images and forwards entering to the window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JListItem_LobbyServerSelection : JListItem_base
    {
        public Text ServerNameText;
        public GameObject MainServerImage;      //메인서버 
        public GameObject SelectImage;          //선택 완료이미지
        public GameObject MouseColImage;
        public bool Selected = false;

        public void Awkake()
        {
            SelectImage.SetActive(false);
            MouseColImage.SetActive(false);
            MainServerImage.SetActive(false);
        }

        /// <summary>
        /// Walks every slot in the window's ServerSlot array, so only this slot ends with Selected
        /// true and its image shown, and all others are cleared.
        /// </summary>
        public void OnClickEvent_SelectServer()
        {
            JSingleton<JWindowManager>.Instance.FindWindow<JWindow_LobbyServerSelection>().ServerSlot.ForEach(d => 
            {
                d.SelectImage.SetActive(d == this);
                d.Selected = d == this;
            });
        }
        public void OnClickEvent_EnterServer()
        {
            JSingleton<JWindowManager>.Instance.FindWindow<JWindow_LobbyServerSelection>().Enter_MainLobby();
        }

        /// <summary>
        /// True shows the hover image and false hides it.
        /// </summary>
        public void MouseEvent_ColTrigger(bool input)
        {
            MouseColImage.SetActive(input);
        }

    }
}
