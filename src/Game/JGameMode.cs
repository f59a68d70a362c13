/*
 * Client-side game mode that publishes itself as the static ClientInstance on Awake and wires up
 * the locally controlled avatar. SetMyAvatar stores the avatar as the pawn, enables monster riding
 * and mouse input, builds the follow camera, picks the global player input source, learns all
 * class skills and records the avatar on the game instance. OnDestroy destroys the camera object
 * that SetMyAvatar created.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JGameMode : JAppMode
    {
        public static JGameMode ClientInstance;

        public Camera UnityCamera;

        protected JClientCamera _clientCamera;

        public JGameInstance GameInstance => AppInstance as JGameInstance;
        public JClientCamera ClientCamera => _clientCamera;
        public JAvatar MyAvatar => MyPawn as JAvatar;
        public JAvatarActionScriptController MyAvatarController => MyAvatar.ActionScriptController;
        public JAvatarActionScriptPCController MyAvatarPCController => MyAvatar.ActionScriptPCController;

        public override void Awake()
        {
            base.Awake();

            // The static is set after base.Awake, so code reached from the base Awake cannot yet
            // see this instance.
            ClientInstance = this;
        }

        public override void OnDestroy()
        {
            // The camera's GameObject is destroyed before base teardown runs.
            if (ClientCamera != null)
                Destroy(ClientCamera.gameObject);

            base.OnDestroy();
        }

        public void SetMyAvatar(JAvatar avatar)
        {
            MyPawn = avatar;

            if (avatar == null)
                return;

            // An avatar without a PC controller is still stored as the pawn, but it gets no
            // camera, input or skills, and GameInstance.MyAvatar keeps its old value.
            var playerActionComp = avatar.ActionScriptPCController;
            if (null == playerActionComp)
                return;

            avatar.SetCanRideMonster(true);
            playerActionComp.SetMouseProcessInput(true);

            _clientCamera = JClientCamera.Make(avatar, true, UnityCamera);

            // In snapshot sync mode the global client input is routed through the avatar's
            // snapshot input object instead of its plain one.
            if (JEngineBase.IsNetSyncSnapshot)
                JPlayerInput.ClientInstance = MyAvatar.PlayerInput_NetSnapshot;
            else
                JPlayerInput.ClientInstance = MyAvatar.PlayerInput;

            avatar.SkillController.LearnAllSkills(avatar.NetData.DataInfo_AvatarClass);

            GameInstance.MyAvatar = avatar;
        }

        public void SetMyAvatar(long characterID)
        {
        }
    }
}
