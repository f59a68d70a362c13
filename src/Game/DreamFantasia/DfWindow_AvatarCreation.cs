/*
 * Drives the avatar creation window. The player picks a type, style and hair color, the chosen
 * avatar loads into the lobby's avatar root, and the player confirms with a name. Creation sends
 * the choices to the server and records the new avatar in the client's net data center. It then
 * refreshes the guard avatar list, closes the window and enters the village. A loading overlay
 * shows while an avatar loads, and its icon spins each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zensator;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_AvatarCreation : JWindow_base
    {
        [Serializable]
        public class NSetting
        {
            public GameObject Contents;
            public InputField Name;
            public Button CreateButton;
            public JGuiTouchRotator GuiTouchRotator;

            public GameObject LoadingRoot;
            public Transform LoadingIcon;
            public Text LoadingText;
        }

        public NSetting Setting = new NSetting();

        /// <summary>
        /// Current selections. ToAvatarKey maps type 0 to one avatar and any other value to the
        /// other, while style and hair color only go into the creation request.
        /// </summary>
        int _avatarType = 0;
        int _avatarStyle = 0;
        int _avatarHairColor = 0;

        /// <summary>
        /// Each time the window opens, the name is cleared and type 0 is loaded, which shows the
        /// overlay again until that load ends.
        /// </summary>
        public void OnEnable()
        {
            Setting.Name.text = "";
            Setting.LoadingRoot.SetActive(false);
            OnClick_SelectAvatar(0);
        }

        public void Update()
        {
            if (Setting.LoadingRoot.activeSelf)
            {
                // Turns 50 degrees per second around world Z, scaled by frame time, for as long as
                // the overlay is active.
                Setting.LoadingIcon.Rotate(0f, 0f, 50 * Time.deltaTime, Space.World);
            }
        }

        public async void OnClick_SelectAvatar(int avatarType)
        {
            _avatarType = avatarType;

            Setting.LoadingRoot.SetActive(true);
            Setting.GuiTouchRotator.Target = JScene_Lobby.ClientInstance.Setting.AvatarRoot.transform;

            // The overlay is hidden only after the avatar for the mapped key has finished loading.
            await JScene_Lobby.ClientInstance.LoadAvatarAsync(ToAvatarKey(avatarType));

            Setting.LoadingRoot.SetActive(false);
        }

        /// <summary>
        /// Changing style or hair color reloads the avatar of the current type; the new value
        /// itself is used only when the avatar is created.
        /// </summary>
        public void OnClick_SelectStyle(int style)
        {
            _avatarStyle = style;
            OnClick_SelectAvatar(_avatarType);
        }

        public void OnClick_SelectHairColor(int colorType)
        {
            _avatarHairColor = colorType;
            OnClick_SelectAvatar(_avatarType);
        }

        public async void OnClick_CreateAvatar()
        {
            // The button stays disabled while the request runs, and a failed creation enables it
            // again.
            Setting.CreateButton.interactable = false;

            var dataCenter = JNetDataCenter.ClientInstance;

            var (errString, newAvatar) = await JGameNetClient.NewAvatarAsync(new JNetData_NewAvatar
            {
                UserID = dataCenter.UserID,
                AvatarKey = ToAvatarKey(_avatarType),
                Name = Setting.Name.text,
                Style = _avatarStyle,
                HairColor = _avatarHairColor,
            });

            if (newAvatar == null)
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "Error New Avatar.");
                Setting.CreateButton.interactable = true;
                return;
            }

            // Add New Avatar to the net datas.
            dataCenter.NetAvatarDetails.Add(newAvatar);
            dataCenter.SetMyAvatar(newAvatar);
            dataCenter.NetUser.ActiveAvatarID = newAvatar.AvatarID;

            // If this call returns an error, the message is shown and the window stays open.
            var (errStr2, guardAvatarList) = await JGameNetClient.GuardAvatarListAsync(dataCenter.UserID);
            if (errStr2 != "")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, errStr2);
                return;
            }

            dataCenter.NetGuardAvatars = guardAvatarList;

            // The window closes before the village is entered, and that entry is awaited last.
            CloseWindow();

            await DfRoot.Instance.EnterVillage(newAvatar);
        }

        public void SetLoadingProgress(float progress)
        {
        }

        /// <summary>
        /// Type 0 selects Elvin, and every other value selects Demiman.
        /// </summary>
        public int ToAvatarKey(int avatarType)
        {
            return DfBase.ToAvatarKey(avatarType == 0 ? eAvatarType.Elvin : eAvatarType.Demiman);
        }
    }
}
