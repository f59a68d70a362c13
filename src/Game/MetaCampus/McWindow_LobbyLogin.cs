/*
 * Runs the lobby's login and sign-up forms and switches between sub-panels with ShowSubwindow.
 * Login checks both fields, sends them to JGameNetClient and maps the result string to a message
 * box. On an empty result it saves the credentials to JAppInstance and PlayerPrefs, closes the
 * window and enters the village. Sign-up checks the form, gets or creates the school class,
 * registers the user and saves the credentials the same way, then creates default guards and opens
 * the lobby main window. Awake refills the login fields from PlayerPrefs and logs in at once when
 * the debug setting SkipLobby is on.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Zensator.Network;

namespace Zensator.Game.MetaCampus
{
	public class McWindow_LobbyLogin : JWindow_base
	{
		/// <summary>
		/// Max counts the panels and sizes Subwindows. None lies past Max, so showing it hides
		/// every panel.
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

		[System.Serializable]
		public class NBaseSetting
		{
			public GameObject Title;
		}

		[System.Serializable]
		public class NLoginSetting
		{
			public InputField Input_LoginID;
			public InputField Input_Password;
		}


		[System.Serializable]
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

		[System.Serializable]
		public class NPasswordCheckSetting
		{
			public InputField Input_Password;
			public InputField Input_Password2;
		}

		[System.Serializable]
		public class NAgreementSetting
		{
		}

		public NBaseSetting BaseSetting = new NBaseSetting();
		public NLoginSetting LoginSetting = new NLoginSetting();
		public NSingUpSetting SignUpSetting = new NSingUpSetting();
		public NPasswordCheckSetting PasswordCheckSetting = new NPasswordCheckSetting();
		public NAgreementSetting AgreementSetting = new NAgreementSetting();

		/// <summary>
		/// Holds one panel per eSubWindow value before Max, in enum order.
		/// </summary>
		public GameObject[] Subwindows = new GameObject[(int)eSubWindow.Max];

		/// <summary>
		/// Hides the inherited static GuiPath and returns JGameBase.GuiPath.
		/// </summary>
		public static new string GuiPath
		{
			get{ return JGameBase.GuiPath; }
		}


		public override void Awake()
		{
			base.Awake();
			// The values saved by the last successful login or sign-up fill the login form; both
			// default to empty.
			LoginSetting.Input_LoginID.text = PlayerPrefs.GetString("LoginUserID", "");
			LoginSetting.Input_Password.text = PlayerPrefs.GetString("LoginUserPW", "");

			SignUpSetting.LoginID.text = "";
			SignUpSetting.Email.text = "";
			SignUpSetting.Password.text = "";
			SignUpSetting.Password2.text = "";

			ShowSubwindow(eSubWindow.Login);

			// With SkipLobby set, the saved credentials are submitted straight away, so an empty
			// save shows the enter-ID message.
			if (JGameClientRoot.Instance.GameDebugSetting.SkipLobby)
			{
				OnClick_Login();
			} 
		}

		public void ShowSubwindow(eSubWindow win_type)
		{
			for(int n = 0; n < Subwindows.Length; n++)
			{
				// Only the panel whose index equals the enum value stays active. A null entry here
				// throws NullReferenceException.
				Subwindows[n].SetActive(n == (int)win_type);
			}
		}

		public new void Update()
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

		public void OnClick_Login()
		{
			// The task is not awaited here; it is handed to WrapErrors.
			LoginAsync().WrapErrors();
		}

		public async Task LoginAsync()
		{
			Debug.Log("LoginAsync");

			var loginId = LoginSetting.Input_LoginID.text;
			var password = LoginSetting.Input_Password.text;

			if(string.IsNullOrEmpty(loginId))
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter UserID.");
				return;
			}
			if(string.IsNullOrEmpty(password))
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter A Password.");
				return;
			}

			// An empty string means success; any other text is an error code from the server.
			var loginResult = await JGameNetClient.Login(loginId, password);
			if (loginResult == "Invalid_ID")
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown UserID.");
				return;
			}
			if (loginResult == "Invalid_Password")
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Wrong Password");
				return;
			}
			if (loginResult != "")
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown Login Error:" + loginResult);
				return;
			}

			// Stored only after success, so a failed attempt never replaces the saved credentials.
			JAppInstance.ClientInstance.LoginId = loginId;
			JAppInstance.ClientInstance.LoginPassword = password;
			PlayerPrefs.SetString("LoginUserID", loginId);
			PlayerPrefs.SetString("LoginUserPW", password);
			PlayerPrefs.Save();


			// The window closes before the village load is awaited, and the village is entered
			// with the avatar detail held by JNetDataCenter.
			CloseWindow();
			await McRoot.Instance.EnterVillage(JNetDataCenter.ClientInstance.NetMyAvatarDetail);
		}

		public async void OnClick_SignUp()
		{
			var school = SignUpSetting.School.text;
			var name = SignUpSetting.Name.text;
			var loginId = SignUpSetting.LoginID.text;
			var email = SignUpSetting.Email.text;
			var password = SignUpSetting.Password.text;
			var password2 = SignUpSetting.Password2.text;
			// The login ID also serves as the nickname.
			var nickname = loginId;


			// A failed parse leaves 0, which the range checks reject. For example, an empty grade
			// gives 0 and fails the 3-to-6 check, and class must be 1 to 100.
			int.TryParse(SignUpSetting.Grade.text, out var grade);
			int.TryParse(SignUpSetting.Class1.text, out var class1);

			if (string.IsNullOrEmpty(school))
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter school.");
				return;
			}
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
			if(string.IsNullOrEmpty(name))
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Please Enter name.");
				return;
			}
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
			if (password != password2)
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Check Password Confirm.");
				return;
			}

			// Finds or creates the school class by name, grade and class number. A null result
			// stops sign-up before SignUp is called.
			JNetData_School school0 = await JGameNetClient.GetOrNewSchoolClass(school, grade, class1);
			if(school0 == null)
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown School.");
				return;
			}
			// The school class stays in JNetDataCenter even if the sign-up below fails.
			JNetDataCenter.ClientInstance.NetSchoolClass = school0;
			var req = new JNetData_User()
			{
				LoginID = loginId,
				Name = name,
				Nickname = nickname,
				EMail = email,
				Password = password,
				SchoolClassID = school0.SchoolClassID,
			};

			// Same result codes as login: an empty result means the account was made.
			var signupResult = await JGameNetClient.SignUp(req);
			if(signupResult == "Invalid_ID")
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown UserID.");
				return;
			}
			if (signupResult == "Invalid_Password")
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Wrong Password");
				return;
			}
			if(signupResult != "")
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Unknown Login Error:" + signupResult);
				return;
			}

			JAppInstance.ClientInstance.LoginId = loginId;
			JAppInstance.ClientInstance.LoginPassword = password;
			PlayerPrefs.SetString("LoginUserID", loginId);
			PlayerPrefs.SetString("LoginUserPW", password);
			PlayerPrefs.Save();


			// 로비로 이동한다.
			await McNetClient.MakeDefaultGuards();
			JWindowManager.Instance.OpenWindow<McWindow_LobbyMain>(true);
			CloseWindow();
		}

	}
}
