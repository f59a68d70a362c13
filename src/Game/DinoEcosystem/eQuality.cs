namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Quality choices of the settings window, taken from the top of the QualitySettings levels.
	/// </summary>
	public enum eQuality
	{
		Lower = 0,
		Normal,
		Higher,
	}
}
