/*
 * Runs the battlefield HUD. It keeps a static instance and hands its virtual joystick to the
 * player's avatar once the field loads. Each frame, while the player is alive and in control, it
 * updates the name and health slots for the player and two guards. Button handlers pass attack,
 * skill and quick-slot input to the player's avatar, and a confirmed choice returns to the lobby
 * scene.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
    public class McWindow_BattleField : JWindow_base
    {
        /// <summary>
        /// Set in Awake and never cleared here, so it points at the last battlefield window that
        /// woke.
        /// </summary>
        public static McWindow_BattleField Instance;
        [Header("Setting")]
        public NSetting Setting = new NSetting();
        public NAvatarInfo[] AvatarInfos = new NAvatarInfo[3];


        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }

        public void OnEnable()
        {
            // Registered on each enable and removed automatically on disable, so the joystick is
            // bound only while this window is enabled.
            RegisterGlobalEvent<JFieldScene>(JGameEvents.OnFieldLoadComplete,
                (JFieldScene field) =>
                {
                    JGameClientInstance.MyAvatar.PlayerInput.VirtualJoystick = Setting.VirtualJoystick;
                },
                eEntityEventAutoRemove.Disable
            );
        }


        public void Update()
        {
            JAvatar myAvatar = JGameInstance.ClientInstance.MyAvatar;
            // While the player is missing, dead or lacks control authority, the slots keep their
            // last values.
            if (null == myAvatar || myAvatar.AvatarStatus.IsDead || !myAvatar.HasControlAuthority)
            {
                return;
            }

            UpdateAllAvatarInfo();
        }

        public void OnClick_ToLobby()
        {
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, "마을로 복귀합니다", (eMessageBoxButton r) =>
            {
                // Any answer other than NO starts the lobby scene change; the returned task goes
                // through WrapErrors and is not awaited.
                if (r == eMessageBoxButton.NO)
                {
                    return;
                }
                McRoot.Instance.ChangeToLobbyScene("MetaCampusLobby").WrapErrors();
            });
        }

        public void UpdateAvatarInfo(JAvatar avatar, NAvatarInfo avatarInfo)
        {
            // A missing avatar, such as an empty guard slot, leaves that slot's name and health
            // unchanged.
            if (null == avatar)
            {
                return;
            }

            var netAvatar = avatar.NetData;
            var avatarStatus = avatar.AvatarStatus;

            avatarInfo.Name.text = string.Format("{0}", netAvatar.Name);
            avatarInfo.HealthBar.fillAmount = avatarStatus.HP / avatarStatus.MaxHP;
        }

        public void UpdateAllAvatarInfo()
        {
            // Slot 0 is the player and slots 1 and 2 are guards 0 and 1, matching the three-entry
            // AvatarInfos array.
            UpdateAvatarInfo(JGameInstance.ClientInstance.MyAvatar, AvatarInfos[0]);
            UpdateAvatarInfo(JGameInstance.ClientInstance.MyGuards[0], AvatarInfos[1]);
            UpdateAvatarInfo(JGameInstance.ClientInstance.MyGuards[1], AvatarInfos[2]);
        }

        public void OnClick_Attack()
        {
            Debug.Log("OnClick_Attack:");
            // Attack sends custom input 0, the same input OnClick_UseSkill sends for index 0.
            JNetDataCenter.ClientInstance.MyAvatar.ActionScriptPCController.SetCustomInput(0);
        }

        public void OnClick_UseSkill(int inputIndex)
        {
            Debug.Log("OnClick_UseSkill:" + inputIndex);
            JNetDataCenter.ClientInstance.MyAvatar.ActionScriptPCController.SetCustomInput(inputIndex);
        }

        public void OnClick_QuickSlot(int slotIndex)
        {
            JGameInstance.ClientInstance.MyAvatar.TryUseQuickSlot(slotIndex);
        }

        [Serializable]
        public class NSetting
        {
            public Joystick VirtualJoystick;
        }

        [Serializable]
        public class NAvatarInfo
        {
            public Image Picture;
            public Text Name;
            public Image HealthBar;
            public Text Health;

            public NAvatarInfo()
            {

            }
        }
    }
}
