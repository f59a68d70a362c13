/*
 * Game root for the dino adventure client: on Awake it publishes itself as the static instance,
 * sets project-wide settings and installs the local virtual server when that setting is on.
 * Afterwards it reacts to the player's avatar loading, dying and changing fields, and it keeps one
 * field window open at a time in _fieldWindow.
 */
using Zensator.Network;
using System;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Zensator.Game.DinoAdventure
{
    public class DaRoot : JGameClientRoot
    {
        [Serializable]
        public class NDinoAdventureSetting
        {
        }
        public static DaRoot Instance;

        public NDinoAdventureSetting DinoAdventureSetting = new NDinoAdventureSetting();
        public override void Awake()
        {
            // DaNetClient.ClientRoot reads this static, so it is null until Awake has run.
            Instance = this;
            JGameBase.ProjectName = eProjectName.DinoAdventure;
            JWindow_base.GuiPath = JGameBase.GuiPath;
            JGameBase.UsingEquipItemPrefab = false;

            base.Awake();
            // This is assigned after base.Awake; when the virtual server is off, the handler is
            // cleared to null.
            JBestWebRequest.CustomWebMessageHandler = ContentServerSetting.UsingVirtualContentServer ? new DaVirtualContentServer() : null;

            JLogger.WriteWarning("[DaRoot] Awake End");
        }
        public void OnEnable()
        {
            // The handler is dropped automatically when this component is disabled and is
            // registered again on the next enable.
            RegisterGlobalEvent<JAvatar>(JGameEvents.OnAvatar_Dead, OnAvatar_Dead, eEntityEventAutoRemove.Disable);
        }
        public override void Update()
        {
            base.Update();
            // Key 5 runs the death handler for the player's own avatar, and key 6 adds 30
            // experience.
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
            await DaAssetManager.PreloadIcons();
        }
        public override void OnLoad_MyAvatar(JAvatar myAvatar)
        {
            base.OnLoad_MyAvatar(myAvatar);

            // The woman avatar key gets one fixed set of three skill slots; every other key gets
            // the other set.
            if (myAvatar.AvatarKey== DaBase.AvatarKey_Woman)
            {
                var slots = new int[] { 30003001, 30003011, 30003021 };
                myAvatar.SetFixedSkillSlots(slots);
            }
            else
            {
                var slots = new int[] { 30001001, 30001011, 30001021 };
                myAvatar.SetFixedSkillSlots(slots);
            }
        }
        public async Task EnterVillage(JNetData_AvatarDetail netAvatarDetail)
        {
            await JGameNetClient.EnterFieldAsync(netAvatarDetail, DaBase.SceneName_Village);
        }
        public void OnAvatar_Dead(JAvatar avatar)
        {
            // Deaths of other avatars are ignored; for the player's avatar, confirming the OK box
            // sends them back to the village scene.
            if (avatar.IsMyAvatar)
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "마을로 복귀합니다.", r =>
                  {
                      // The task is not awaited here and is passed to WrapErrors instead.
                      EnterVillage(JNetDataCenter.ClientInstance.NetMyAvatarDetail).WrapErrors();
                  });

            }
        }
        JWindow_base _fieldWindow;
        public override async Task OpenFieldWindow(bool village)
        {
            // Closing first keeps a single field window, and the new one replaces the stored
            // reference.
            CloseFieldWindow();

            if (village)
            {
                _fieldWindow = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<DaWindow_Village>();
            }
            else
            {
                _fieldWindow = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<DaWindow_BattleField>();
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
            var avatarData = JGameInstance.ClientInstance.NetDataCenter.NetMyAvatar;
        }

    }
}
