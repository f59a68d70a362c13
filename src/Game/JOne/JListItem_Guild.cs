using UnityEngine;
using UnityEngine.UI;
using Zensator.Net.Protocol.ContentServer.Guild;

namespace Zensator.Game.JOne
{
	/// <summary>
	/// List item with no members of its own.
	/// </summary>
	public class JListItem_Guild : JListItem_base
	{
	}

}
