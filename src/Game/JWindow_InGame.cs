using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Root in-game window holding the sub-windows, indexed by eSubWindow.
    /// </summary>
    public class JWindow_InGame : JWindow_base
    {

        /// <summary>
        /// Slots must follow eSubWindow order; the lower quick menu reads the Chat slot by this
        /// index.
        /// </summary>
        public GameObject[] SubWindows = new GameObject[(int)eSubWindow.Max];


        public enum eSubWindow
        {
            PlayerInfo = 0,     // 플레이어 정보
            MiniMap,            // 미니맵
            Text,               // 채널/시간/FPS/
            QuestScroll,        // 퀘스트
            HotKeySetting,      // 단축키 설정
            UpperQuickMenu,     // 오른쪽 퀵메뉴
            LowerQuickMenu,     // 하단 퀵메뉴
            Chat,               // 채팅창
            InputMessege,       // 메세지 입력

            Max,
        }


        public override void Awake()
        {
            base.Awake();
        }

        // Update is called once per frame
        void Update()
        {
            // 채팅창 InputField On
            if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
            {
                SubWindow_InputMessege();
            }
        }

        public void OnEnable()
        {
        }

        // 채팅 Input 창 Setting
        private void SubWindow_InputMessege()
        {
            bool onoff = SubWindows[(int)eSubWindow.InputMessege].activeSelf;

            if (onoff == true)
                SubWindows[(int)eSubWindow.InputMessege].SetActive(false);
            else
                SubWindows[(int)eSubWindow.InputMessege].SetActive(true);
        }


    }


}
