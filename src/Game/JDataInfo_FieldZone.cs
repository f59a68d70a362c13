/*
 * Serializable JDataInfo subtype that declares no members of its own.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_FieldZone : JDataInfo
	{
	}
}
