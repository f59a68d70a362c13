namespace Zensator.Game.DreamCity
{
    /// <summary>
    /// A plan tile's progress: nothing planned, not buildable, an asset picked for it, being built,
    /// built.
    /// </summary>
    public enum ePlanTileState
    {
        Empty,
        Invalid,
        TileAssiged,
        Building,
        Complete,
    }
}
