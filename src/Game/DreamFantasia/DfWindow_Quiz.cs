/*
 * Shows a four-choice question, sends the chosen answer to the server and shows a correct or wrong
 * popup. It then passes the server's result string to the callback stored when the popup opened.
 * ShowQuizPopup must run before OnClick_Answer, because the answer uses the stored quiz's ID.
 * ShowRandomQuizPopup fetches one quiz and turns the callback into an awaitable result.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_Quiz : JWindow_base
    {
        [System.Serializable]
        public class NSetting
        {
            public Text Question;
            public Text[] Views = new Text[4];
            public GameObject CorrectPopup;
            public GameObject WrongPopup;
        }

        [SerializeField] public NSetting Setting    = new();

        public static DfWindow_Quiz Instance;
        protected JNetData_Quiz _currentQuiz;
        protected System.Action<string> _resultCallback;

        public override void Awake() 
        {
            base.Awake();

            Instance = this;
        }

        public virtual void OnEnable()
        {
            Setting.CorrectPopup.SetActive(false);
            Setting.WrongPopup.SetActive(false);
        }

        public virtual void ShowQuizPopup(JNetData_Quiz netQuiz, System.Action<string> resultCallback)
        {
            Open();

            _currentQuiz = netQuiz;
            // The loop runs over the four answer labels, so the quiz must supply at least that
            // many choices.
            for (int i = 0; i < Setting.Views.Length; i++)
            {
                Setting.Views[i].text = netQuiz.Views[i];
            }
            Setting.Question.text = netQuiz.Question;

            _resultCallback = resultCallback;
        }

        public async Task<string> ShowRandomQuizPopup(bool autoCloseWindow = true)
        {
            // One quiz is requested, and the first entry of the returned list is shown.
            var result = await JGameNetClient.GetRandomQuiz(JNetDataCenter.ClientInstance.UserID, 1);
            var quizList = result.Item2;

            var tcs = new TaskCompletionSource<string>();
            ShowQuizPopup(quizList[0], r => 
            {
                // Only the first answer on the same popup sets the result.
                tcs.TrySetResult(r);
                // When autoCloseWindow is set, the window closes after every answer.
                if (autoCloseWindow) CloseWindow();
            });

            return await tcs.Task;
        }

        public async void OnClick_Answer(int answer)
        {
            Debug.Log("OnClick_Answer:" + answer);
            var result = await JGameNetClient.CheckAnswer(JNetDataCenter.ClientInstance.UserID, _currentQuiz.QuizID, answer);

            // Only the exact string "correct" counts as right. Any other reply shows the
            // wrong-answer popup.
            if (result == "correct")
            {
                // 정답
                Setting.CorrectPopup.SetActive(true);
            }
            else
            {
                // 오답
                Setting.WrongPopup.SetActive(true);
            }

            // The callback gets the raw server string after the popup is shown, whether the answer
            // was right or wrong.
            _resultCallback?.Invoke(result);
        }

        public void OnClick_CloseAnswerPopup()
        {
            Setting.CorrectPopup.SetActive(false);
            Setting.WrongPopup.SetActive(false);
            
        }
    }
}
