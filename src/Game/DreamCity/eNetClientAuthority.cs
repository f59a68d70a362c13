namespace Zensator.Game.DreamCity
{
    /// <summary>
    /// What the logged-in client may do; Admin also sees the room list's remove button.
    /// </summary>
    public enum eNetClientAuthority
    {
        Normal,
        Admin,
    }
}
