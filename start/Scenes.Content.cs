// Scenes of the content-server calls (see Scenes.cs).
using UnityEngine;
using Zensator;
using Zensator.Game;
using Zensator.Network;

namespace Start
{
    public static partial class Scenes
    {
        // The generic game client (JGameClientRoot) with the web content server and the TCP field server
        // (Multi_WebContent_TcpFieldServer), the content server being the in-process JVirtualContentServer: the player
        // signs up, logs in and walks the JGameNetClient calls, printing each reply as "[Content] Group/Action -> ...".
        static Component ContentClient(StartOptions options)
        {
            var root = ContentClientRoot();
            Host(host => ContentWalk.Run(root));
            return root;
        }

        // The content client's scene: a canvas for the HUD root, the quest system (login registers the missions through
        // it) and the client root with its settings; the content server it answers with (the generic one its Awake
        // installs, or one installed before it) then makes its test data (the user who logs in).
        public static JGameClientRoot ContentClientRoot()
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            new GameObject("QuestSystem").AddComponent<JQuestSystem>();
            var client = CreateRoot<JGameClientRoot>("ContentClient", root =>
            {
                root.ClientSetting.CanvasRoot = canvas;
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
                root.ContentServerSetting.UsingVirtualContentServer = true;
            });
            ((JVirtualContentServer)JBestWebRequest.CustomWebMessageHandler).InitializeTestNetDatas();
            return client;
        }
    }
}
