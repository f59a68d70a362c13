/*
 * An active UDP peer that connects its own socket to a numeric IP address and port, starts both
 * loops, and raises OnNetConnected on success.
 */
using UnityEngine;

using System.Net;
using System.Net.Sockets;


namespace Zensator.Network
{
	public class JNetUdpClientConnector : JNetUdpClient
	{
		public bool ConnectTo(string hostname, int port)
		{
			try
			{
				_udp_client = new UdpClient();
				_udp_client.Connect(IPAddress.Parse(hostname), port);
				InitializeNetChannelLoop(true, true);

				JEventHandler.ExecuteEvent("OnNetConnected", this);
				return true;
			}
			catch(SocketException se)
			{
				JLogger.WriteFormat(string.Format("Connect Fail:{0}, {1}", hostname, se.Message));
				return false;
			}
		}
	}
}
