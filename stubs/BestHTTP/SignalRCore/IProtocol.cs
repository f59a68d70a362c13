// Stand-in for BestHTTP SignalRCore's IProtocol: how hub messages are written to and read from the
// transport's text frames.
using System;
using System.Collections.Generic;

namespace BestHTTP.SignalRCore
{
    public interface IProtocol
    {
        /// <summary>The protocol name sent in the handshake ("json").</summary>
        string Name { get; }

        string EncodeMessage(Message message);

        /// <summary>The messages of one received frame.</summary>
        List<Message> ParseMessages(string data);

        object ConvertTo(Type toType, string json);
    }
}
