namespace Zensator.Game
{
    /// <summary>
    /// Kind of a skill: the SkillType row's LargeCategory.
    /// </summary>
    public enum eSkillType
    {
        Action = 1,
        Passive,
        OnOff,
        Stance,
        UseImmediate,
        UseDelay,
        Buff,
        Dash,
        JumpAttack,
        Guild,
    }
}
