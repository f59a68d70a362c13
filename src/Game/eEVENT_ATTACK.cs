namespace Zensator.Game
{
    /// <summary>
    /// Kind of the attack being processed (JAvatarActionScriptController.m_AttackHitType).
    /// </summary>
    public enum eEVENT_ATTACK
    {
        EA_NORMAL = 0,
    }
}
