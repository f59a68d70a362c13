/*
 * Sends requests through JWebClient to JWebBase.BaseUrl plus a method name and parses the reply
 * with JWebBase.ParseWebResponse. The string-parameter overloads handle only GET and DELETE and
 * put the parameters in the URL. The object overloads handle only POST, PUT and PATCH and send the
 * object as JSON content. Any other method returns "WrongUse" without sending. The generic
 * overloads also parse the reply's data element as TResult.
 */
using System.Threading.Tasks;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using UnityEngine;
using UnityEngine.Networking;
using static ExtensionMethods;

namespace Zensator.Network
{
    public static class JWebRequest
    {
        public static async Task<string> SendWebMessage(eWebRequestMethod method_type, string method_name, params string[] parameters)
        {
            string url_format = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name, parameters);

            string request_message = "";

            switch (method_type)
            {
                case eWebRequestMethod.Get:
                    request_message = await JWebClient.GetStringAsync(url_format);
                    break;
                case eWebRequestMethod.Delete:
                    request_message = await JWebClient.DeleteStringAsync(url_format);
                    break;
                default:
                    // "WrongUse" is returned unparsed, so a caller cannot tell it apart from a
                    // server result with the same text.
                    return "WrongUse";
            }

            return JWebBase.ParseWebResponse(request_message);
        }

        public static async Task<string> SendWebMessage(eWebRequestMethod method_type, string method_name, object data)
        {
            string url_format = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name);

            string request_message = "";
            // The content is built before the method is checked, so data is serialized even when
            // the call ends with "WrongUse".
            StringContent json_data = JWebClient.MakeJsonContent(data);
            switch (method_type)
            {
                case eWebRequestMethod.Post:
                    request_message = await JWebClient.PostStringAsync(url_format, json_data);
                    break;
                case eWebRequestMethod.Put:
                    request_message = await JWebClient.PutStringAsync(url_format, json_data);
                    break;
                case eWebRequestMethod.Patch:
                    request_message = await JWebClient.PatchStringAsync(url_format, json_data);
                    break;
                default:
                    return "WrongUse";
            }

            return JWebBase.ParseWebResponse(request_message);
        }

        public static async Task<(string, TResult)> SendWebMessage<TResult>(eWebRequestMethod method_type, string method_name, params string[] parameters)
        {
            string url_format = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name, parameters);

            string request_message = "";
            switch (method_type)
            {
                case eWebRequestMethod.Get:
                    request_message = await JWebClient.GetStringAsync(url_format);
                    break;
                case eWebRequestMethod.Delete:
                    request_message = await JWebClient.DeleteStringAsync(url_format);
                    break;
                default:
                    // An unsupported method pairs "WrongUse" with the default TResult.
                    return ("WrongUse", default);
            }

            return JWebBase.ParseWebResponse<TResult>(request_message);
        }

        public static async Task<(string, TResult)> SendWebMessage<TResult>(eWebRequestMethod method_type, string method_name, object data)
        {
            string url_format = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name);

            // The object overloads put nothing in the URL beyond the method name; all data travels
            // in the JSON body.
            StringContent json_data = JWebClient.MakeJsonContent(data);

            string request_message = "";
            switch (method_type)
            {
                case eWebRequestMethod.Post:
                    request_message = await JWebClient.PostStringAsync(url_format, json_data);
                    break;
                case eWebRequestMethod.Put:
                    request_message = await JWebClient.PutStringAsync(url_format, json_data);
                    break;
                case eWebRequestMethod.Patch:
                    request_message = await JWebClient.PatchStringAsync(url_format, json_data);
                    break;
                default:
                    return ("WrongUse", default);
            }

            return JWebBase.ParseWebResponse<TResult>(request_message);
        }
    }
}
