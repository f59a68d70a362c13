namespace Zensator.Game
{
    /// <summary>
    /// Damage state an AI condition asks for (DamageState attribute); the values are those of
    /// eAvatarDamageState.
    /// </summary>
    public enum eActionScriptDamageType
    {
        C9A_ADT_NONE = eAvatarDamageState.NONE,
        Normal = eAvatarDamageState.NORMAL,
        Skill = eAvatarDamageState.SKILL,
        Pull = eAvatarDamageState.PULL,
        Catch = eAvatarDamageState.CATCH,
        Down = eAvatarDamageState.DOWN,
        Standup = eAvatarDamageState.STANDUP,
        KnockDown = eAvatarDamageState.KNOCKDOWN,
        Dead = eAvatarDamageState.DEAD,
        Defence_Push = eAvatarDamageState.DEFENCE_PUSH,
        Iced = eAvatarDamageState.ICED,
        Stun = eAvatarDamageState.STUN,
        Rigid = eAvatarDamageState.RIGID,
        WallStun = eAvatarDamageState.WALLSTUN,
    }
}
