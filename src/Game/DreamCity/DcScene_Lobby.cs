using System;
using Zensator;
using UnityEngine;
namespace Zensator.Game.DreamCity
{

    // Token: 0x02000072 RID: 114
    public class DcScene_Lobby : JScene
    {
        // Token: 0x0400020E RID: 526
        public DcScene_Lobby.NSetting Setting = new DcScene_Lobby.NSetting();

        // Token: 0x0600038E RID: 910 RVA: 0x0000216A File Offset: 0x0000036A
        public override void OnEnable()
        {
            // Enabling shows only the lobby window. The room list and room windows are opened from
            // inside it.
            base.OnEnable();
            this.Setting.Window_Lobby.SetActive(true);
        }

        // Token: 0x0600038F RID: 911 RVA: 0x00002183 File Offset: 0x00000383
        public override void OnDisable()
        {
            // All three windows are hidden on leaving, so none of them stays open into the next
            // scene.
            this.Setting.Window_Lobby.SetActive(false);
            this.Setting.Window_RoomList.SetActive(false);
            this.Setting.Window_Room.SetActive(false);
            base.OnDisable();
        }

        // Token: 0x02000073 RID: 115
        [Serializable]
        public class NSetting
        {
            // Token: 0x0400020F RID: 527
            public DcWindow_Lobby Window_Lobby;

            // Token: 0x04000210 RID: 528
            public DcWindow_RoomList Window_RoomList;

            // Token: 0x04000211 RID: 529
            public DcWindow_Room Window_Room;
        }
    }

}
