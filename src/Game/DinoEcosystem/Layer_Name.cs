namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Names of the physics layers the code looks up.
	/// </summary>
	public static class Layer_Name
	{
		// Units that answer a tap (DeInputSystem raycasts this layer only).
		public const string Touch = "Touch";
	}
}
