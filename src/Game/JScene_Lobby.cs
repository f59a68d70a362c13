/*
 * Lobby scene component: Awake publishes it as ClientInstance and opens a login or lobby window
 * depending on whether a network user exists, and OnDestroy closes that window and clears the
 * avatar root and the static reference. Either LoadAvatarAsync overload empties
 * Setting.AvatarRoot, loads an avatar, parents it under that root and stores it in LobbyAvatar.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game
{
    public class JScene_Lobby : JScene
    {
        [Serializable]
        public class NSetting
        {
            public GameObject WindowLoginPrefab;
            public GameObject WindowLobbyPrefab;
            public GameObject AvatarRoot;
        }

        /// <summary>
        /// Set in Awake and reset to null in OnDestroy; the most recently awoken lobby wins.
        /// </summary>
        public static JScene_Lobby ClientInstance;


        [HideInInspector]
        public JAvatar LobbyAvatar;

        public NSetting Setting = new NSetting();

        protected JWindow_base _lobbyWindow;

        public override void Awake()
        {
            base.Awake();
            // Set first: a window already loaded opens at once, and the lobby window's avatar
            // creation asks for ClientInstance as it opens.
            ClientInstance = this;
            // The returned task is not awaited, so Awake can finish before an asynchronously
            // opened window appears.
            openLobbyWindows().WrapErrors();
        }

        public override void OnDestroy()
        {
            JUtil.DestroyAllChildren(Setting.AvatarRoot, false);

            if (_lobbyWindow != null)
                _lobbyWindow.CloseWindow(true);

            _lobbyWindow = null;
            ClientInstance = null;

            base.OnDestroy();
        }

        /// <summary>
        /// Copies avatar, skill inventory, item inventory and quick slots from the detail into the
        /// creation option, and marks it as an autonomous proxy owned by the client's user.
        /// </summary>
        public async Task<JAvatar> LoadAvatarAsync(JNetData_AvatarDetail netAvatarDetail)
        {
            var cre = new JAvatarCreationOption();
            cre.NetAvatar = netAvatarDetail.Avatar;
            cre.NetSkillInven = netAvatarDetail.SkillInventory;
            cre.NetItemInven = netAvatarDetail.ItemInventory;
            cre.NetQuickSlots = netAvatarDetail.QuickSlots;
            cre.OwnerUser = JGameInstance.ClientInstance.OwnerUser;
            cre.NetRole = eNetRole.AutonomousProxy;

            // Old children go first, so the root stays empty while loading and remains empty if
            // the load yields null, which also sets LobbyAvatar to null.
            JUtil.DestroyAllChildren(Setting.AvatarRoot, false);

            JAvatar avatar = await JGameAssetManager.LoadAvatarAsync(cre);

            if (avatar != null)
                JUtil.SetParent(Setting.AvatarRoot, avatar.gameObject, true);

            LobbyAvatar = avatar;

            return avatar;
        }

        public async Task<JAvatar> LoadAvatarAsync(int avatarKey)
        {
            JUtil.DestroyAllChildren(Setting.AvatarRoot, false);

            JAvatar avatar = await JGameAssetManager.LoadPlayerAsync(avatarKey, Vector3.zero);

            if (avatar != null)
                JUtil.SetParent(Setting.AvatarRoot, avatar.gameObject, true);

            LobbyAvatar = avatar;

            return avatar;
        }

        /// <summary>
        /// With no network user, a set login prefab wins, else the built-in login window opens only
        /// for the JOne project; with a user only the lobby prefab is tried, so _lobbyWindow can
        /// stay null.
        /// </summary>
        protected virtual async Task openLobbyWindows()
        {
            if (JNetDataCenter.ClientInstance.NetUser == null)
            {
                if (Setting.WindowLoginPrefab != null)
                {
                    _lobbyWindow = JSingleton<JWindowManager>.Instance.OpenWindowPrefab(Setting.WindowLoginPrefab, true);
                }
                else if (JGameBase.ProjectName == eProjectName.JOne)
                {
                    _lobbyWindow = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<JOne.JWindow_LobbyLogin>(true);
                }
            }
            else
            {
                if (Setting.WindowLobbyPrefab != null)
                    _lobbyWindow = JSingleton<JWindowManager>.Instance.OpenWindowPrefab(Setting.WindowLobbyPrefab, true);
            }
        }

    }
}
