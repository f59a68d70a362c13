// Scenes of the content-server calls (see Scenes.cs).
using System;
using System.Linq;
using System.Threading.Tasks;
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
            var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            new GameObject("QuestSystem").AddComponent<JQuestSystem>();
            var root = CreateRoot<JGameClientRoot>("ContentClient", root =>
            {
                root.ClientSetting.CanvasRoot = canvas;
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
                root.ContentServerSetting.UsingVirtualContentServer = true;
            });
            Host(host => ContentWalk.Run(root));
            return root;
        }
    }
}
