namespace Zensator.Game.DreamCity
{
    /// <summary>
    /// What a plan tile group zones its tiles for; the mayor window's building buttons pass the
    /// value as an int.
    /// </summary>
    public enum eTileAreaType
    {
        Road,
        Housing,
        Business,
        Factory,
    }
}
