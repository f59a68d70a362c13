// Stand-in for BestHTTP SignalRCore's IEncoder: turns the values of hub calls into JSON text and
// back, for the JSON hub protocol.
using System;

namespace BestHTTP.SignalRCore
{
    public interface IEncoder
    {
        string EncodeAsText(object value);

        object DecodeAs(string json, Type toType);
    }
}
