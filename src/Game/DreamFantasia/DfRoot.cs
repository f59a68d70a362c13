/*
 * The client root for DreamFantasia. Awake publishes the singleton, sets project-wide settings,
 * and installs the virtual content server when that setting is on. OnEnable subscribes to avatar
 * death, and the death handler sends the player back to the village after a message box.
 * OpenFieldWindow and CloseFieldWindow keep at most one field window referenced in _fieldWindow.
 * When my avatar loads, it receives a fixed set of three skill slots chosen by its avatar key.
 */
using Zensator.Network;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game.DreamFantasia
{
    public class DfRoot : JGameClientRoot
    {
        public static DfRoot Instance;

        /////////////////
        // Serialize Fields
        /////////////////////////////////////////////
        public NDinoAdventureSetting DinoAdventureSetting = new NDinoAdventureSetting();

        // Classes
        [System.Serializable]
        public class NDinoAdventureSetting
        {

        }

        /////////////////
        // Member Fields
        /////////////////////////////////////////////
        private JWindow_base _fieldWindow;

        /////////////////
        // 유니티 이벤트
        /////////////////////////////////////////////
        public override void Awake()
        {
            Instance = this;

            // These values are set before base.Awake is called, so anything the base
            // initialization reads from them already holds this project's settings.
            JGameBase.ProjectName = eProjectName.DreamFantasia;
            JWindow_base.GuiPath = JGameBase.GuiPath;
            JGameBase.UsingEquipItemPrefab = false;

            base.Awake();

            // The handler is assigned after base.Awake. It is a new DfVirtualContentServer when
            // the virtual server setting is on, and null otherwise.
            JBestWebRequest.CustomWebMessageHandler = ContentServerSetting.UsingVirtualContentServer ? new DfVirtualContentServer() : null;

            JLogger.WriteWarning("[DfRoot] Awake End");
        }

        public void OnEnable()
        {
            JLogger.Write("[DfRoot] OnEnable");

            // GlobalEvent 에 액션 등록
            RegisterGlobalEvent<JAvatar>(JGameEvents.OnAvatar_Dead, OnAvatar_Dead);
        }

        public override void Update()
        {
            base.Update();

            // Debug keys: 5 runs the death flow for my avatar, and 6 adds 30 experience through
            // IncreateExp.
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                OnAvatar_Dead(JNetDataCenter.ClientInstance.MyAvatar);
            }

            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                JNetDataCenter.ClientInstance.MyAvatar.AvatarStatus.IncreateExp(30);
            }
        }

        protected override async Task preloadDefaultDatas()
        {
            await DfAssetManager.PreloadIcons();
        }
        public override void OnLoad_MyAvatar(JAvatar myAvatar)
        {
            base.OnLoad_MyAvatar(myAvatar);

            // Sumi gets skill keys 30003001, 30003011 and 30003021. Any other avatar key gets
            // 30001001, 30001011 and 30001021. This is the same base + i*10 pattern the virtual
            // server uses to build test skills.
            if (myAvatar.AvatarKey == DfBase.ToAvatarKey(eAvatarType.Sumi))
            {
                int[] sumiSkillSlots = new int[] { 30003001, 30003011, 30003021 };
                myAvatar.SetFixedSkillSlots(sumiSkillSlots);
            }
            else
            {
                int[] roomySkillSlots = new int[] { 30001001, 30001011, 30001021 };
                myAvatar.SetFixedSkillSlots(roomySkillSlots);
            }
        }

        public async Task EnterVillage(JNetData_AvatarDetail netAvatarDetail)
        {
            await JGameNetClient.EnterFieldAsync(netAvatarDetail, DfBase.SceneName_Village, -1);
        }

        /// <summary>
        /// globalevent에 의해 호출된다. - 본인 캐릭이 죽으면
        /// </summary>
        /// <param name="avatar"></param>
        public void OnAvatar_Dead(JAvatar avatar)
        {
            if (avatar.IsMyAvatar)
            {
                // The callback ignores the box result r. It starts EnterVillage without awaiting
                // it, and WrapErrors receives any failure from that task.
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "마을로 복귀합니다.", (r) =>
                {
                    EnterVillage(JNetDataCenter.ClientInstance.NetMyAvatarDetail).WrapErrors();
                }
                );
            }
        }
        public async override Task OpenFieldWindow(bool village)
        {
            // The previous field window is closed first, then the village or battle field window
            // is opened and stored for the next close.
            CloseFieldWindow();

            if (village)
                _fieldWindow = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<DfWindow_Village>();
            else
                _fieldWindow = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<DfWindow_BattleField>();
        }

        public override void CloseFieldWindow()
        {
            if (_fieldWindow != null)
                _fieldWindow.CloseWindow();
        }

        /// <summary>
        /// 싱글모드 넷데이터 초기화
        /// </summary>
        public override void InitNetDatas_SingleMode()
        {
            var netAvatarInfo = JGameInstance.ClientInstance.NetDataCenter.NetMyAvatar;
        }
    }
}
