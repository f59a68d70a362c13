/*
 * Drives the avatar creation window. Picking a type reloads the preview avatar in the lobby scene
 * behind a spinning loading indicator, and style or hair colour picks store a value and reload the
 * current type. The create button sends type, style, hair colour and name to the server. On
 * success the new avatar is recorded in JNetDataCenter, the guard avatar list is refreshed, and
 * the window hides before the village is entered.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
	public class McWindow_AvatarCreation : JWindow_base
	{
		[System.Serializable]
		public class NSetting
		{
			public GameObject Contents;
			public InputField Name;
			public Button CreateButton;
			public JGuiTouchRotator GuiTouchRotator;
			public GameObject LoadingRoot;
			public Transform LoadingIcon;
			public Text LoadingText;

		}

		public NSetting Setting = new NSetting();


		private int _avatarType = 0;
		private int _avatarStyle = 0;
		private int _avatarHairColor = 0;


		/// <summary>
		/// Each time the window shows, the name is cleared and preview type 0 is loaded.
		/// </summary>
		public void OnEnable()
		{
			Setting.Name.text = "";
			Setting.LoadingRoot.SetActive(false);
			OnClick_SelectAvatar(0);
		}
		public void Update()
		{
			if (Setting.LoadingRoot.activeSelf)
			{
				// Turns the loading icon 50 degrees per second for as long as the loading root is
				// visible.
				Setting.LoadingIcon.Rotate(0f, 0f, Time.deltaTime * 50.0f, Space.Self);
			}
		}

		public async void OnClick_SelectAvatar(int avatarType)
		{
			_avatarType = avatarType;
			Setting.LoadingRoot.SetActive(true);

			// The touch rotator turns the lobby's avatar root, so dragging spins whatever preview
			// is loaded there.
			Setting.GuiTouchRotator.Target = JScene_Lobby.ClientInstance.Setting.AvatarRoot.transform;
			await JScene_Lobby.ClientInstance.LoadAvatarAsync(ToAvatarKey(avatarType));

			Setting.LoadingRoot.SetActive(false);

		}

		public void OnClick_SelectStyle(int style)
		{
			_avatarStyle = style;
			OnClick_SelectAvatar(_avatarType);
		}

		public void OnClick_SelectHairColor(int colorType)
		{
			_avatarHairColor = colorType;
			OnClick_SelectAvatar(_avatarType);
		}

		public async void OnClick_CreateAvatar()
		{
			// Disabled so the request cannot be sent twice; it is enabled again only when the
			// server returns no avatar.
			Setting.CreateButton.interactable = false;
			var dataCenter = JNetDataCenter.ClientInstance;

			var req = new JNetData_NewAvatar() {
				UserID = dataCenter.UserID,
				AvatarKey = ToAvatarKey(_avatarType),
				Name = Setting.Name.text,
				Style = _avatarStyle,
				HairColor = _avatarHairColor
			};
			var result = await JGameNetClient.NewAvatarAsync(req);
			var newAvatar = result.Item2;

			if (newAvatar == null)
			{
				JWindow_MessageBox.Open(eMessageBoxType.OK, "Error New Avatar.");
				Setting.CreateButton.interactable = true;
				return;
			}

			dataCenter.NetAvatarDetails.Add(newAvatar);
			dataCenter.SetMyAvatar(newAvatar);
			dataCenter.NetUser.ActiveAvatarID = newAvatar.AvatarID;

			var avatarListResult = await JGameNetClient.GuardAvatarListAsync(dataCenter.UserID);
			// A non-empty first item is an error message shown to the user, and the window then
			// stays open.
			if (avatarListResult.Item1 != "")
			{
				// 에러
				JWindow_MessageBox.Open(eMessageBoxType.OK, avatarListResult.Item1);
				return;
			}

			dataCenter.NetGuardAvatars = avatarListResult.Item2;


			CloseWindow(destroy: false);

			// 타운으로 입장
			await McRoot.Instance.EnterVillage(newAvatar);
		}

		public void SetLoadingProgress(float progress)
		{
		}

		public int ToAvatarKey(int avatarType)
		{
			// Type 0 maps to Warrior and every other value to Girl, e.g. 3 gives the Girl key.
			return DfBase.ToAvatarKey((avatarType == 0) ? eAvatarType.Warrior : eAvatarType.Girl);
		}
	}
}
