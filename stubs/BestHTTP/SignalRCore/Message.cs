// Stand-in for BestHTTP SignalRCore's Message: one SignalR hub protocol message. Outgoing calls
// carry their argument values; in received messages the arguments and the result are kept as JSON
// text until the handler's parameter types are known.
namespace BestHTTP.SignalRCore
{
    public class Message
    {
        public MessageTypes type;
        public string invocationId;
        public string target;
        public object[] arguments;
        public string[] argumentsJson;
        public string resultJson;
        public string error;
    }
}
