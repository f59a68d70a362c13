namespace Zensator.Game.MetaCampus
{
    /// <summary>
    /// MetaCampus avatars, as indexes into DfBase.ToAvatarKey's key table: the two avatars the
    /// creation window offers (22000110, 22000120), then the colleagues from ColleagueStart
    /// (22000210 to 22000250) up to, but not including, Max.
    /// </summary>
    public enum eAvatarType
    {
        Warrior = 0,
        Girl = 1,
        ColleagueStart = 2,
        Max = 7,

        /// <summary>
        /// The warrior's character; it gets the 30003xxx skill set (McRoot.OnLoad_MyAvatar).
        /// </summary>
        Aki = Warrior,
    }
}
