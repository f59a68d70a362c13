namespace Zensator.Game
{
    /// <summary>
    /// Content kind of a talk message.
    /// </summary>
    public enum eTalkMessageType
    {
        Text = 0,
        Emoticon,
    }
}
