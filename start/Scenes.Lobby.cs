// Scenes of the engine's game-room lobby and UDP jobs (see Scenes.cs).
using System;
using UnityEngine;
using UnityEngine.UI;
using Zensator;
using Zensator.Network;

namespace Start
{
    public static partial class Scenes
    {
        // A client of the engine's server (at --server-port) with the game-room lobby: the lobby windows' prefabs hold
        // their list-item prefabs and the maps to choose from; the player (LobbyWalk) logs in and uses the windows.
        static Component EngineLobby(StartOptions options)
        {
            var roomList = Prefab<JWindow_GameRoomList>();
            roomList._listitem_RoomPrefab = Prefab<JListItem_GameRoom>().gameObject;
            roomList._dropdownMapName.options.Add(new Dropdown.OptionData { text = "Map01" });
            roomList._dropdownMapName.options.Add(new Dropdown.OptionData { text = "Map02" });
            Prefab<JWindow_GameRoom>()._listItem_UserPrefab = Prefab<JListItem_GameRoomUser>().gameObject;

            var client = CreateRoot<JClientRoot>("EngineLobby", root =>
            {
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_TcpOneServer;
                if (options.ServerPort > 0) root.NetSetting.LoginServerPort = options.ServerPort;
            });
            client.gameObject.AddComponent<LobbyWalk>().Root = client;
            return client;
        }

        // A UDP server (JNetUdpListener on --port, else the engine's field server port) that answers each "udp_hello"
        // with a "udp_reply" through the peer the listener keeps for its sender.
        static Component UdpServer(StartOptions options)
        {
            var listener = new JNetUdpListener();
            listener.RegisterSimpleMessageHandler("udp_hello", (peer, reader) =>
            {
                var text = reader.ReadString();
                Console.WriteLine("[UdpServer] udp_hello from " + ((JNetUdpPeer)peer).IPEndPoint + ": " + text);
                peer.SendMessage(JNetMessage.MakeSimple("udp_reply", writer => writer.Write(text)));
            });
            listener.StartServer(options.Port > 0 ? options.Port : new JEngineRoot.NNetworkSetting().FieldServerPort);
            return CreateRoot<UdpPeerHost>("UdpServer", host => host.Peer = listener);
        }

        // A UDP client (JNetUdpClientConnector) of the UdpServer on 127.0.0.1 at --server-port: says hello (naming its own
        // address), prints the answer and quits.
        static Component UdpClient(StartOptions options)
        {
            var connector = new JNetUdpClientConnector();
            var client = CreateRoot<UdpPeerHost>("UdpClient", host => host.Peer = connector);
            connector.RegisterSimpleMessageHandler("udp_reply", (peer, reader) =>
            {
                var text = reader.ReadString();
                Console.WriteLine("[UdpClient] udp_reply: " + text);
                client.Received.Add(text);
                Application.Quit();
            });
            if (connector.ConnectTo("127.0.0.1", options.ServerPort > 0 ? options.ServerPort : new JEngineRoot.NNetworkSetting().FieldServerPort))
            {
                var hello = "hello from " + connector._udp_client.Client.LocalEndPoint;
                client.Hello = JNetMessage.MakeSimple("udp_hello", writer => writer.Write(hello));
            }
            return client;
        }

        // The prefab that JWindowManager (or a window's field) loads for a component class, so that the settings its
        // inspector would hold can be set on it.
        static T Prefab<T>() where T : Component
        {
            return Resources.Load<GameObject>(typeof(T).Name + ".prefab").GetComponent<T>();
        }
    }
}
