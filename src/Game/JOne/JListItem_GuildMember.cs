using UnityEngine;
using UnityEngine.UI;

using Zensator.Net.Protocol;
using Zensator.Net.Protocol.ContentServer.Guild;
using Zensator.GameMasterParams;

namespace Zensator.Game.JOne
{
	/// <summary>
	/// List item with no members of its own.
	/// </summary>
	public class JListItem_GuildMember : JListItem_base
	{
	}
}
