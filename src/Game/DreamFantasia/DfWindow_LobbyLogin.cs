/*
 * Runs the lobby login screen. It switches among the login, sign-up and other subwindows,
 * validates typed input, and sends login or sign-up requests to the network client. On success
 * both paths store the credentials on the app instance and in PlayerPrefs, and Awake reads them
 * back to prefill the login form next time. After that, login enters the village, while sign-up
 * creates default guards and opens the lobby main window. A debug setting can start a login
 * straight from Awake.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_LobbyLogin : JWindow_base
    {
        public static string GuiPath { get { return JGameBase.GuiPath; } }

        public override void Awake()
        {
            base.Awake();
            // Restores the ID and password that the last successful login or sign-up saved under
            // these keys; the fields are empty if nothing was saved.
            LoginSetting.Input_LoginID.text = PlayerPrefs.GetString("LoginUserID", "");
            LoginSetting.Input_Password.text = PlayerPrefs.GetString("LoginUserPW", "");

            // Only these four sign-up fields are cleared here; School, Grade, Class1 and Name keep
            // their inspector text.
            SignUpSetting.LoginID.text = "";
            SignUpSetting.Email.text = "";
            SignUpSetting.Password.text = "";
            SignUpSetting.Password2.text = "";

            ShowSubwindow(eSubWindow.Login);

            // 개발자 옵션
            if (JGameClientRoot.Instance.GameDebugSetting.SkipLobby)
            {
                // Logs in with the credentials just restored; if they are empty, the usual message
                // box appears instead.
                OnClick_Login();
            }
        }

        /// <summary>
        /// Values up to Max index the Subwindows array in this order, and Max sets its length. None
        /// lies past Max, so ShowSubwindow(None) matches no index and hides every subwindow.
        /// </summary>
        public enum eSubWindow
        {
            Login,
            Signup,
            PasswordCheck,
            Agreement,

            Max,
            None,
        }

        [Serializable]
        public class NBaseSetting
        {
            public GameObject Title;
        }
        public NBaseSetting BaseSetting = new NBaseSetting();

        [Serializable]
        public class NLoginSetting
        {
            public InputField Input_LoginID;
            public InputField Input_Password;
        }
        public NLoginSetting LoginSetting = new NLoginSetting();

        [Serializable]
        public class NSingUpSetting
        {
            public InputField School;
            public InputField Grade;
            public InputField Class1;
            public InputField Name;
            public InputField LoginID;
            public InputField Password;
            public InputField Password2;
            public InputField Email;
        }
        public NSingUpSetting SignUpSetting = new NSingUpSetting();

        [Serializable]
        public class NPasswordCheckSetting
        {
            public InputField Input_Password;
            public InputField Input_Password2;
        }
        public NPasswordCheckSetting PasswordCheckSetting = new NPasswordCheckSetting();

        [Serializable]
        public class NAgreementSetting
        {

        }
        public NAgreementSetting AgreementSetting = new NAgreementSetting();

        /// <summary>
        /// Holds four entries, one per subwindow in enum order. ShowSubwindow calls SetActive on
        /// every element, so each one must be assigned.
        /// </summary>
        public GameObject[] Subwindows = new GameObject[(int)eSubWindow.Max];

        public void ShowSubwindow(eSubWindow win_type)
        {
            // Activates only the element whose index equals win_type. For example, Signup (1)
            // shows index 1 and hides 0, 2 and 3.
            for (var at = 0; at < Subwindows.Length; ++at)
            {
                Subwindows[at].SetActive(at == (int)win_type);
            }
        }

        // Update is called once per frame
        public void Update()
        {

        }

        public void OnClick_OpenLoginWindow()
        {
            ShowSubwindow(eSubWindow.Login);
        }

        public void OnClick_OpenSignupWindow()
        {
            ShowSubwindow(eSubWindow.Signup);
        }

        public void OnClick_CloseSignupWindow()
        {
            ShowSubwindow(eSubWindow.Login);
        }

        // 로그인 요청
        public void OnClick_Login()
        {
            // Starts the login without awaiting it and hands the task to WrapErrors.
            LoginAsync().WrapErrors();
        }
        
        public async Task LoginAsync()
        {
            Debug.Log("LoginAsync");

            var loginID = LoginSetting.Input_LoginID.text;
            var password = LoginSetting.Input_Password.text;
            if (string.IsNullOrEmpty(loginID))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter UserID.");
                return;
            }
            if (string.IsNullOrEmpty(password))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter A Password.");
                return;
            }

            // An empty string means success. Two known codes get friendly messages, and any other
            // text is shown after a generic prefix.
            var login_err_msg = await JGameNetClient.Login(loginID, password, eTestAvatarType.None);
            if (login_err_msg == "Invalid_ID")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown UserID.");
                return;
            }
            if (login_err_msg == "Invalid_Password")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Wrong Password");
                return;
            }
            if (login_err_msg != "")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown Login Error:" + login_err_msg);
                return;
            }

            // Credentials are stored only after a successful login, so a failed attempt leaves the
            // saved PlayerPrefs values unchanged.
            JAppInstance.ClientInstance.LoginId = loginID;
            JAppInstance.ClientInstance.LoginPassword = password;

            PlayerPrefs.SetString("LoginUserID", loginID);
            PlayerPrefs.SetString("LoginUserPW", password);
            PlayerPrefs.Save();

            // The window closes before the village entry is awaited, using the avatar detail held
            // by the data center.
            CloseWindow();
            
            await DfRoot.Instance.EnterVillage(JNetDataCenter.ClientInstance.NetMyAvatarDetail);
        }
        
        /// <summary>
        /// A button handler declared async void, so callers cannot await it; every failure exits
        /// through a message box and a return.
        /// </summary>
        public async void OnClick_SignUp()
        {
            var school = SignUpSetting.School.text;
            var name = SignUpSetting.Name.text;
            var loginID = SignUpSetting.LoginID.text;
            var email = SignUpSetting.Email.text;
            var password = SignUpSetting.Password.text;
            var password2 = SignUpSetting.Password2.text;
            // The nickname sent to the server is simply the login ID.
            var nickname = loginID;

            // TryParse leaves 0 when the text is not a number, and 0 then fails the range checks
            // below. For example, Grade "abc" gives 0 and shows "Please Enter grade."
            int.TryParse(SignUpSetting.Grade.text, out int grade);
            int.TryParse(SignUpSetting.Class1.text, out int class1);

            // Checks run in order, and the first failing check shows its message and stops; Email
            // is never checked.
            if (string.IsNullOrEmpty(school))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter school.");
                return;
            }
            // Grade must be 3 to 6 inclusive and class 1 to 100 inclusive.
            if (grade < 3 || grade > 6)
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter grade.");
                return;
            }
            if (class1 < 1 || class1 > 100)
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter class.");
                return;
            }
            if (string.IsNullOrEmpty(name))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter name.");
                return;
            }
            if (string.IsNullOrEmpty(loginID))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter UserID.");
                return;
            }
            if (string.IsNullOrEmpty(password))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter A Password.");
                return;
            }
            if (string.IsNullOrEmpty(password2))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter A Password.");
                return;
            }

            if (password != password2)
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Check Password Confirm.");
                return;
            }

            // A null result ends sign-up as an unknown school. Otherwise the class is stored on
            // the data center and its ID goes into the new user record.
            var netSchoolClass = await JGameNetClient.GetOrNewSchoolClass(school, grade, class1);
            if (netSchoolClass == null)
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown School.");
                return;
            }
            JNetDataCenter.ClientInstance.NetSchoolClass = netSchoolClass;
            
            JNetData_User netData_User = new JNetData_User()
            {
                LoginID = loginID,
                Name = name,
                Nickname = nickname,
                EMail = email,
                Password = password,
                SchoolClassID = netSchoolClass.SchoolClassID,
            };

            // The error codes are mapped the same way as in LoginAsync.
            var login_err_msg = await JGameNetClient.SignUp(netData_User);
            if (login_err_msg == "Invalid_ID")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown UserID.");
                return;
            }
            if (login_err_msg == "Invalid_Password")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Wrong Password");
                return;
            }
            if (login_err_msg != "")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown Login Error:" + login_err_msg);
                return;
            }

            
            JAppInstance.ClientInstance.LoginId = loginID;
            JAppInstance.ClientInstance.LoginPassword = password;

            PlayerPrefs.SetString("LoginUserID", loginID);
            PlayerPrefs.SetString("LoginUserPW", password);
            PlayerPrefs.Save();

            // Unlike login, a new account does not enter the village: it gets default guards and
            // the lobby main window opens before this window closes.
            await DfNetClient.MakeDefaultGuards();
            JWindowManager.Instance.OpenWindow<DfWindow_LobbyMain>(true);
            CloseWindow();
        }
    }
}
