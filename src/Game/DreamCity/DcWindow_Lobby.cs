/*
 * Moves the lobby window through three stages: a press-to-start screen, a login page and a
 * character selection page. OnEnable resets the pages and refills the fields from PlayerPrefs.
 * OnClickSetLoginPage reveals the login page once, and OnClick_Login stores the server IP in
 * NetSetting, awaits DcNetClient.LoginAsync and moves to selection on success.
 * OnClickSelectCharacter records and highlights the pick, and OnClick_Check saves the fields,
 * opens the room window and closes this one. F12 toggles the server IP field at any time.
 */
using System;
using Zensator;
using TMPro;
using UnityEngine;
using UnityEngine.UI;



namespace Zensator.Game.DreamCity
{
    // Token: 0x02000092 RID: 146
    public class DcWindow_Lobby : DcWindow_base
    {
        // Token: 0x04000288 RID: 648
        public bool StartOnce = false;
        // Token: 0x04000289 RID: 649
        public bool UserSelect = false;
        // Token: 0x0400028A RID: 650
        public DcWindow_Lobby.NSetting Setting = new DcWindow_Lobby.NSetting();


        /// <summary>
        /// Stays None until a character button is pressed, and OnClick_Check will not continue
        /// while it is None.
        /// </summary>
        public eUserCharacter usercharater = eUserCharacter.None;

        // Token: 0x06000560 RID: 1376 RVA: 0x000028F4 File Offset: 0x00000AF4
        public void OnEnable()
        {
            // Popups are hidden first so none stays open from an earlier visit.
            this.Setting.CloseAllPopups();
        
            this.Setting.PressToStart.SetActive(true);
            this.Setting.LoginPage.SetActive(false);
            this.Setting.ServerIpRoot.SetActive(false);
            this.Setting.SelectPage.SetActive(false);
            this.Setting.InputUserid.text = "";
            this.Setting.InputPassword.text = "";
            // The fields are restored from the values OnClick_Check last saved, with built-in
            // defaults on first run.
            this.Setting.InputServerIp.text = PlayerPrefs.GetString("ServerIP", "127.0.0.1");
            this.Setting.InputUserid.text = PlayerPrefs.GetString("UserId", "1");
            this.Setting.InputPassword.text = PlayerPrefs.GetString("Password", "1");
        }

        // Token: 0x06000561 RID: 1377 RVA: 0x000029AF File Offset: 0x00000BAF
        public void Update()
        {
            // Only the frame in which the key goes down toggles the field, so holding F12 does not
            // make it flicker.
            if (!Input.GetKeyDown(KeyCode.F12))
            {
                return;
            }
            this.Setting.ServerIpRoot.SetActive(!this.Setting.ServerIpRoot.activeSelf);
        }

