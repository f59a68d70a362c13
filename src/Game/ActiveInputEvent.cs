namespace Zensator.Game
{
    /// <summary>
    /// An input event that is active on the player controller (element of its active input
    /// list). The controller only keeps the list; nothing reads members of an entry.
    /// </summary>
    public class ActiveInputEvent
    {
    }
}
