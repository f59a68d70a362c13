/*
 * Acts as the project's client root, a singleton that sets up screen scaling, data tables, GUI
 * paths and an optional virtual content server before the base root initializes, and loads all
 * assets afterwards. It also publishes static resolution values used to map screen points to a
 * 1920-wide canvas, a time-scaled delta time refreshed each frame, and a scene change into the
 * dino world that holds back network message dispatch.
 */
using UnityEngine;
using Zensator;
using Zensator.Network;
using System.Threading.Tasks;

namespace Zensator.Game.DinoEcosystem
{
    public class DeRoot : JGameClientRoot
    {
        public static DeRoot Instance;
        public static bool InGame { get; set; } = false;

        [System.Serializable]
        public class NSetting
        {
            public DeAssetManager AssetManager;
            public DeScene_Lobby Scene_Lobby;
            public DeScene_DinoWorld Scene_DinoWorld;
            public DeAvatar MainAvatar;
            public DeAvatarPlayerController MainAvatarController;

            public Canvas DefaultCanvas;
            public Canvas DynamicCanvas;
            public Canvas PostCanvas;
            public Camera MainCamera;
        }

        public enum eUIBlockDirection
        {
            Top,
            Bot,
            Left,
            Right,
            Max
        }

        [System.Serializable]
        public class NResolution
        {
            /// <summary>
            /// Sized by eUIBlockDirection.Max, giving one slot each for the top, bottom, left and
            /// right blocker panels.
            /// </summary>
            public RectTransform[] UIBlocRectTM = new RectTransform[(int)eUIBlockDirection.Max];

            public const float Width = 1920f;
            public const float Height = 1080f;
        }

        [System.Serializable]
        public class NResources
        {
            public Material[] TileMats = new Material[5];
        }

        public NSetting Setting = new NSetting();
        public NResolution Resolution = new NResolution();
        public NResources  Resources  = new NResources();

        public DeScene_Lobby Scene_Lobby { get { return Setting.Scene_Lobby; } }
        public DeScene_DinoWorld Scene_DinoWorld { get { return Setting.Scene_DinoWorld; } }
        public DeAssetManager AssetManager  { get { return Setting.AssetManager; } }

        public DeAvatar MainAvatar { get { return Setting.MainAvatar; } }
        public DeAvatarPlayerController MainAvatarController { get { return Setting.MainAvatarController; } }

        void setResolution()
        {
            // The canvas width is fixed at 1920 and its height follows the screen's aspect ratio.
            // For a 1920x1440 screen, NewHeight is 1440, which is over 1080 by 360, so top and
            // bottom bars 180 tall are centered at y = 630 and y = -630.
            OriginWidth = Screen.width;
            OriginHeight = Screen.height;

            OriginHalfWidth = OriginWidth * 0.5f;
            OriginHalfHeight = OriginHeight * 0.5f;

            NewWidth = 1920f;
            NewHeight = ((float)OriginHeight / (float)OriginWidth) * NewWidth;

            NewHalfWidth = NewWidth * 0.5f;
            NewHalfHeight = NewHeight * 0.5f;

            // Exactly 1080 activates no bars.
            if (1080f < NewHeight)
            {
                float deltaHeight = (NewHeight - 1080) * 0.5f;
                var tempRectTM = Resolution.UIBlocRectTM[(int)DeRoot.eUIBlockDirection.Top];
                tempRectTM.sizeDelta = new Vector2(NewWidth, deltaHeight);
                tempRectTM.anchoredPosition = new Vector2(0f, NewHalfHeight - (deltaHeight * 0.5f));

                tempRectTM = Resolution.UIBlocRectTM[(int)DeRoot.eUIBlockDirection.Bot];
                tempRectTM.sizeDelta = new Vector2(NewWidth, deltaHeight);
                tempRectTM.anchoredPosition = new Vector2(0f, -NewHalfHeight + (deltaHeight * 0.5f));

                Resolution.UIBlocRectTM[(int)DeRoot.eUIBlockDirection.Top].gameObject.SetActive(true);
                Resolution.UIBlocRectTM[(int)DeRoot.eUIBlockDirection.Bot].gameObject.SetActive(true);
            }
            else if (NewHeight < 1080f)
            {
                // Here the bar width comes from the real screen width minus 1920, not from a
                // canvas value.
                float deltaWidth = (OriginWidth - NewWidth) * 0.5f;

                var tempRectTM = Resolution.UIBlocRectTM[(int)DeRoot.eUIBlockDirection.Left];
                tempRectTM.sizeDelta = new Vector2(deltaWidth, 1080f);
                tempRectTM.anchoredPosition = new Vector2(-NewHalfWidth - (deltaWidth * 0.5f), 0f);

                tempRectTM = Resolution.UIBlocRectTM[(int)DeRoot.eUIBlockDirection.Right];
                tempRectTM.sizeDelta = new Vector2(deltaWidth, 1080f);
                tempRectTM.anchoredPosition = new Vector2(NewHalfWidth + (deltaWidth * 0.5f), 0f);

                Resolution.UIBlocRectTM[(int)DeRoot.eUIBlockDirection.Left].gameObject.SetActive(true);
                Resolution.UIBlocRectTM[(int)DeRoot.eUIBlockDirection.Right].gameObject.SetActive(true);
            }
        }

