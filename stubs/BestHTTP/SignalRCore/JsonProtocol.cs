// Stand-in for BestHTTP SignalRCore's JsonProtocol: the SignalR JSON hub protocol. Each message is
// a JSON object ended by the record separator 0x1E; the arguments (as one array) and the values
// received go through the encoder.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace BestHTTP.SignalRCore
{
    public class JsonProtocol : IProtocol
    {
        public const char Separator = (char)0x1E;

        readonly IEncoder _encoder;

        public JsonProtocol(IEncoder encoder)
        {
            _encoder = encoder;
        }

        public string Name => "json";

        public string EncodeMessage(Message message)
        {
            var sb = new StringBuilder();
            sb.Append("{\"type\":").Append((int)message.type);
            if (message.invocationId != null)
                sb.Append(",\"invocationId\":").Append(JsonSerializer.Serialize(message.invocationId));
            if (message.target != null)
                sb.Append(",\"target\":").Append(JsonSerializer.Serialize(message.target));
            if (message.arguments != null)
                sb.Append(",\"arguments\":").Append(_encoder.EncodeAsText(message.arguments));
            sb.Append('}').Append(Separator);
            return sb.ToString();
        }

        public List<Message> ParseMessages(string data)
        {
            var messages = new List<Message>();
            foreach (string record in data.Split(Separator))
            {
                if (record.Length == 0)
                    continue;

                using (JsonDocument doc = JsonDocument.Parse(record))
                {
                    JsonElement root = doc.RootElement;
                    var message = new Message();
                    if (root.TryGetProperty("type", out JsonElement type))
                        message.type = (MessageTypes)type.GetInt32();
                    if (root.TryGetProperty("invocationId", out JsonElement id) && id.ValueKind == JsonValueKind.String)
                        message.invocationId = id.GetString();
                    if (root.TryGetProperty("target", out JsonElement target) && target.ValueKind == JsonValueKind.String)
                        message.target = target.GetString();
                    if (root.TryGetProperty("arguments", out JsonElement arguments) && arguments.ValueKind == JsonValueKind.Array)
                    {
                        var texts = new List<string>();
                        foreach (JsonElement argument in arguments.EnumerateArray())
                            texts.Add(argument.GetRawText());
                        message.argumentsJson = texts.ToArray();
                    }
                    if (root.TryGetProperty("result", out JsonElement result))
                        message.resultJson = result.GetRawText();
                    if (root.TryGetProperty("error", out JsonElement error) && error.ValueKind == JsonValueKind.String)
                        message.error = error.GetString();
                    // Only type, invocationId, target, arguments, result and error are read in
                    // this stub, so the "item" value of a StreamItem message is dropped and
                    // streamed values never reach a handler, whereas BestHTTP's JSON protocol
                    // reads "item" into the message.
                    messages.Add(message);
                }
            }
            return messages;
        }

        /// <summary>A JSON value as toType; a missing value or null gives toType's default.</summary>
        public object ConvertTo(Type toType, string json)
        {
            if (json == null || json == "null")
                return toType.IsValueType ? Activator.CreateInstance(toType) : null;
            return _encoder.DecodeAs(json, toType);
        }
    }
}
