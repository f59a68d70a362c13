namespace Zensator.Game
{
    /// <summary>
    /// Transform a movement sequence step changes (no named value is used yet).
    /// </summary>
    public enum eTransformType
    {
    }
}
