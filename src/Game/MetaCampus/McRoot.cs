/*
 * Sets up the MetaCampus client root and handles the local avatar's death. Awake stores this
 * object in the static Instance, writes global project settings before the base Awake runs, and
 * installs an McVirtualContentServer as the web message handler when the virtual content server is
 * enabled. OnEnable subscribes OnAvatar_Dead to the avatar-dead event. When the local avatar dies,
 * a message box appears, and confirming it re-enters the village field. One field window is
 * tracked at a time, and each open first closes the previous one. The local avatar gets a fixed
 * three-key skill set chosen by its avatar key.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

using Zensator.Network;
using LitJson;
using UnityEngine;

namespace Zensator.Game.MetaCampus
{
    public class McRoot : JGameClientRoot
    {
        [Serializable]
        public class NDinoAdventureSetting
        {
        }
        public NDinoAdventureSetting DinoAdventureSetting = new NDinoAdventureSetting();

        public static McRoot Instance;

        public override void Awake()
        {
            // Instance is set before anything else in Awake. A later McRoot that awakes overwrites
            // it.
            Instance = this;

            JGameBase.ProjectName        = eProjectName.MetaCampus;
            // GuiPath is copied after ProjectName has been assigned, so it takes whatever
            // JGameBase.GuiPath yields at that point.
            JWindow_base.GuiPath         = JGameBase.GuiPath;
            JGameBase.UsingEquipItemPrefab = false;

            base.Awake();

            // When the virtual server is off, the handler is set to null, which clears any earlier
            // handler. When it is on, the new McVirtualContentServer builds its test data in its
            // constructor.
            JBestWebRequest.CustomWebMessageHandler = ContentServerSetting.UsingVirtualContentServer ? new McVirtualContentServer() : null;

            JLogger.WriteWarning($"[McRoot] Awake End");
        }

        public void OnEnable()
        {
            JLogger.Write($"[DfRoot] OnEnable");

            RegisterGlobalEvent<JAvatar>(JGameEvents.OnAvatar_Dead, OnAvatar_Dead);
        }

        public override void Update()
        {
            base.Update();

            // Key 5 runs the death handling for the local avatar, and key 6 calls IncreateExp(30)
            // on its status, so both can be tried without real play.
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                OnAvatar_Dead(JNetDataCenter.ClientInstance.MyAvatar);
            }

            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                JNetDataCenter.ClientInstance.MyAvatar.AvatarStatus.IncreateExp(30);
            }
        }

        /// <summary>
        /// Only icons are preloaded here, and the base implementation is not called.
        /// </summary>
        protected async override Task preloadDefaultDatas()
        {
            await McAssetManager.PreloadIcons();
        }

        public override void OnLoad_MyAvatar(JAvatar myAvatar)
        {
            base.OnLoad_MyAvatar(myAvatar);

            // Base loading runs first. The Aki avatar key gets the 30003001 series and every other
            // avatar the 30001001 series, each with three keys spaced 10 apart.
            if (myAvatar.AvatarKey == DfBase.ToAvatarKey(eAvatarType.Aki))
            {
                var skillSlots2 = new int[]{
                        30003001, 30003011, 30003021,
                    };
                myAvatar.SetFixedSkillSlots(skillSlots2);
            }
            else
            {
                var skillSlots = new int[]{
                    30001001, 30001011, 30001021,
                };
                myAvatar.SetFixedSkillSlots(skillSlots);
            }
        }

        public async Task EnterVillage(JNetData_AvatarDetail netAvatarDetail)
        {
            await JGameNetClient.EnterFieldAsync(netAvatarDetail, DfBase.SceneName_Village, -1);
        }

        public void OnAvatar_Dead(JAvatar avatar)
        {
            // Only the local avatar reacts. The box result r is ignored, and the unawaited
            // EnterVillage task is passed to WrapErrors instead of being awaited.
            if (avatar.IsMyAvatar)
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "마을로 복귀합니다.",
                    (r) => { 
                        EnterVillage(JNetDataCenter.ClientInstance.NetMyAvatarDetail).WrapErrors(); 
                    }
                );
            }
        }

        // ESC 컨텍스트의 화면
        JWindow_base _fieldWindow;

        public override async Task OpenFieldWindow(bool village)
        {
            // Closing first means the old window is closed before the new one is stored in
            // _fieldWindow.
            CloseFieldWindow();

            if (village)
            {
                _fieldWindow = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<McWindow_Village>();
            }
            else
            {
                _fieldWindow = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<McWindow_BattleField>();
            }
        }

        public override void CloseFieldWindow()
        {
            if (_fieldWindow != null)
            {
                _fieldWindow.CloseWindow();
            }
        }

        public override void InitNetDatas_SingleMode()
        {
            var netAvatar = JGameInstance.ClientInstance.NetDataCenter.NetMyAvatar;
        }
    }
}
