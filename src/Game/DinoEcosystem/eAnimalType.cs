namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Kind of an animal row (MiddleCategory when LargeCategory is Animal); the code names none of them.
	/// </summary>
	public enum eAnimalType
	{
	}
}
