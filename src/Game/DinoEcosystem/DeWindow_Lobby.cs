/*
 * Lobby screen with game start, quit, login and sign-up. Game start and login share the _lock
 * flag, so only one of them runs at a time; each awaits a click sound first, and on success fades
 * out and loads the world scene. Sign-up checks each field in a fixed order and stops at the first
 * problem. It then looks up or creates the school class and sends the new user. On success it
 * copies the ID and password into the login form and closes the sign-up popup.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using log4net;
using Newtonsoft.Json;

namespace Zensator.Game.DinoEcosystem
{
    public class DeWindow_Lobby : JWindow_base
    {
        public enum ePopupType
        {
            /// <summary>
            /// The values double as indices into Setting.PopupRoots, so the array order must match:
            /// Login at 0, SignUp at 1.
            /// </summary>
            Login,
            SignUp,
            Max
        }

        private bool _lock = false;

        [Serializable]
        public class NSetting
        {
            public GameObject[] PopupRoots;
            public InputField InputUserid;
            public InputField InputPassword;

            public void SetActivePopup(ePopupType popup, bool active)
            {
                PopupRoots[(int)popup].SetActive(active);
            }

            public void CloseAllPopups()
            {
                // Hides every popup root. OnEnable calls this, so the lobby always opens with no
                // popup showing.
                PopupRoots.ForEach(p => p.SetActive(false));
            }
        }

        [Serializable]
        public class NSignUpSetting
        {
            public InputField InputUserid;
            public InputField InputPassword;
            public InputField InputPasswordValid;
            public InputField InputName;
            public InputField InputEmail;
            public InputField InputSchool;
            public InputField InputGrade;
            public InputField InputClass;

            public void Init()
            {
                InputUserid.text = "";
                InputPassword.text = "";
                InputPasswordValid.text = "";
                InputName.text = "";
                InputEmail.text = "";
                InputSchool.text = "";
                InputGrade.text = "";
                InputClass.text = "";
            }
        }

        public NSetting Setting = new NSetting();
        public NSignUpSetting SignUpSetting = new NSignUpSetting();

        public void OnEnable()
        {
            Setting.CloseAllPopups();
        }

        public async void OnClick_GameStart()
        {
            if (_lock)
            {
                return;
            }

            _lock = true;

            // Starts a login only when none is recorded; the login call is not awaited, and the
            // fade and scene change follow right after.
            if (false == NetworkManager.isLogin)
            {
                NetworkManager.Login();
            }

            await JSoundManager.Instance.PlayEffectAsync("Click1.wav",0.6f);
            await JSingleton<JWindowManager>.Instance.FadeOutAsync(1f);
            await SceneManager.ChangeScene<DeScene_DinoWorld>();

            // Reset only after the scene change returns, so clicks during the fade are ignored.
            _lock = false;
        }

        public void OnClick_GameEnd()
        {
            // Tells the network layer that the game is quitting before the application exits.
            NetworkManager.QuitGame(true);
            Application.Quit();
        }

        public async void OnClick_Login()
        {
            if (_lock)
            {
                return;
            }
            _lock = true;
            await JSoundManager.Instance.PlayEffectAsync("Click1.wav",0.6f);

            // An empty ID and an empty password each show their own message; the lock is still
            // released below in every branch.
            if (string.IsNullOrEmpty(Setting.InputUserid.text))
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Please Enter ID.");
            }
            else if (string.IsNullOrEmpty(Setting.InputPassword.text))
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Please Enter PassWord.");
            }
            else
            {
                string ret = await DeNetClient.LoginAsync(Setting.InputUserid.text, Setting.InputPassword.text);

                // An empty reply means the login succeeded; any other text is shown after an
                // [ERROR] prefix.
                if ("" == ret)
                {
                    await JSingleton<JWindowManager>.Instance.FadeOutAsync(1f);
                    await SceneManager.ChangeScene<DeScene_DinoWorld>();
                }
                else
                {
                    JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "[ERROR]" + ret);
                }
            }

            _lock = false;
        }

        public void OnClick_OpenSignUp()
        {
            // Opens the sign-up popup without closing the login popup.
            Setting.SetActivePopup(ePopupType.SignUp, true);
        }

        public async void OnClick_SignUp()
        {
            string schoolName = SignUpSetting.InputSchool.text;
            string name = SignUpSetting.InputName.text;
            string loginId = SignUpSetting.InputUserid.text;
            string email = SignUpSetting.InputEmail.text;
            string password = SignUpSetting.InputPassword.text;
            string passwordValid = SignUpSetting.InputPasswordValid.text;
            // The nickname is the login ID; there is no separate nickname field.
            string nickname = loginId;

            // Non-numeric grade or class text parses to 0 and then fails the range checks below;
            // for example, "abc" gives 0, which is less than 1.
            int.TryParse(SignUpSetting.InputGrade.text, out int grade);
            int.TryParse(SignUpSetting.InputClass.text, out int sClass);

            if (string.IsNullOrEmpty(loginId))
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Please Enter ID.");
                return;
            }

            if (string.IsNullOrEmpty(password))
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Please Enter PassWord 1.");
                return;
            }

            if (string.IsNullOrEmpty(passwordValid))
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Please Enter PassWord 2.");
                return;
            }

            if (string.IsNullOrEmpty(name))
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Please Enter name.");
                return;
            }

            if (string.IsNullOrEmpty(email))
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Please Enter email.");
                return;
            }

            if (string.IsNullOrEmpty(schoolName))
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Please Enter school.");
                return;
            }

            // Grade must be 1 to 6 and class 1 to 100, both inclusive.
            if (grade < 1 || grade > 6)
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Please Enter grade.");
                return;
            }

            if (sClass < 1 || sClass > 100)
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Please Enter class.");
                return;
            }

            // The match check runs after the presence checks, so empty fields are reported first.
            if (password != passwordValid)
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Check Password Confirm.");
                return;
            }

            // The school name, grade and class are resolved to a single class ID, which is the
            // only one of the three the user record carries.
            JNetData_School schoolData = await DeNetClient.GetOrNewSchoolClass(schoolName, grade, sClass);

            if (schoolData == null)
            {
                // A null school result stops sign-up before any user is sent.
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Unknown School.");
                return;
            }

            var netData = new JNetData_User()
            {
                LoginID = loginId,
                Name = name,
                Nickname = nickname,
                EMail = email,
                Password = password,
                SchoolClassID = schoolData.SchoolClassID
            };

            string ret = await DeNetClient.SignUpAsync(netData);

            // An empty reply means success. The two known error codes and any other reply each
            // open a message box and leave the popup open.
            switch (ret)
            {
                case "Invalid_ID":
                    JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown UserID.", null);
                    return;

                case "Invalid_Password":
                    JWindow_MessageBox.Open(eMessageBoxType.OK, "Wrong Password", null);
                    return;

                case "":
                    break;

                default:
                    JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown Login Error:" + ret, null);
                    return;
            }

            // Prefilling the login form lets the player log in straight away with the new account.
            Setting.InputUserid.text = loginId;
            Setting.InputPassword.text = password;
            Setting.SetActivePopup(ePopupType.SignUp, false);
        }

        public void OnClick_FindIDPW()
        {
        }
    }
}
