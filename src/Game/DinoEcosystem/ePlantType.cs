namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Kind of a plant row (MiddleCategory when LargeCategory is Plant); the code names none of them.
	/// </summary>
	public enum ePlantType
	{
	}
}
