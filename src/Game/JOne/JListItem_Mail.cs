using UnityEngine;
using UnityEngine.UI;

using Zensator.Net.Protocol;
using Zensator.Net.Protocol.ContentServer.Mail;

namespace Zensator.Game.JOne
{
	/// <summary>
	/// List item with no members of its own.
	/// </summary>
	public class JListItem_Mail : JListItem_base
	{
	}
}
