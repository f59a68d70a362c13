/*
 * A passive UDP peer bound to a remote endpoint under a parent peer; it starts only a send loop
 * and returns false after logging a socket failure.
 */
using UnityEngine;

using System.Net;
using System.Net.Sockets;


namespace Zensator.Network
{
	public class JNetUdpClient : JNetUdpPeer
	{
		public bool InitializeServerClient(JNetPeer parentPeer, IPEndPoint ipEndPoint)
		{
			try
			{
				ParentPeer = parentPeer;
				_ipEndPoint = ipEndPoint;
				this.InitializeNetChannelLoop(true, false);
				return true;
			}
			catch (SocketException se)
			{
				JLogger.WriteFormat(string.Format("IP Link Fail:{0}, {1}", ipEndPoint.ToString(), se.Message));
				return false;
			}
		}
	}
}
