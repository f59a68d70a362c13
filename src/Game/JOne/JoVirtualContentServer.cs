using UnityEngine;

namespace Zensator.Game.JOne
{
	public class JoVirtualContentServer : JVirtualContentServer
	{
		//디버그코드가 있으니 변경하지 마세요
		public JoVirtualContentServer()
		{
			// Test net data is built when the object is constructed, before any request is
			// handled.
			InitializeTestNetDatas();
		}

	}
}
