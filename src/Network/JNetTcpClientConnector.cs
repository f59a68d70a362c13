/*
 * Opens a TCP connection to a server and passes the new client to the base class's stream setup,
 * then reports success through an optional callback and a named event. On each Update, after the
 * base update, it retries the last attempted address if reconnection is on, the link is down, and
 * JTimer reports more elapsed time than ReconnectionTimeout since the previous attempt began.
 */
using System;
using System.Net.Sockets;

namespace Zensator.Network
{
    public class JNetTcpClientConnector : JNetTcpClient
    {
        public bool Reconnection { get; set; } = true;
        public float ReconnectionTimeout { get; set; } = 5.0f;

        /// <summary>
        /// Tick taken at the start of every attempt, whether it succeeds or not, so retries are
        /// spaced from the previous attempt.
        /// </summary>
        private long _network_connecting_timer = 0;
        private string _reconnect_server_ip = null;
        private int _reconnect_server_port = 0;

        public JNetTcpClientConnector() : base() {}

        public virtual bool Connect(string server_ip, int port, Action<int> fun_connected = null)
        {
            if (this.IsConnected())
            {
                return true;
            }

            try
            {
                _network_connecting_timer = JTimer.GetCurrentTick(false);
                // The address is stored before the socket is created, so Update retries even a
                // first attempt that failed.
                _reconnect_server_ip = server_ip;
                _reconnect_server_port = port;

                var client = new TcpClient(server_ip, port);
                if (client == null) {
                    return false;
                }

                RemotePort = port;

                InitializeNetStream(client);

                //
                // 연결 된 이후 이벤트 처리
                //
                fun_connected?.Invoke(1);
                JEventHandler.ExecuteEvent("OnNetConnected", this); // event to connector state

            }
            catch (SocketException e)
            {
                // Only SocketException is caught; the stored address stays set, so later Updates
                // keep retrying it.
                JLogger.WriteFormat("[TCP({0}:{1}] Server Connect Fail!!!-{2}",
                    server_ip, port, e.Message);
                return false;
            }

            return true;
        }

        public override void Update()
        {
            base.Update();
            if (Reconnection && !string.IsNullOrEmpty(_reconnect_server_ip))
            {
                periodic_connect_server();
            }
        }
        private void periodic_connect_server()
        {
            if (this.IsConnected()) {
                return;
            }
            
            if (JTimer.GetElaspedTime(_network_connecting_timer) > ReconnectionTimeout) {
                JLogger.Write("[ClientRecording] Try Connect.");
                Connect(_reconnect_server_ip, _reconnect_server_port);
            }
        }
    }
}
