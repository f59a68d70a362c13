/*
 * Battle field HUD. Awake publishes the window as the static Instance, and OnEnable hooks the
 * field-load event so the player's avatar reads input from this window's virtual joystick. Each
 * frame, Update refreshes the name and health of the avatar and two guards, but only while the
 * player's avatar exists, is alive and has control authority. The buttons return to the lobby
 * after a yes/no prompt, or send attack, skill and quick-slot input to the player's avatar.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaWindow_BattleField : JWindow_base
    {
        public static DaWindow_BattleField Instance;

        #region data member class
        [System.Serializable]
        public class NSetting
        {
            public Joystick VirtualJoystick;
        }
        public NSetting Setting = new NSetting();

        [System.Serializable]
        public class NAvatarInfo
        {
            // for my
            public Image Picture;
            public Text Name;
            public Image HealthBar;
            public Text Health;
        }
        /// <summary>
        /// Slot 0 is the player's avatar, and slots 1 and 2 are the first two guards, in the order
        /// UpdateAllAvatarInfo fills them.
        /// </summary>
        public NAvatarInfo[] AvatarInfos = new NAvatarInfo[3];
        #endregion

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void OnEnable()
        {
            // The joystick is assigned when the field finishes loading, using MyAvatar as it is at
            // that moment.
            RegisterGlobalEvent<JFieldScene>(JGameEvents.OnFieldLoadComplete, (field) =>
            {
                JGameClientInstance.MyAvatar.PlayerInput.VirtualJoystick = Setting.VirtualJoystick;
            }, eEntityEventAutoRemove.Disable);
        }

        public void Update()
        {
            var avatar = JGameInstance.ClientInstance.MyAvatar;
            if (null == avatar)
                return;

            if (avatar.AvatarStatus.IsDead)
                return;

            if (!avatar.HasControlAuthority)
                return;

            UpdateAllAvatarInfo();
        }

        #region UnityEvent
        public void OnClick_ToLobby()
        {
            // Any answer other than NO starts the change to the lobby scene. The returned task
            // goes to WrapErrors and is not awaited here.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, "마을로 복귀합니다", (r) =>
            {
                if (r == eMessageBoxButton.NO)
                    return;

                AwaitExtensions.WrapErrors(DaRoot.Instance.ChangeToLobbyScene("DinoAdventureLobby"));
            });
        }
        #endregion

        public void UpdateAvatarInfo(JAvatar avatar, NAvatarInfo avatarInfo)
        {
            // A missing avatar leaves its slot showing the values it last had.
            if (null == avatar)
                return;

            var netavatar = avatar.NetData;
            var avatarStatus = avatar.AvatarStatus;

            avatarInfo.Name.text = string.Format("{0}", netavatar.Name);
            avatarInfo.HealthBar.fillAmount = avatarStatus.HP / avatarStatus.MaxHP;
        }

        public void UpdateAllAvatarInfo()
        {
            UpdateAvatarInfo(JGameInstance.ClientInstance.MyAvatar, AvatarInfos[0]);
            // MyGuards must hold at least two entries. A null entry is skipped by
            // UpdateAvatarInfo.
            UpdateAvatarInfo(JGameInstance.ClientInstance.MyGuards[0], AvatarInfos[1]);
            UpdateAvatarInfo(JGameInstance.ClientInstance.MyGuards[1], AvatarInfos[2]);
        }

        #region UnityEvent
        public void OnClick_Attack()
        {
            Debug.Log("OnClick_Attack:");
            // Attack uses custom input 0, so OnClick_UseSkill with index 0 sends the same input.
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


        #endregion
    }
}
