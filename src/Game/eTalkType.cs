namespace Zensator.Game
{
    /// <summary>
    /// Chat channel of a talk message.
    /// </summary>
    public enum eTalkType
    {
        Field = 0,
        Channel,
        Whisper,
        Friend,
        Guild,
        System,
    }
}
