/*
 * Shows a multiple-choice quiz, checks the chosen answer on the server and reports the result
 * through a callback. ShowQuizPopup opens the window, fills the question and choices, and stores
 * the quiz and callback. OnClick_Answer sends the choice, shows the correct or wrong popup and
 * passes the server's reply to the callback. ShowRandomQuizPopup wraps this in a task that
 * finishes with the reply to the first answer.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
namespace Zensator.Game.MetaCampus
{
    public class McWindow_Quiz : JWindow_base
    {
        //################################################################################
        // Constants
        //################################################################################
        //################################################################################
        // Classes
        //################################################################################
        [Serializable] public class NSetting
        {
            public Text Question;
            public Text[] Views = new Text[4];

            public GameObject CorrectPopup;
            public GameObject WrongPopup;

            //################################################################################
            // Functions
            //################################################################################
        }

        //################################################################################
        // Data Members
        //################################################################################
        public NSetting Setting = new NSetting();

        //################################################################################
        // Properties
        //################################################################################
        //################################################################################
        // Functions
        //################################################################################
        public static McWindow_Quiz Instance;

        protected JNetData_Quiz _currentQuiz;
        /// <summary>
        /// Set by each ShowQuizPopup call and invoked after every answer.
        /// </summary>
        protected Action<string> _resultCallback;
        //--------------------------------------------------------------------------------
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }
        //--------------------------------------------------------------------------------
        public virtual void OnEnable()
        {
            // Both result popups start hidden on each enable.
            Setting.CorrectPopup.SetActive(false);
            Setting.WrongPopup.SetActive(false);
        }
        //--------------------------------------------------------------------------------
        public virtual void ShowQuizPopup(JNetData_Quiz netQuiz, Action<string> resultCallback)
        {
            Open();
            _currentQuiz = netQuiz;
            // Loops over the view texts, so netQuiz.Views needs at least as many entries as there
            // are text fields.
            for (int i = 0; i < Setting.Views.Length; ++i)
            {
                Setting.Views[i].text = netQuiz.Views[i];
            }
            Setting.Question.text = netQuiz.Question;
            _resultCallback = resultCallback;
        }
        //--------------------------------------------------------------------------------
        public async Task<string> ShowRandomQuizPopup(bool autoCloseWindow = true)
        {
            // Asks for one random quiz for the user; Item2 of the returned pair holds the quizzes,
            // and only the first is shown.
            var result = await JGameNetClient.GetRandomQuiz(JNetDataCenter.ClientInstance.UserID, 1);
            var netQuizzes = result.Item2;

            // The callback completes this source; TrySetResult keeps the first answer's reply even
            // if later answers arrive.
            var tcs = new TaskCompletionSource<string>();
            ShowQuizPopup(netQuizzes[0], (r) =>
            {
                tcs.TrySetResult(r);
                if (autoCloseWindow)
                {
                    // With autoCloseWindow the window closes as soon as the first reply arrives,
                    // right after the result popup has been turned on.
                    CloseWindow();
                }
            });
            return await tcs.Task;
        }
        //--------------------------------------------------------------------------------
        public async void OnClick_Answer(int answer)
        {
            Debug.Log("OnClick_Answer:" + answer);

            var result = await JGameNetClient.CheckAnswer(JNetDataCenter.ClientInstance.UserID, _currentQuiz.QuizID, answer);
            // Only the exact string correct counts; any other reply, including an error text,
            // shows the wrong popup.
            if (result == "correct")
            {
                Setting.CorrectPopup.SetActive(true);
            }
            else
            {
                Setting.WrongPopup.SetActive(true);
            }
            // The raw server reply is passed on; the null check allows a popup opened without a
            // callback.
            _resultCallback?.Invoke(result);
        }

        //--------------------------------------------------------------------------------
        public void OnClick_CloseAnswerPopup()
        {
            Setting.CorrectPopup.SetActive(false);
            Setting.WrongPopup.SetActive(false);
        }
        //################################################################################
    }
}
