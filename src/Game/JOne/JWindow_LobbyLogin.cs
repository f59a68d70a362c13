/*
 * Login and sign-up window. OnEnable clears and prefills the forms, shows the title, then after a
 * delay switches to the login sub-window. Both forms check their fields locally, send them through
 * JGameNetClient and map the returned error string to a message box. On an empty error they store
 * the credentials on JAppInstance.ClientInstance and in PlayerPrefs, then open the next window and
 * close this one. Sub-windows are toggled by index, so only one shows at a time.
 */
using Zensator.Network;
using System;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JWindow_LobbyLogin : JWindow_base
    {
        /// <summary>
        /// These nested groups are Serializable so the Unity inspector can fill in their scene
        /// references.
        /// </summary>
        [Serializable]
        public class NBaseSetting
        {
            public GameObject Title;
        }

        [Serializable]
        public class NLoginSetting
        {
            public InputField Input_LoginID;
            public InputField Input_Password;
        }

        [Serializable]
        public class NSingUpSetting
        {            
            public InputField Input_LoginID;
            public InputField Input_Email;
            public InputField Input_Password;
            public InputField Input_Password2;
        }

        [Serializable]
        public class NPasswordCheckSetting
        {            
            public InputField Input_Password;
            public InputField Input_Password2;
        }

        [Serializable]
        public class NAgreementSetting
        {
        }

        public NBaseSetting BaseSetting = new NBaseSetting();
        public NLoginSetting LoginSetting = new NLoginSetting();
        public NSingUpSetting SignUpSetting = new NSingUpSetting();
        public NPasswordCheckSetting PasswordCheckSetting = new NPasswordCheckSetting();
        public NAgreementSetting AgreementSetting = new NAgreementSetting();

        /// <summary>
        /// Max is 4 and sizes Subwindows. None is 5, an index no sub-window has, so showing None
        /// hides all of them.
        /// </summary>
        public enum eSubWindow
        {
            Login,
            Signup,
            PasswordCheck,
            Agreement,
            Max,
            None = 5,

        }
        /// <summary>
        /// The order must follow eSubWindow: Login 0, Signup 1, PasswordCheck 2, Agreement 3.
        /// </summary>
        public GameObject[] Subwindows = new GameObject[(int)eSubWindow.Max];

        public static string GuiPath => JGameBase.GuiPath;        

        public void OnEnable()
        {
            // Hides every sub-window while the title is shown.
            ShowSubwindow(eSubWindow.None);
            // Prefills from the keys that LoginAsync and OnClick_SignUp save, so a returning user
            // sees the last ID and password; the fallback is empty when nothing has been saved.
            LoginSetting.Input_LoginID.text = PlayerPrefs.GetString("LoginUserID", "");
            LoginSetting.Input_Password.text = PlayerPrefs.GetString("LoginUserPW", "");
            SignUpSetting.Input_LoginID.text = "";
            SignUpSetting.Input_Email.text = "";
            SignUpSetting.Input_Password.text = "";
            SignUpSetting.Input_Password2.text = "";

            BaseSetting.Title.SetActive(true);
            // After the 1f delay given to DelayRun, the callback swaps the title for the login
            // form.
            this.DelayRun(1f, () =>
            {
                BaseSetting.Title.SetActive(false);
                ShowSubwindow(eSubWindow.Login);
            });
        }

        /// <summary>
        /// Each slot is active only when its index equals win_type: Signup (1) shows index 1 and
        /// hides 0, 2 and 3.
        /// </summary>
        public void ShowSubwindow(eSubWindow win_type)
        {
            for (int i = 0;  i < Subwindows.Length; ++i)
            {
                Subwindows[i].SetActive(i == (int)win_type);
            }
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

        //로그인
        public void OnClick_Login()
        {            
            // LoginAsync's task is passed to WrapErrors instead of being awaited, because a button
            // handler returns void.
            LoginAsync().WrapErrors();
        }
        public async Task LoginAsync()
        {
            var loginId = LoginSetting.Input_LoginID.text;
            var password = LoginSetting.Input_Password.text;

            // An empty ID or password stops here with a message, before any network call.
            if (string.IsNullOrEmpty(loginId))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter UserID.");
                return;
            }
            if (string.IsNullOrEmpty(password))
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter A Password.");
                return;
            }

            // An empty string means success. The two known codes get their own text, and any other
            // value is shown after a generic prefix.
            var error = await JGameNetClient.Login(loginId, password);
            if (error == @"Invalid_ID")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown UserID.");
                return;
            }
            if (error == @"Invalid_Password")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Wrong Password");
                return;
            }
            if (error != "")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown Login Error:" + error);
                return;
            }

            // The stored ID and password are read back in OnEnable the next time the window opens.
            JAppInstance.ClientInstance.LoginId = loginId;
            JAppInstance.ClientInstance.LoginPassword = password;
            PlayerPrefs.SetString("LoginUserID", loginId);
            PlayerPrefs.SetString("LoginUserPW", password);
            PlayerPrefs.Save();            
            
            //로비 서버선택으로변경
            JSingleton<JWindowManager>.Instance.OpenWindow<JWindow_LobbyServerSelection>();
            this.CloseWindow();
        }
        //회원가입
        public async void OnClick_SignUp()
        {
            // Name and nickname are both copies of the login ID, and the email is sent without any
            // local check.
            var loginId = SignUpSetting.Input_LoginID.text;
            var email = SignUpSetting.Input_Email.text;
            var password = SignUpSetting.Input_Password.text;
            var password2 = SignUpSetting.Input_Password2.text;
            var name = loginId;
            var nickname = loginId;

            if (string.IsNullOrEmpty(loginId))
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
            // Both password fields must be filled and equal; for example "abc" and "abd" stop here
            // with the confirm message.
            if(password != password2)
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Check Password Confirm.");
                return;
            }

            var error = await JGameNetClient.SignUp(
                new JNetData_User { LoginID = loginId
                                  ,Name = name
                                  ,Nickname = nickname
                                  ,EMail = email
                                  ,Password = password
                          });
            // Errors are mapped the same way as in LoginAsync.
            if (error == @"Invalid_ID")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown UserID.");
                return;
            }
            if (error == @"Invalid_Password")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Wrong Password");
                return;
            }
            if (error != "")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown Login Error:" + error);
                return;
            }

            // On success the credentials are kept in memory and in PlayerPrefs, just as after a
            // login.
            JAppInstance.ClientInstance.LoginId = loginId;
            JAppInstance.ClientInstance.LoginPassword = password;
            PlayerPrefs.SetString("LoginUserID", loginId);
            PlayerPrefs.SetString("LoginUserPW", password);
            PlayerPrefs.Save();

            //로비 서버없이 바로 로비씬으로 이동.
            JSingleton<JWindowManager>.Instance.OpenWindow<JWindow_LobbyMain>();
            this.CloseWindow();
        }
    }
}
