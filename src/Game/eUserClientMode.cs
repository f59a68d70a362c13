namespace Zensator.Game
{
    /// <summary>
    /// How the client runs (JUserSetting.m_ClientMode, 0 for a player).
    /// </summary>
    public enum eUserClientMode
    {
        Editor = 1,
    }
}
