namespace Zensator.Game
{
    /// <summary>
    /// Attack kinds of JAvatarActionScriptController.m_AttackHitType.
    /// </summary>
    public static class eAvatarDamageDefinition
    {
        public const int NORMAL = (int)eEVENT_ATTACK.EA_NORMAL;
    }
}
