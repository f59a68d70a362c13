namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Kind of a unit standing on the field.
	/// </summary>
	public enum eFieldUnitType
	{
		None = 0,
		Plant,
		Animal,
		Building,
		Max,
	}
}
