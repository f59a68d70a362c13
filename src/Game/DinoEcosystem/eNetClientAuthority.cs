namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// What the signed-in user may do.
	/// </summary>
	public enum eNetClientAuthority
	{
		Normal = 0,
	}
}
