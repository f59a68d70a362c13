namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Weather a climate row sets (MiddleCategory when LargeCategory is Climate).
	/// </summary>
	public enum eClimateType
	{
		SunRise = 0,
		Rain,
		Snow,
	}
}
