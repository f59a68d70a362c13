/*
 * Acts as the DreamCity client root. It publishes itself as the static Instance, installs the
 * local web-message handler when the virtual content server is on, loads all assets and sets up
 * the virtual data. Scene references are reached through the serialized Manager.
 * EnterDreamCityScene swaps in the game scene behind a loading window.
 */
using System;
using System.Threading.Tasks;
using Zensator.Network;

namespace Zensator.Game.DreamCity
{
	public class DcRoot : JGameClientRoot
	{
		static public DcRoot                                         Instance;
		public DcScene_Lobby                     Scene_Lobby => Manager.Scene_Lobby;
        public DcScene_DreamCity                 Scene_SimCity => Manager.Scene_SimCity;
        public DcAssetManager                    AssetManager => Manager.AssetManager;

        [Serializable]
        public class NManager
        {
            public DcAssetManager                   AssetManager;
            public DcScene_Lobby                    Scene_Lobby;
            public DcScene_DreamCity                Scene_SimCity;
        }
		public NManager                              Manager = new NManager();

        override public async void Awake()
		{
			JLogger.Write("[DcRoot] Awake");

			// Instance is set before base.Awake, so DcNetClient and DcClientInstance can reach
			// this root during the rest of startup.
			Instance = this;
			JGameBase.ProjectName = eProjectName.DreamCity;
			JWindow_base.GuiPath = "Assets/Data/15. Gui/Prefabs";
			if (ContentServerSetting.UsingVirtualContentServer)
			{
				// From here on, web messages are answered by DcVirtualContentServer. This is
				// installed before base.Awake and before asset loading.
				JBestWebRequest.CustomWebMessageHandler = new DcVirtualContentServer();
			}
			base.Awake();

			await AssetManager.LoadAllAssets();
			DcClientInstance.InitVirtualDatas();


			var scene = Scene_SimCity;
			scene.Setting.Window_Main.SetActive(false);
		}
		//////////////////////////////////////////////////////////////////////////
		public async Task<bool> EnterDreamCityScene()
		{
			JLogger.ColorWrite(eLogColor.CYAN, "EnterFieldAsync");
			var winLoading = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<JWindow_Loading>(true);

			// Message dispatch is paused for the whole scene change and resumed only after
			// ChangeScene finishes.
			PauseNetMessageDispatcher();
			await SceneManager.ChangeScene<DcScene_DreamCity>();
			ResumeNetMessageDispatcher();

			winLoading.SetProgress(1);
			winLoading.CloseWindow();
			return true;
		}
	}
}
