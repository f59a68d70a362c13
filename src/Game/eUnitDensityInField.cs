namespace Zensator.Game
{
    /// <summary>
    /// How full a field channel is (JGameBase.GetFieldSaturationState).
    /// </summary>
    public enum eUnitDensityInField
    {
        Low = 0,
        Normal,
        High,
        Full,
    }
}
