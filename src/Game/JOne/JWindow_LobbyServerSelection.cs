/*
 * Server selection window. Awake creates a fixed number of server slots from a prefab and names
 * them by 1-based index. Clicking a slot marks it as selected, and the main-server button copies
 * the selected slot's name into the main-server display. Both lobby-entry paths open the main
 * lobby and then close this window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JWindow_LobbyServerSelection : JWindow_base
    {
        const int c_maxServerCount = 3;         //최대 서버의 갯수.

        [Header(" == Setting Prefabs == ")]
        public GameObject ServerItemRoot;       //서버 리스트 아이템 루트
        public GameObject ServerLstItem;        //서버 리스트 프리팹 
        public Text MainServerNameText;
        public Text LastGameServerText;

        [Header("=========================")]
        public JListItem_LobbyServerSelection[] ServerSlot;
        public GameObject MainGameServer;

        public override void Awake()
        {
            base.Awake();
            // Creates c_maxServerCount (3) new slots, replacing any array set in the inspector;
            // JListItem_LobbyServerSelection reads this array when a slot is clicked.
            ServerSlot = new JListItem_LobbyServerSelection[c_maxServerCount];
            for (int i = 0; i < ServerSlot.Length; ++i)
            {
                ServerSlot[i] = AddListItem<JListItem_LobbyServerSelection>(ServerLstItem, ServerItemRoot.transform);
                // Each name ends in i + 1, so slot 0 shows 1 and slot 2 shows 3.
                ServerSlot[i].ServerNameText.text = "아라곤 " + (i + 1).ToString();
            }
        }

        /// <summary>
        /// 주서버 선택
        /// </summary>
        public void OnClickEvent_SelectMainServer()
        {
            JLogger.ColorWrite(eLogColor.GREEN, "주 서버 선택");
            string serverName = "";

            // If more than one slot were selected, the last would win; slot clicks keep at most
            // one selected.
            ServerSlot.ForEach(d =>
            {
                if (d.Selected)
                { serverName = d.ServerNameText.text; }
            });

            selectMainServer(serverName);
        }

        /// <summary>
        /// 무작위 서버접속
        /// </summary>
        public void OnClickEvent_RandomServer()
        {
            // Reads no slot and goes straight into the lobby.
            JLogger.ColorWrite(eLogColor.GREEN, "무작위 서버 접속");
            Enter_MainLobby();
        }

        public async void Enter_MainLobby()
        {
            // Waits for the lobby window to open before this window closes.
            await JSingleton<JWindowManager>.Instance.OpenWindowAsync<JWindow_LobbyMain>();
            this.CloseWindow();
        }

        /// <summary>
        /// 주서버 선택 메서드
        /// </summary>
        void selectMainServer(string name)
        {
            // Matches by displayed name. Each match clears every main-server image, marks its own
            // and becomes MainGameServer.
            ServerSlot.ForEach(d => 
            {
                if(d.ServerNameText.text == name)
                {
                    ServerSlot.ForEach(s => s.MainServerImage.SetActive(false));
                    d.MainServerImage.SetActive(true);
                    MainServerNameText.text = name;
                    MainGameServer = d.gameObject;
                }
            });
        }


    }
}
