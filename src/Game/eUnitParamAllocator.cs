namespace Zensator.Game
{
    /// <summary>
    /// Source of a runtime stat modifier (JAvatarStatus.UpdateParam).
    /// </summary>
    public enum eUnitParamAllocator
    {
        None = 0,
        Item,
        Passive,
        Active,
    }
}
