using System.IO;
using System.Collections.Generic;


namespace Zensator.Game
{
    /// <summary>
    /// Static store of graphics, sound, mouse and display options.
    /// </summary>
    public class JUserSetting
    {
        // 쉐이더 옵션 - 시스템에 따라 하드코딩 된 옵션, 변경 금지
        public static int m_PreShaderVersion;           // 이전 쉐이더 버젼
        public static string m_strZoneName;            // 해당 설정 파일을 사용하는 Zone Name
        private string g_strOptionFileName;            // 설정 파일 이름
        public static string m_strMapPathName;

        public static int m_ShaderDebug = 0;
        public static int m_ShaderFileCompile = 0;
        public static int m_ReadGameDataBinary = 0;

        public static int m_SectorRenderSize = 5;
        public static int m_GrassRenderRange = 17;
        public static int m_GrassInstancing = 0;

        public static int m_GlareRender = 1, m_IndoorShadowmap = 1, m_ObjectLoad = 1;
        public static int m_ShaderVersion = 1, m_ShaderVersion_Character = 0, m_ShaderVersion_Terrain = 0, m_ShaderVersion_OutdoorSceneObject = 0, m_ShaderVersion_IndoorSceneObject = 0, m_ShaderVersion_Effect = 0;
        public static int m_DynamicShadowmap = 1;
        public static int m_CharacterShadowmapSize = 256;
        public static int m_Reflection = 1, m_Ocean = 1, m_ClientMode = 0;
        public static int m_GraphicCard = 0;
        public static int m_WaterReflection = 1;
        public static int m_VolumeCloud = 0;                // Volume Cloud off
        public static int m_LightRender = 1;
        public static int m_GlareObject = 1;
        public static int m_Texture = 1, m_DOF = 0, m_Character = 0, m_HeightField = 0, m_Object = 0, m_Sky = 0, m_Tree = 0;
        public static int m_SupportShader = 0, m_SupportLongShader = 0;
        public static int m_HDR = 1, m_RuntimeDOF = 1, m_DepthWrite = 1;
        public static int m_nVidiaRAWZ = 0, m_SSAO = 1, m_SSLS = 1;
        public static int m_IndirectIllumination = 0, m_LightVolume = 0;
        public static int m_ATITessellate_Terrain = 0, m_ATITessellate_Water = 0, m_PixelMotionBlur = 0, m_VolumetricFog = 1;
        public static int m_AntiAliasing = 0;
        public static int m_EnvShader = 1;
        public static int m_nCPU = 1;
        public static int m_ManyLight = 0;
        public static int m_StaticShadowSize = 512;
        public static int m_ShaderCompileVersion = 3;
        public static int m_TextureFilter = 0;
        public static int m_SpeedTreeLeafAlpha = 0;
        public static int m_OcclusionCullSize = 128, m_OcclusionCull = 0;
        public static int m_PhysicsUpdate = 1;
        public static int m_D3DTextureFilter = 0;

        // 그래픽 카드
        public static string m_strPathName = "";

        public static int m_ScreenWidth = 1024;                 // 현재 윈도우 Width
        public static int m_ScreenHeight = 768;                 // 현재 윈도우 Height
        public static int m_FullScreenWidth = 1280;             // 현재 풀스크린 Width
        public static int m_FullScreenHeight = 1024;            // 현재 풀스크린 Height
        public static int m_WindowMode = 0;                     // 윈도우모드, 풀스크린 여부
        public static int m_SoftShadow = 0;                 // Soft Shadow 사용여부
        public static int m_bUseATIFetch4 = 0;                  // ATI GPU에서 Fetch4 를 사용할수 있는지 여부
        public static int m_ShadowSize = 1024;                  // Shadow Map Size
        public static int m_SSAOSizeX = 512, m_SSAOSizeY = 512;
        public static float m_fScreenGamma = 0.5f;                  // 감마 조절
        public static float m_fScreenBrightness = 0.5f;                 // 밝기 조절(Contrast)
        public static float m_fEffectBrightness = 0.7f;                 // 이펙트 밝기 조절       

        /// <summary>
        /// Static fields initialise in textual order, so these copy the defaults declared above;
        /// moving them earlier would copy zeros.
        /// </summary>
        public static float m_fPreScreenGamma = m_fScreenGamma;                 // 적용 직전의 감마 조절
        public static float m_fPreScreenBrightness = m_fScreenBrightness;               // 적용 직전의 밝기 조절(Contrast)
        public static float m_fPreEffectBrightness = m_fEffectBrightness;

