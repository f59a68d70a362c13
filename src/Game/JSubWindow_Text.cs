/*
 * Status text panel that writes the local time and a smoothed frame rate every frame, and the time
 * once more on enable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game
{
    public class JSubWindow_Text : JWindow_base
    {
        // 2채널 확인 텍스트
        public Text Server2Chennel;

        // 현재 시간
        public Text CurrentTime;

        // 게임 FPS.
        public Text Game_FPS;

        private float _deltaTime = 0;


        public override void Awake()
        {
            base.Awake();

        }

        // Update is called once per frame
        void Update()
        {
            Current_Timer();
            Calculate_Fps();
        }

        // FPS 계산
        private void Calculate_Fps()
        {
            string str1 = "  FPS  :  ";

            // Eases 10 percent toward each unscaled frame time: starting from 0 with 0.016-second
            // frames it reads 0.0016 (625 FPS), then about 0.003 (328 FPS), settling near 62.
            _deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;

            int fps = (int)(1f / _deltaTime);

            string str2 = fps.ToString();

            Game_FPS.text = str1 + str2;
        }

        public void OnEnable()
        {
            Current_Timer();
        }

        // 현재 시간 출력 Text
        public void Current_Timer()
        {
            CurrentTime.text = System.DateTime.Now.ToString();

        }

    }

}
