namespace Zensator.Game
{
    /// <summary>
    /// Action state an AI condition asks for (ActionState attribute); the values are the
    /// eAvatarActionState bits it is tested against.
    /// </summary>
    public enum eActionScriptActionChartType
    {
        Wait = eAvatarActionState.CAS_WAIT,
        Move = eAvatarActionState.CAS_MOVE,
        Attack = eAvatarActionState.CAS_ATTACK,
        Skill = eAvatarActionState.CAS_SKILL,
        Damage = eAvatarActionState.CAS_DAMAGE,
        Dead = eAvatarActionState.CAS_DEAD,
        Fly = eAvatarActionState.CAS_FLY,
        AttackNormal = eAvatarActionState.CAS_ATTACK_NORMAL,
        AttackRange = eAvatarActionState.CAS_ATTACK_RANGE,
        AttackHard3 = eAvatarActionState.CAS_ATTACK_HARD3,
        AttackHard2 = eAvatarActionState.CAS_ATTACK_HARD2,
        AttackHard1 = eAvatarActionState.CAS_ATTACK_HARD1,
        MoveLeft = eAvatarActionState.CAS_MOVE_LEFT,
        MoveRight = eAvatarActionState.CAS_MOVE_RIGHT,
        MoveForward = eAvatarActionState.CAS_MOVE_FORWARD,
        MoveBack = eAvatarActionState.CAS_MOVE_BACK,
    }
}
