namespace Zensator.Game
{
    /// <summary>
    /// Sender kind of a talk message (no named value is used yet).
    /// </summary>
    public enum eTalkUserType
    {
    }
}
