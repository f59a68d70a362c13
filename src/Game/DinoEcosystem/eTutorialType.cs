namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Tutorials, numbered without gaps from ControllDesc up to Max (DeTutorialManager walks the range).
	/// </summary>
	public enum eTutorialType
	{
		ControllDesc = 0,
		Max,
	}
}
