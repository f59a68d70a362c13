namespace Zensator.Game
{
    /// <summary>
    /// How many times a C9 message is sent.
    /// </summary>
    public enum eG9_MESSAGE_COUNT_TYPE
    {
        G9_2TIMES = 2,
    }
}