        public static float m_fMouseSpeed = 2.0f;
        public static float m_fMouseSpeedRate = 0.5f;               // 마우스 감도 조절   
        public static int m_InverseMouse = 1;
        public static int m_MuteVolume = 0;                     // 사운드 Mute
        public static int m_ListenerMode = 1;                   // 2D/3D ListenerMode
        public static float m_fMasterVolume = 0.7f;                 // Master Volume
        public static float m_f2DSoundGroupVolume = 0.7f;               // 2D Sound Group Volume
        public static float m_f3DSoundGroupVolume = 0.7f;               // 3D Sound Group Volume
        public static float m_fStreamGroupVolume = 0.35f;                   // Stream Group Volume
        public static int m_ShadowMapMode = 0;                  // shadow map Mode
        public static int m_FrameSync = 1;                  // vsync

        public enum ParallaxMapping_t { PM_NONE = 0, PM_NORMAL, PM_OCCLUSION, PM_MAX };         // 패럴렉스 매핑 옵션
        public ParallaxMapping_t m_ParallaxMapping;

        public enum LightShafting_t { LS_NONE = 0, LS_NORMAL, LS_MAX };                 // 라이트 샤프팅 옵션
        public LightShafting_t m_LightShaft;

        public enum FresnelReflection_t { FR_NONE = 0, FR_NORMAL, FR_MAX };             // 프리넬 반사 옵션
        public FresnelReflection_t m_FresnelReflection;

        private Dictionary<int, int> m_UseOptionList;                             // 현재 사용하는 옵션 목록(중복 사용시 우선 순위)

        /// <summary>
        /// Same ordering rule: each Pre field takes the default of the field it mirrors, which must
        /// be declared above it.
        /// </summary>
        public static int m_PreScreenWidth = m_ScreenWidth;                   // 적용 직하의 Width
        public static int m_PreScreenHeight = m_ScreenHeight;                  // 적용 직하의 Height 
        public static int m_PreFullScreenWidth = m_FullScreenWidth;               // 적용 직전의 풀스크린 Width
        public static int m_PreFullScreenHeight = m_FullScreenHeight;              // 적용 직전의 풀스크린 Height
        public static int m_PreWindowMode = m_WindowMode;                       // 윈도우 모드, 풀스크린 여부
        public static int m_PreAntiAliasing = m_AntiAliasing;                      // 안티 알리아싱 레벨
        public static int m_PrePixelMotionBlur = m_PixelMotionBlur;                   // Pixel Motion Blur
        public static int m_PreTextureFilter = m_TextureFilter;                      // Texture Filter
        public static int m_PreMuteVolume = m_MuteVolume;                       // 사운드 Mute
        public static int m_PreListenerMode = m_ListenerMode;                     // 2D/3D ListenerMode
        public static float m_PrefMasterVolume = m_fMasterVolume;                 // Master Volume
        public static float m_Pref2DSoundGroupVolume = m_f2DSoundGroupVolume;           // 2D Sound Group Volume
        public static float m_Pref3DSoundGroupVolume = m_f3DSoundGroupVolume;           // 3D Sound Group Volume
        public static float m_PrefStreamGroupVolume = m_fStreamGroupVolume;              // Stream Group Volume
        public static int m_PreIndirectIllumination = m_IndirectIllumination;               // Indirect Illumination
        public static int m_PreLightVolume = m_LightVolume;                       // Volumetric Light
        public static int m_PreDOF = m_DOF;                               // DOF 사용여부
        public static int m_PreSSAO = m_SSAO;                               // SSAO 사용여부
        public static int m_PreSoftShadow = m_SoftShadow;                       // Soft Shadow 사용여부
        public static float m_PrefMouseSpeedRate = m_fMouseSpeedRate;               // 마우스 감도 조절   
        public static int m_PreInverseMouse = m_InverseMouse;

        /////////////////////////////////////////////////////
        public static bool m_bIsViewer = false;                       // Viewer 인지 여부
        public static bool m_bAdultVersion = false;                       // 성인버전 여부
        public static bool m_bSimpleVersion = false;                      // 심플버전 여부
        public static bool m_bActiveAI = true;                      // AI on/off 변수
        /////////////////////////////////////////////////////

        public static bool Load(string pStrFileName, string pPath, int nSetShaderVersion = -100)
        {
            // Always reports failure, so callers keep the defaults declared here.
            return false;
        }

        public static void Save()
        {
        }


        /********************************************************************
         * 목    적 : 마우스 감도 설정
         * 함 수 명 : SetMouseSensitivity()
         * 매 개 변 수 : 감도 비율
         ********************************************************************/
        public static void SetMouseSensitivity(float fRate)
        {
        }

        public static void SetShaderOption(int ShaderVersion)
        {
        }
    }
}
