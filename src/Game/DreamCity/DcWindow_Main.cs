using System;
using Zensator;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace Zensator.Game.DreamCity
{
    // Token: 0x020001A4 RID: 420
    public class DcWindow_Main : DcWindow_base
    {
        // Token: 0x0400088A RID: 2186
        public DcWindow_Main.NSetting Setting = new DcWindow_Main.NSetting();

        // Token: 0x06000C17 RID: 3095 RVA: 0x00002BC9 File Offset: 0x00000DC9
        public void OnEnable()
        {
            // Every time this window is enabled, the player is asked for a sim user type again.
            this.Setting.Popup_SimUserType.SetActive(true);
        }

        // Token: 0x06000C18 RID: 3096 RVA: 0x00002BDC File Offset: 0x00000DDC
        public void OnClick_Lobby()
        {
            SceneManager.ChangeScene<DcScene_Lobby>(null, null, false).WrapErrors();

        }

        /// <summary>
        /// The int parameter lets a UI button event pass the type, which is cast to eSimUserType.
        /// The popups switch before the await, so the UI does not wait on the server. Being async
        /// void, exceptions from SetSimUser are not seen by the caller.
        /// </summary>
        public async void OnClick_SimUserType(int simUserType)
        {
            this.Setting.Popup_SimUserType.SetActive(false);
            this.Setting.Popup_GameTarget.SetActive(true);

            await DcNetClient.SetSimUser((eSimUserType)simUserType);
        }

        public void OnClick_GameTargetCheck()
        {
            this.Setting.Popup_GameTarget.SetActive(false);
        }

        // Token: 0x02000289 RID: 649
        [Serializable]
        public class NSetting
        {
            // Token: 0x040012A8 RID: 4776
            public GameObject Popup_SimUserMayorVote;

            // Token: 0x040012A9 RID: 4777
            public GameObject Popup_SimUserAnotherJob;

            // Token: 0x040012AA RID: 4778
            public GameObject Popup_SimUserType;

            // Token: 0x040012AB RID: 4779
            public GameObject Popup_GameTarget;
        }
    }

}
