/*
 * Main lobby window that exposes itself through a static Instance set in Awake and keeps its
 * nested avatar creation window open only while it is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Security;

namespace Zensator.Game.DinoAdventure
{
    public class DaWindow_LobbyMain : JWindow_base
    {
        public static DaWindow_LobbyMain Instance;

        [Serializable]
        public class NGuiSetting
        {
            public Image LoadingImage;
            public Text LoadingText;
        }
        public NGuiSetting GuiSetting = new NGuiSetting();

        public DaWindow_AvatarCreation Window_AvatarCreation;

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void OnEnable()
        {
            Window_AvatarCreation.Open();
        }

        /// <summary>
        /// Closes the nested window before the base class handles the disable.
        /// </summary>
        public override void OnDisable()
        {
            Window_AvatarCreation.CloseWindow();
            base.OnDisable();
        }

        public void OnClick_close()
        {
        }
    }
}
