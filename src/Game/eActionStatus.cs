namespace Zensator.Game
{
    /// <summary>
    /// Action status values for SetActionStatus(int): a grabbed avatar is in the damage state.
    /// </summary>
    public static class eActionStatus
    {
        public const int Catched = (int)eAvatarActionState.CAS_DAMAGE;
    }
}
