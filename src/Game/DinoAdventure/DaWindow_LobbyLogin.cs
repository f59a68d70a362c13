/*
 * Runs the lobby's login and sign-up forms as sub-windows of one window, showing one at a time.
 * Awake fills the login form from PlayerPrefs and shows it after a delay, or logs in at once when
 * the debug setting skips the lobby. Login checks the input and asks the server; on success it
 * saves the credentials and enters the village with the player's avatar. Sign-up checks the form,
 * resolves the school class on the server, registers the user, saves the credentials and swaps to
 * the main lobby window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Threading.Tasks;

namespace Zensator.Game.DinoAdventure
{
    public class DaWindow_LobbyLogin : JWindow_base
    {
        public static string GuiPath { get { return JGameBase.GuiPath; } }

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
        /// Max sizes the Subwindows array, so these entries must stay in the order of the objects
        /// assigned to it; None sits past Max, so it matches no index.
        /// </summary>
        public enum eSubWindow
        {
            Login,
            Signup,
            PasswordCheck,
            Agreement,
            Max,
            None
        }
        /// <summary>
        /// Indexed by eSubWindow; ShowSubwindow touches every entry, so none may be left
        /// unassigned.
        /// </summary>
        public GameObject[] Subwindows = new GameObject[(int)eSubWindow.Max];

        public override void Awake()
        {
            base.Awake();

            // Starts with every sub-window hidden; the login form appears through the delayed call
            // below.
            ShowSubwindow(eSubWindow.None);
            LoginSetting.Input_LoginID.text = PlayerPrefs.GetString("LoginUserID", "");
            LoginSetting.Input_Password.text = PlayerPrefs.GetString("LoginUserPW", "");

            // clear input.
            SignUpSetting.LoginID.text = "";
            SignUpSetting.Email.text = "";
            SignUpSetting.Password.text = "";
            SignUpSetting.Password2.text = "";

            DelayRun(1.0f, ()=> {
                ShowSubwindow(eSubWindow.Login);
            });

            // With SkipLobby on, logs in straight away using the values just restored from
            // PlayerPrefs; empty values end in the usual prompt.
            if(JGameClientRoot.Instance.GameDebugSetting.SkipLobby == true)
            {
                OnClick_Login();
            }
        }

        public void ShowSubwindow(eSubWindow win_type)
        {
            // Activates only the entry whose index equals win_type; for None (5) no index in 0..3
            // matches, so all are hidden.
            for (var i = 0; i < Subwindows.Length; i++)
                Subwindows[i].SetActive(i == (int)win_type);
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

        public void OnClick_Login()
        {
            // Button handlers return void, so the task is passed to AwaitExtensions.WrapErrors
            // instead of being awaited here.
            AwaitExtensions.WrapErrors(LoginAsync());
        }

        public async Task LoginAsync()
        {
            Debug.Log("LoginAsync");

            string loginId = LoginSetting.Input_LoginID.text;
            string password = LoginSetting.Input_Password.text;
            // Both fields are checked before any request; each missing value shows a prompt and
            // stops.
            if (string.IsNullOrEmpty(loginId))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Please Enter UserID."); return;
            }
            if (string.IsNullOrEmpty(password))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Please Enter A Password."); return;
            }

            // The server answers with an empty string on success or with a code; two codes get
            // their own message and anything else is shown raw.
            string result = await JGameNetClient.Login(loginId, password, eTestAvatarType.None);
            if (result == "Invalid_ID")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Unknown UserID."); return;
            }
            else if (result == "Invalid_Password")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Wrong Password"); return;
            }
            else if (result != "")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Unknown Login Error:{result}"); return;
            }

            JAppInstance.ClientInstance.LoginId = loginId;
            JAppInstance.ClientInstance.LoginPassword = password;

            // Saved so Awake can fill in the login form on the next launch.
            PlayerPrefs.SetString("LoginUserID", loginId);
            PlayerPrefs.SetString("LoginUserPW", password);
            PlayerPrefs.Save();

            // The window is closed before entering the village, which uses the avatar detail held
            // by JNetDataCenter.
            CloseWindow();
            await DaRoot.Instance.EnterVillage(JNetDataCenter.ClientInstance.NetMyAvatarDetail);
        }
         
        public async void OnClick_SignUp()
        {
            //////////////////////////////
            //check input values.
            string school = SignUpSetting.School.text;
            string name = SignUpSetting.Name.text;
            string loginId = SignUpSetting.LoginID.text;
            string email = SignUpSetting.Email.text;
            string password = SignUpSetting.Password.text;
            string password2 = SignUpSetting.Password2.text;
            // The nickname is not asked for; it is taken from the login ID.
            string nickname = loginId;
            // A failed parse leaves 0, which falls outside both ranges checked below; for example,
            // a grade of "abc" becomes 0 and gets the grade prompt.
            int.TryParse(SignUpSetting.Grade.text, out int grade);
            int.TryParse(SignUpSetting.Class1.text, out int class1);

            if (string.IsNullOrEmpty(school))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Please Enter school."); return;
            }
            // Grade must be 3 to 6 and class 1 to 100, both inclusive.
            if (grade < 3 || grade > 6 )
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Please Enter grade."); return;
            }
            if (class1 < 1 || class1 > 100)
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Please Enter class."); return;
            }
            if (string.IsNullOrEmpty(name))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Please Enter name."); return;
            }
            if (string.IsNullOrEmpty(loginId))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Please Enter UserID."); return;
            }
            if (string.IsNullOrEmpty(password))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Please Enter A Password."); return;
            }
            if (string.IsNullOrEmpty(password2))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Please Enter A Password."); return;
            }
            // Compared only after both are known to be non-empty.
            if (password != password2)
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Check Password Confirm."); return;
            }

            // The school, grade and class are resolved to a server record first, since the new
            // user is stored with its SchoolClassID; null stops sign-up.
            JNetData_School schoolClass = await JGameNetClient.GetOrNewSchoolClass(school, grade, class1);
            if(schoolClass == null)
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Unknown School."); return;
            }

            //////////////////////////////
            //request to server.
            string result = await JGameNetClient.SignUp(new JNetData_User{
                LoginID = loginId,
                Name = name,
                Nickname = nickname,
                EMail = email,
                Password = password,
                SchoolClassID = schoolClass.SchoolClassID,
            });

            // Same result codes and messages as in LoginAsync, with empty meaning the account was
            // created.
            if (result == "Invalid_ID")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Unknown UserID."); return;
            }
            else if (result == "Invalid_Password")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Wrong Password"); return;
            }
            else if (result != "")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, $"Unknown Login Error:{result}"); return;
            }

            JAppInstance.ClientInstance.LoginId = loginId;
            JAppInstance.ClientInstance.LoginPassword = password;

            PlayerPrefs.SetString("LoginUserID", loginId);
            PlayerPrefs.SetString("LoginUserPW", password);
            PlayerPrefs.Save();

            // Opens the main lobby, whose OnEnable brings up avatar creation, before this window
            // closes.
            JSingleton<JWindowManager>.Instance.OpenWindow<DaWindow_LobbyMain>(true);
                
            CloseWindow();
        }

    }

}
