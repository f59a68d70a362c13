namespace Zensator.Game
{
    /// <summary>
    /// Attack types of a C9 actor (the m_iActionAttackType of a damage message).
    /// </summary>
    public static class C9ActorAttack
    {
        public const int eC9_ATTACK_NONE = 0;
    }
}
