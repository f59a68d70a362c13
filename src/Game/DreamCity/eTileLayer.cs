namespace Zensator.Game.DreamCity
{
    /// <summary>
    /// The background's tile layers, one DcFieldTileLayer each (DcBackground makes four, 0..3, and
    /// DcAssetManager.PlanTiles holds a buildable/unbuildable pair per layer).
    /// </summary>
    public enum eTileLayer
    {
        Area,
        Wire,
        Waterway,
    }
}
