namespace Zensator.Game
{
    /// <summary>
    /// Kind of a stun sent to the other clients (SendStunValue).
    /// </summary>
    public enum eNetActionTypeType
    {
        STUN_2 = 2,
    }
}
