namespace Zensator.Game.DreamCity
{
    /// <summary>
    /// How a plan tile group fills the cells between its start and end tile: an L-shaped line or the
    /// whole rectangle.
    /// </summary>
    public enum ePlanTileDrawingMethod
    {
        LineTo,
        Region,
    }
}
