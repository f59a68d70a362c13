namespace Zensator.Game.MetaCampus
{
    /// <summary>
    /// Kinds of chat line that McWindow_Talk colours apart, as values of JNetData_Chat.ChatType (an
    /// int, 0 for an ordinary line), so they are int constants rather than an enum.
    /// </summary>
    public static class eChatTalkType
    {
        public const int Notice = 3;
        public const int Shout = 4;
    }
}
