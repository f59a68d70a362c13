namespace Zensator.Game
{
    /// <summary>
    /// Authority of a user account.
    /// </summary>
    public enum eUserAuthLevel
    {
        USER = 0,
    }
}
