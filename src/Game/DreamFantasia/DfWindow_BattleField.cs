/*
 * Drives the battle field screen: each frame it refreshes the name and health bar for the player's
 * avatar and two guards. Its buttons pass attack, skill and quick-slot input to the player's
 * avatar, and one asks for confirmation before returning to the lobby scene. Once the field
 * finishes loading, it hands the screen's virtual joystick to the avatar's input. The most
 * recently woken instance is exposed through the static Instance.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_BattleField : JWindow_base
    {
        public static DfWindow_BattleField Instance;

        [System.Serializable]
        public class NSetting
        {
            public Joystick VirtualJoystick;
        }
        public NSetting Setting = new NSetting();

        [System.Serializable]
        public class NAvatarInfo
        {
            public Image Picture;
            public Text Name;
            public Image HealthBar;
            public Text Health;
        }
        /// <summary>
        /// Three slots: UpdateAllAvatarInfo fills index 0 from the player's avatar and indexes 1
        /// and 2 from the first two guards, so each slot needs its Name and HealthBar assigned.
        /// </summary>
        public NAvatarInfo[] AvatarInfos = new NAvatarInfo[3];

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void OnEnable()
        {
            // 필드에 로딩이 끝나면 조이스틱을 붙혀준다.
            this.RegisterGlobalEvent<JFieldScene>(JGameEvents.OnFieldLoadComplete, (field) =>
            {
                // Runs when the field load event fires. The subscription is removed automatically
                // when this window is disabled, so each enable registers it again.
                JGameClientInstance.MyAvatar.PlayerInput.VirtualJoystick = Setting.VirtualJoystick;
            }, eEntityEventAutoRemove.Disable);
            
        }

        public void Update()
        {
            var myAvatar = JGameInstance.ClientInstance.MyAvatar;
            // Panels stop refreshing while there is no avatar, while it is dead or while it lacks
            // control authority; they keep their last values.
            if (null == myAvatar || myAvatar.AvatarStatus.IsDead || false == myAvatar.HasControlAuthority)
                return;

            UpdateAllAvatarInfo();
        }

        public void OnClick_ToLobby()
        {
            // Answering NO keeps the player in the field; any other answer starts the scene change
            // without awaiting it.
            JWindowManager.Instance.ShowMessageBox(eMessageBoxType.YESNO, "마을로 복귀합니다", (r) =>
            {
                if (r == eMessageBoxButton.NO)
                    return;

                DfRoot.Instance.ChangeToLobbyScene("DreamFantasiaLobby").WrapErrors();
            });
        }


        public void UpdateAvatarInfo(JAvatar avatar, NAvatarInfo avatarInfo)
        {
            // An empty avatar or guard slot leaves its panel unchanged.
            if (null == avatar)
                return;

            var netdata = avatar.NetData;
            var avatar_status = avatar.AvatarStatus;

            avatarInfo.Name.text = string.Format("{0}", netdata.Name);
            avatarInfo.HealthBar.fillAmount = avatar_status.HP / avatar_status.MaxHP;
        }

        public void UpdateAllAvatarInfo()
        {
            UpdateAvatarInfo(JGameInstance.ClientInstance.MyAvatar, AvatarInfos[0]);
            UpdateAvatarInfo(JGameInstance.ClientInstance.MyGuards[0], AvatarInfos[1]);
            UpdateAvatarInfo(JGameInstance.ClientInstance.MyGuards[1], AvatarInfos[2]);
        }

        public void OnClick_Attack()
        {
            Debug.Log("OnClick_Attack:");
            // Attack sends custom input 0, the same input as OnClick_UseSkill(0).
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
    }
}
