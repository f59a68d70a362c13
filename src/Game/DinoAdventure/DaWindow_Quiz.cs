/*
 * Base quiz window: fills a question and the answer texts (four by default) from quiz data, checks
 * the chosen answer with the server, shows a correct or wrong popup and passes the result string
 * to a stored callback. ShowRandomQuizPopup fetches one random quiz for the current user and turns
 * the callback into an awaitable task. The evolution and reinforce quiz windows call the base
 * Awake and OnEnable, so the static Instance and the popup reset still happen for them.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    /// <summary>
    /// 퀴즈 창을 담당합니다.
    /// </summary>
    public class DaWindow_Quiz : JWindow_base
    {
        [System.Serializable]
        public class NSetting
        {
            public Text[]        Views = new Text[4];
            public Text          Question;
            public GameObject    CorrectPopup;
            public GameObject    WrongPopup;
        }

        // 참조 -------------------------------------------
        public static DaWindow_Quiz Instance;

        // 변수 -------------------------------------------
        protected JNetData_Quiz _currentQuiz    = null;
        protected System.Action<string> _resultCallback;
        public NSetting Setting = new NSetting();

        // 유니티 ----------------------------------------
        public override void Awake()
        {
            base.Awake();
            // Each quiz window subclass runs this too, so Instance refers to whichever quiz window
            // woke last.
            Instance = this;
        }
        public virtual void OnEnable()
        {
            Setting.CorrectPopup.SetActive(false);
            Setting.WrongPopup.SetActive(false);
        }

        // 함수들 ----------------------------------------
        public virtual void ShowQuizPopup(JNetData_Quiz netQuiz, System.Action<string> resultCallback)
        {
            Open();

            _currentQuiz = netQuiz;
            for(int i=0; i<Setting.Views.Length; i++)
            {
                // The quiz must have at least as many views as there are answer texts.
                Setting.Views[i].text = netQuiz.Views[i];
            }
            Setting.Question.text = netQuiz.Question;
            _resultCallback = resultCallback;
        }

        public async Task<string> ShowRandomQuizPopup(bool autoCloseWindow = true)
        {
            var quizResults = await JGameNetClient.GetRandomQuiz(JNetDataCenter.ClientInstance.UserID, 1);
            // Only the first quiz of the returned list is used, so the list must not be empty.
            var netQuizzes = quizResults.Item2;

            var tcs = new TaskCompletionSource<string>();
            // The task ends when the player answers; only the first answer on the same quiz sets
            // the result.
            ShowQuizPopup(netQuizzes[0], (r) => { tcs.TrySetResult(r); if (autoCloseWindow) CloseWindow(); });
            return await tcs.Task;
        }

        public async void OnClick_Answer(int answer)
        {
            Debug.Log("OnClick_Answer:" + answer);
            // The popup and the callback both wait for the server's verdict, and the callback
            // receives the raw result string.
            string result = await JGameNetClient.CheckAnswer(JNetDataCenter.ClientInstance.UserID, _currentQuiz.QuizID, answer);
            if(result == "correct")
            {
                Setting.CorrectPopup.SetActive(true);
            }
            else
            {
                Setting.WrongPopup.SetActive(true);
            }

            _resultCallback?.Invoke(result);
        }

        public void OnClick_CloseAnswerPopup()
        {
            Setting.CorrectPopup.SetActive(false);
            Setting.WrongPopup.SetActive(false);
        }
    }
}
