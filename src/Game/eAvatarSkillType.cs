namespace Zensator.Game
{
    /// <summary>
    /// Skill kind of an attack frame event (JActionFrameEventAttackNormal.SkillType).
    /// </summary>
    public static class eAvatarSkillType
    {
        public const int Normal = 0;
    }
}
