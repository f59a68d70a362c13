namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Rule tiles of DeAssetManager.RuleTiles, indexed by this value.
	/// </summary>
	public enum eRuleTile
	{
		Land = 0,
		Max,
	}
}
