// Stand-in for BestHTTP SignalRCore's MessageTypes: the "type" field of a SignalR hub protocol
// message. The handshake answer has no type field and reads as Handshake.
namespace BestHTTP.SignalRCore
{
    public enum MessageTypes
    {
        Handshake = 0,
        Invocation = 1,
        StreamItem = 2,
        Completion = 3,
        StreamInvocation = 4,
        CancelInvocation = 5,
        Ping = 6,
        Close = 7,
    }
}
