namespace Zensator.Game
{
    /// <summary>
    /// Key bits an AI branch input can name (the JInputCheck bits).
    /// </summary>
    public enum eKeyStateMask : long
    {
        JUMP = JInputCheck.SPACE,
    }
}
