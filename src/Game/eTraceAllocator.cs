namespace Zensator.Game
{
    /// <summary>
    /// What keeps a trace alive: None uses its Active flag, the others their live target (TraceControlInfo).
    /// </summary>
    public enum eTraceAllocator
    {
        None = 0,
        Attack,
    }
}