        // Token: 0x06000562 RID: 1378 RVA: 0x00003DBC File Offset: 0x00001FBC
        public async void OnClick_Login()
        {
            // Only the user id is required; an empty password is sent as is.
            if (string.IsNullOrEmpty(Setting.InputUserid.text))
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "Please Enter Your Name.", null);

            }
            else
            {
                // The typed server IP is written to NetSetting before the login request is
                // awaited.
                DcClientInstance.ClientRoot.NetSetting.FieldServerIP = this.Setting.InputServerIp.text;        
                var text = await DcNetClient.LoginAsync(this.Setting.InputUserid.text, this.Setting.InputPassword.text);
                // An empty string means success. Any other text goes to the error box, including a
                // null result, for which the message is just "[ERROR]".
                if (text == "")
                {
                    Setting.LoginPage.SetActive(false);
                    Setting.SelectPage.SetActive(true);
                }
                else
                {
                    JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "[ERROR]" + text, null);
                }
            }

        }

        // Token: 0x06000563 RID: 1379 RVA: 0x000029D4 File Offset: 0x00000BD4
        public void OnClick_Admin()
        {
            // Only fills in the id and reveals the IP field; the player still has to press login.
            this.Setting.InputUserid.text = "admin";
            this.Setting.ServerIpRoot.SetActive(true);
        }

        public void OnClickSetLoginPage()
        {
            // StartOnce is set only here and is not reset in OnEnable, so this switch happens once
            // per component lifetime.
            if (StartOnce == false)
            {
                StartOnce = true;
                this.Setting.PressToStart.SetActive(false);
                this.Setting.LoginPage.SetActive(true);
            }
        }

        public void OnClickSelectCharacter(int num)
        {
            // num is cast straight to eUserCharacter, so each button's index has to equal its enum
            // value.
            this.usercharater = (eUserCharacter)num;
            // The loop covers four fixed slots, so SelectCharacter needs at least four entries; a
            // num outside 0 to 3 turns every glow off.
            for (int i = 0; i < 4; i++)
            {
                if (i == num)
                {
                    Setting.SelectCharacter[i].Glow.SetActive(true);
                    continue;
                }
                Setting.SelectCharacter[i].Glow.SetActive(false);
            }
        }

        public void OnClick_Check()
        {
            if (this.usercharater == eUserCharacter.None)
            {
                this.Setting.ChooseCharacterPopup.SetActive(true);
                return;
            }

            // Preferences are written only after a character is chosen, so leaving earlier keeps
            // the previously saved values.
            DcClientInstance.Scene_Lobby.Setting.Window_Room.SetActive(true);
            PlayerPrefs.SetString("ServerIP", Setting.InputServerIp.text);
            PlayerPrefs.SetString("UserId", Setting.InputUserid.text);
            PlayerPrefs.SetString("Password", Setting.InputPassword.text);
            this.CloseWindow();
        }

        public void OnClick_BackToCharaterSelect()
        {
            // Dismisses the reminder popup so the player can pick a character.
            Setting.ChooseCharacterPopup.SetActive(false);
        }

        // Token: 0x0200008A RID: 138
        public enum ePopupType
        {
            // Token: 0x04000250 RID: 592
            Enterance,
            // Token: 0x04000251 RID: 593
            Max
        }

        // Token: 0x02000093 RID: 147
        [Serializable]
        public class CharacterSelect
        {
            public GameObject Select;
            public GameObject Glow;
        }

        // Token: 0x02000094 RID: 148
        [Serializable]
        public class NSetting
        {
            // Token: 0x06000565 RID: 1381 RVA: 0x00002A00 File Offset: 0x00000C00
            public void SetActivePopup(ePopupType popup, bool active)
            {
                // The enum value is used as the array index, so PopupRoots needs one entry for
                // each ePopupType value before Max.
                this.PopupRoots[(int)popup].SetActive(active);
            }

            // Token: 0x06000566 RID: 1382 RVA: 0x00003E14 File Offset: 0x00002014
            public void CloseAllPopups()
            {
                // Hides every popup root in the array, whichever ePopupType it belongs to.
                this.PopupRoots.ForEach(delegate (GameObject p)
                {
                    p.SetActive(false);
                });
            }

            // Token: 0x0400028E RID: 654
            public GameObject[] PopupRoots;
            // Token: 0x0400028F RID: 655
            public InputField InputUserid;
            // Token: 0x04000290 RID: 656
            public InputField InputPassword;
            // Token: 0x04000291 RID: 657
            public InputField InputServerIp;
            // Token: 0x04000292 RID: 658
            public GameObject ServerIpRoot;
            // Token: 0x04000293 RID: 659
            public GameObject LoginPage;
            // Token: 0x04000294 RID: 660
            public GameObject PressToStart;
            // Token: 0x04000295 RID: 661
            public GameObject SelectPage;
            // Token: 0x04000296 RID: 662
            public GameObject ChooseCharacterPopup;

            // Token: 0x04000298 RID: 664
            public CharacterSelect[] SelectCharacter;
        }
    }

}
