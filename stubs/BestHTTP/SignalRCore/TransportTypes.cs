// Stand-in for BestHTTP SignalRCore's TransportTypes: the kind of connection a hub runs over.
namespace BestHTTP.SignalRCore
{
    public enum TransportTypes
    {
        WebSocket,
    }
}
