// Stand-in for BestHTTP SignalRCore's TransportEvents: what HubConnection.OnTransportEvent reports
// about the transport.
namespace BestHTTP.SignalRCore
{
    public enum TransportEvents
    {
        SelectedToConnect,
        FailedToConnect,
        Connected,
        ClosedWithError,
        Closed,
    }
}
