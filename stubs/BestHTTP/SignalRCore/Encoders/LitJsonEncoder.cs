// Stand-in for BestHTTP SignalRCore's LitJsonEncoder: the JSON encoder backed by LitJson. LitJson
// reads and writes only objects and arrays at the top level, so a single value is read as the one
// element of an array.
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
            var array = (Array)JsonMapper.ToObject("[" + json + "]", toType.MakeArrayType());
            return array.GetValue(0);
        }
    }
}
