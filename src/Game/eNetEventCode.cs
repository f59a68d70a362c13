namespace Zensator.Game
{
    /// <summary>
    /// Field messages an avatar controller sends, by their wire codes (JNetworkProtocol).
    /// </summary>
    public enum eNetEventCode
    {
        SyncTransform = JNetworkProtocol.Noti_Movement,
        SyncActionChart = JNetworkProtocol.Noti_PlayerAction,
    }
}
