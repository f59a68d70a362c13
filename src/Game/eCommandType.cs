namespace Zensator.Game
{
    /// <summary>
    /// What changed, for the stat-panel refresh event.
    /// </summary>
    public enum eCommandType
    {
        COMMAND_ABNORMAL = 1,
    }
}
