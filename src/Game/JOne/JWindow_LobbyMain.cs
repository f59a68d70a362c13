/*
 * Drives the lobby window. Each time it is enabled, it shows only the character-select sub-window
 * and, when the debug setting to skip the lobby is on, enters the start field right away.
 * Sub-windows are GameObjects indexed by eSubWindow, and EnterField awaits the network field entry
 * before closing the window.
 */
using System;
using Zensator.Network;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JWindow_LobbyMain : JWindow_base
    {
        public static JWindow_LobbyMain Instance;
        public static string GuiPath => JGameBase.GuiPath;

        const int c_max_user_slots = 6;

        [Serializable]
        public class NUserSlot
        {
            public long _user_guid = 0;
            public Text _user_info;
            public int CharacterKey;
        }

        [Serializable]
        public class NLobbySetting
        {
            public Image CharacterLoadingImage;
            public Text CharacterLoadingText;
        }

        public NLobbySetting LobbySetting = new NLobbySetting();

        public enum eSubWindow
        {
            Server,
            CharacterSelect,
            CharacterCreate,
            None,
            Max
        }
        /// <summary>
        /// There is one entry for each eSubWindow value below Max, so None also has a slot of its
        /// own.
        /// </summary>
        public GameObject[] _subwindows = new GameObject[(int)eSubWindow.Max];

        public NUserSlot[] _slots = new NUserSlot[c_max_user_slots];

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void OnEnable()
        {
            ShowSubWindow(eSubWindow.CharacterSelect, true);

            if (JGameClientRoot.Instance.GameDebugSetting.SkipLobby)
            {
                EnterField();
            }
        }

        public void Update()
        {
        }

        public void OnClick_close()
        {
        }

        public void OnClick_CharacterSelect(int index)
        {
        }
        public void ShowSubWindow(eSubWindow sub_window, bool close = true)
        {
            // Closing mode activates only the chosen entry and deactivates all the others.
            // Otherwise the chosen entry is switched on and the rest are left as they are.
            if (close)
            {
                for (int i = 0; i < _subwindows.Length; ++i)
                    _subwindows[i].SetActive(i == (int)sub_window);
            }
            else
            {
                _subwindows[(int)sub_window].SetActive(true);
            }
        }

        public async void EnterField(int testAvatarKey = -1)
        {
            JLogger.ColorWrite(eLogColor.CYAN, "접속 AvatarKey : {0}", testAvatarKey);
            // An avatar key of -1 is passed through unchanged when no test avatar is given. The
            // window closes only after entry completes.
            await JGameNetClient.EnterFieldAsync(null, JGameClientRoot.Instance.GameSetting.StartFieldName, testAvatarKey);
            CloseWindow();
        }
    }
}
