/*
 * Runs a TCP listener on a background task and wraps each accepted socket in a client peer made by
 * a replaceable factory. StartServer picks the factory and hands the accept loop to the thread
 * pool. Each accepted client shares the server's message dispatcher, has the server as its parent,
 * and starts its own send and receive loops. Changes to Connections and the start and connect
 * events are queued to the main thread. StopServer disconnects all clients and stops the listener,
 * and RemoveSubConnection raises the disconnect event only for clients still listed.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Zensator.Network
{
	/// <summary>
	/// TCP 소켓 서버 네트워크 컨넥션 객체 
	/// </summary>
	public class JNetTcpServer : JNetTcpPeer
	{
		/// <summary>
		/// Factory for accepted sockets; if it is still null when StartServer runs, it falls back
		/// to defaultMakeNetClient, so assign it beforehand to supply another client type.
		/// </summary>
		public MakeNetClientDelegate MakeNetClient { get; set; }

		public eNetServerState _server_state;

		public override string IpAddress
		{
			get
			{
				if(_tcp_listener == null) return "";
				return ((IPEndPoint)_tcp_listener.LocalEndpoint).Address.ToString();
			}
		}

		public int Port
		{
			get
			{
				if(_tcp_listener == null) return 0;
				return ((IPEndPoint)_tcp_listener.LocalEndpoint).Port;
			}
		}

		protected TcpListener _tcp_listener;

		public virtual void StartServer(int server_port)
		{
			if(_server_state == eNetServerState.Running) return;

            if (MakeNetClient == null)
                MakeNetClient = defaultMakeNetClient;

			var event_queue = MessageDispatcher;

			// The accept loop blocks, so it runs on a pool task and StartServer returns before the
			// port is open.
			Task.Run(() => {OpenTcpListenerAsync(server_port); });
		}

		public virtual void StopServer()
		{
			if(_server_state == eNetServerState.Stop) return;

			DisconnectAll();

            _server_state = eNetServerState.Stop;
			if(_tcp_listener != null) _tcp_listener.Stop();
            OnStopServer();

			JLogger.Write("[Server] Stop Complete.");
		}

        public override void Disconnect() => StopServer();
		public void OpenTcpListenerAsync(int server_port)
		{
			_tcp_listener = new TcpListener(IPAddress.Any, server_port);
			_tcp_listener.Start();
			_server_state = eNetServerState.Running;

			JScheduler.Instance.AddMainThreadCommand(() =>
			{
				OnStartServer();
				_server_state = eNetServerState.Running;
			});

			while(_server_state != eNetServerState.Stop)
			{
				// Blocks until a client connects, and the Stop state is checked only after each
				// accept returns.
				var net_client = _tcp_listener.AcceptTcpClient();

				var tcp_client = MakeNetClient(net_client);
				tcp_client.MessageDispatcher = this.MessageDispatcher;
                tcp_client.ParentPeer = this;
				// Send and receive loops start here on the accept thread, before the client is
				// added to Connections.
				tcp_client.InitializeNetChannelLoop(true, true);

				// Connections changes and connect events run on the main thread, like the start
				// event.
				JScheduler.Instance.AddMainThreadCommand(()=> 
				{
					Connections.Add(tcp_client);

					JLogger.Write("[Server] OnNetClientConnected:" + tcp_client.IpAddress);
                    JEventHandler.ExecuteEvent("OnNetClientConnected", tcp_client);
				});
			}
		}

		protected virtual JNetTcpClient defaultMakeNetClient(TcpClient net_client)
		{
			return new JNetTcpClient(net_client);
		}

		public virtual void OnStartServer()
		{
            JLogger.WriteFormat("[Server][Event] OnStartServer(Port:{0})", this.Port);
            JEventHandler.ExecuteEvent("OnServerStarted", this);
        }

		public virtual void OnStopServer()
		{
            JLogger.Write("[Server][Event] OnStopServer");
            JEventHandler.ExecuteEvent("OnServerStopped", this);
        }

		public override void RemoveSubConnection(JNetTcpClient net_client)
		{
			// Remove returns false for an unknown or already removed client, so the event fires at
			// most once per client.
			if(!Connections.Remove(net_client)) return;

			JLogger.Write("[Server] OnNetClientDisconnected:" + net_client.IpAddress);
            JEventHandler.ExecuteEvent("OnNetClientDisconnected", net_client);
        }

		public delegate JNetTcpClient MakeNetClientDelegate(TcpClient net_client);
	}
}
