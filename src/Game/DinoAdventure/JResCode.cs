namespace Zensator.Game.DinoAdventure
{
    /// <summary>
    /// Result codes of the field server's virtual content server replies. A reply's status is ""
    /// on success (callers treat anything else as an error); NotSupposted answers a method the
    /// server does not handle.
    /// </summary>
    public static class JResCode
    {
        public const string Ok = "";
        public const string NotSupposted = "NotSupported";
    }
}
