namespace Zensator.Game.DreamFantasia
{
    /// <summary>
    /// Indexes DfBase.ToAvatarKey's key table: the two avatars the creation window offers
    /// (2200011x), then the colleagues (220002x0) that MakeDefaultGuards gives every new user,
    /// from ColleagueStart up to Max.
    /// </summary>
    public enum eAvatarType
    {
        Elvin = 0,
        Demiman = 1,
        // the second avatar, the one that gets the second set of skills (DfRoot.OnLoad_MyAvatar)
        Sumi = Demiman,
        ColleagueStart = 2,
        Max = 7,
    }
}
