namespace Zensator.Game
{
    /// <summary>
    /// State of a friend entry; a friend response sends 2 (Friend) to accept and 0 (None) to decline.
    /// </summary>
    public enum eUserFriendState
    {
        None = 0,
        NONE = None,
        Request = 1,
        Friend = 2,
    }
}
