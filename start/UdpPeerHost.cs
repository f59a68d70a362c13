// The host's part for the UDP pair (UdpServer, UdpClient): no root of the engine owns a UDP peer, so this component
// holds one, runs the messages it received on the frame loop (JNetPeer.Update) and closes it with the scene. A client
// says Hello once a second (a datagram may be lost) until an answer has come.
using System.Collections.Generic;
using UnityEngine;
using Zensator.Network;

namespace Start
{
    public class UdpPeerHost : MonoBehaviour
    {
        public JNetUdpPeer Peer;
        public JNetMessage Hello;

        /// <summary>
        /// The texts of the answers received.
        /// </summary>
        public readonly List<string> Received = new List<string>();

        float _nextHello;

        void Update()
        {
            Peer.Update();
            if (Hello != null && Received.Count == 0 && Time.time >= _nextHello)
            {
                Peer.SendMessage(Hello);
                _nextHello = Time.time + 1f;
            }
        }

        void OnDestroy()
        {
            if (Peer is JNetUdpListener listener) listener.StopServer();
            else Peer.Disconnect();
        }
    }
}
