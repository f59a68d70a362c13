namespace Zensator.Game
{
    /// <summary>
    /// Action status values for SetActionStatus(int): a stunned avatar is in the damage state.
    /// </summary>
    public static class eAvatarActionStatus
    {
        public const int Stun = (int)eAvatarActionState.CAS_DAMAGE;
    }
}
