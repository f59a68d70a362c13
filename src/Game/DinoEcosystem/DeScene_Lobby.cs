/*
 * Lobby scene. On enable it starts the lobby music looping, runs the base scene setup and shows
 * the lobby window. On disable it hides the window before the base teardown.
 */
using System;
using DG.Tweening;

namespace Zensator.Game.DinoEcosystem
{
    public class DeScene_Lobby : JScene
    {
        [Serializable]
        public class NSetting
        {
            public DeWindow_Lobby Window_Lobby;
        }
        public NSetting Setting = new NSetting();

        public override void OnEnable()
        {
            JSoundManager.Instance.PlayBGMASync("LobbyBGM.wav", true, false);

            base.OnEnable();

            Setting.Window_Lobby.SetActive(true);
        }

        public override void OnDisable()
        {
            Setting.Window_Lobby.SetActive(false);

            base.OnDisable();
        }
    }
}
