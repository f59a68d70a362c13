// Stand-in for BestHTTP SignalRCore's LitJsonEncoder: the JSON encoder backed by LitJson.
using System;
using LitJson;

namespace BestHTTP.SignalRCore.Encoders
{
    public class LitJsonEncoder : IEncoder
    {
        public string EncodeAsText(object value)
        {
            return JsonMapper.ToJson(value);
        }

        public object DecodeAs(string json, Type toType)
        {
            return JsonMapper.ToObject(json, toType);
        }
    }
}
