namespace Zensator.Game.DreamCity
{
    /// <summary>
    /// The character picked in the lobby (OnClickSelectCharacter passes 0..3); None lies outside the
    /// picks so that the first one counts as a pick.
    /// </summary>
    public enum eUserCharacter
    {
        None = -1,
        Character1 = 0,
        Character2,
        Character3,
        Character4,
    }
}