        public override void Awake()
        {
            // Runs first so the static resolution values are set before anything else in Awake.
            setResolution();

            // 매니저 초기화
            Instance = this;
            JGameBase.ProjectName = eProjectName.DinoEcosystem;

            // 데이터 테이블 로드
            DeDataInfoManager.LoadAll();

            JWindow_base.GuiPath = "Assets/Data/15. Gui/Prefabs";

            // InitVirtualDatas runs before the handler is built, because its constructor copies
            // DeClientInstance.NetMyUser and the field-server settings at that moment.
            if (ContentServerSetting.UsingVirtualContentServer)
            {
                DeClientInstance.InitVirtualDatas();
                JBestWebRequest.CustomWebMessageHandler = new DeVirtualContentServer();
            }
            // The virtual handler is installed before the base root's Awake runs, and assets load
            // only after it.
            base.Awake();

            AssetManager.LoadAllAssets();
        }

        private static float deltaTime = 0.0f;
        public static float DeltaTime
        {
            get
            {
                return deltaTime;
            }
        }
        private static float timeScale = 1f;
        public static float TimeScale
        {
            get
            {
                return timeScale;
            }
            set
            {
                timeScale = value;
                // Every assignment raises OnChangeTimeScale with the new value, even when it
                // equals the old one.
                JEventHandler.ExecuteEvent<float>("OnChangeTimeScale", timeScale);
            }
        }
        public override void Update()
        {
            base.Update();
            // Recomputed after the base update, so static DeltaTime is the frame time multiplied
            // by the current TimeScale.
            deltaTime = Time.deltaTime * TimeScale;
        }

        public static float OriginWidth = 0f;
        public static float OriginHeight = 0f;

        public static float OriginHalfWidth = 0f;
        public static float OriginHalfHeight = 0f;

        public static float NewWidth = 0f;
        public static float NewHeight = 0f;

        public static float NewHalfWidth = 0f;
        public static float NewHalfHeight = 0f;

        // Canvas
        public Camera UICamera;
        
        // preloadDefaultDatas
        protected override async Task preloadDefaultDatas()
        {
            await new WaitForSeconds(0.5f);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

        }

        public async Task<bool> EnterDinoWorldScene()
        {
            JLogger.ColorWrite(eLogColor.CYAN, "EnterFieldAsync");
            JWindow_Loading winLoading = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<JWindow_Loading>(true);

            // Net message dispatch stays paused for the whole scene change and resumes once it
            // completes.
            PauseNetMessageDispatcher();
            await SceneManager.ChangeScene<DeScene_DinoWorld>();
            ResumeNetMessageDispatcher();

            winLoading.SetProgress(1f);
            winLoading.CloseWindow();

            return true;
        }
    }
}
