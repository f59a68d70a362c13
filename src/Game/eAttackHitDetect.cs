namespace Zensator.Game
{
    /// <summary>
    /// What a projectile's hit test found (JProjectile).
    /// </summary>
    public enum eAttackHitDetect
    {
        None = 0,
        Hit_Avatar,
        Hit_Physics,
    }
}
