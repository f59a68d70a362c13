/*
 * A lobby main window whose enabling opens the linked avatar creation window and whose disabling
 * closes it before the base disable logic runs; Awake publishes the instance through the static
 * Instance.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_LobbyMain : JWindow_base
    {
        public static DfWindow_LobbyMain Instance;
        
        public DfWindow_AvatarCreation Window_AvatarCreation;

        [Serializable]
        public class NGuiSetting
        {
            public Image LoadingImage;
            public Text LoadingText;
        }
        public NGuiSetting GuiSetting = new NGuiSetting();

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void OnEnable()
        {
            Window_AvatarCreation.Open();
        }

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
