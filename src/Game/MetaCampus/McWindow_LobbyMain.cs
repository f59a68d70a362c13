/*
 * The lobby main window registers itself as the static Instance when it wakes. It opens the avatar
 * creation window each time it is enabled and closes it again when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
	public class McWindow_LobbyMain : JWindow_base
	{
		[System.Serializable]
		public class NGuiSetting
		{
			public Image LoadingImage;
			public Text LoadingText;
		}

		public static McWindow_LobbyMain Instance;

		public NGuiSetting GuiSetting = new NGuiSetting();


		public McWindow_AvatarCreation Window_AvatarCreation;

		public override void Awake()
		{
			base.Awake();
			Instance = this;
		}

        public void OnEnable()
        {
			Window_AvatarCreation.Open();
		}

        public override void OnDisable()
        {
            Window_AvatarCreation.CloseWindow();
			base.OnDisable();
		}

		public void OnClick_close() {
		}

	}
}
