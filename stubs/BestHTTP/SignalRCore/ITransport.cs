// Stand-in for BestHTTP SignalRCore's ITransport: the connection under a hub.
namespace BestHTTP.SignalRCore
{
    public interface ITransport
    {
        TransportTypes TransportType { get; }
    }
}
