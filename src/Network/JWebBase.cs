/*
 * Holds the shared BaseUrl and the two helpers every request class uses: MakeUrl builds request
 * URLs, and ParseWebResponse reads replies shaped as a JSON array of a result string and an
 * optional data element.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using UnityEngine;
using UnityEngine.Networking;
using static ExtensionMethods;

namespace Zensator.Network
{
    public static class JWebBase
    {
        public static string BaseUrl { get; set; } = "http://127.0.0.1/api";

        static JWebBase()
        {

        }

        public static string MakeUrl(string base_url, string method_name, params string[] segments)
        {
            string url = base_url + "/" + method_name;

            if (!segments.IsNullOrEmpty())
            {
                if (segments.Length == 1)
                {
                    url = url + "/" + segments[0];
                }
                else
                {
                    url += "?";
                    for (int i = 0; i < segments.Length; i += 2)
                    {
                        if (i > 0)
                        {
                            url += "&";
                        }
                        url += string.Format("{0}={1}", Uri.EscapeDataString(segments[i]), Uri.EscapeDataString(segments[i + 1]));
                    }
                }
            }

            return url;
        }

        public class WebJsonResponse<T>
        {
            public string Result { get; set; }
            public T Data { get; set; }
        }

        public static string ParseWebResponse(string request)
        {
            var jsonResponses = JUtil.FromJson<object[]>(request);
            // Yields null when the first element is not a string.
            return jsonResponses[0] as string;
        }

        /// <summary>
        /// An empty reply gives ("", default). Any exception, including malformed JSON, is turned
        /// into (message, default) and not thrown. The data element is turned back into text with
        /// ToString and parsed again as T.
        /// </summary>
        public static (string, T) ParseWebResponse<T>(string response)
        {
            string result;
            T data;

            try
            {
                if (response.IsEmpty())
                {
                    return ("", default);
                }

                var jsonResponses = JUtil.FromJson<object[]>(response);

                result = jsonResponses[0] as string;

                if (jsonResponses.Length > 1)
                {
                    data = JUtil.FromJson<T>(jsonResponses[1].ToString());
                }
                else
                {
                    data = default;
                }
            }
            catch (Exception e)
            {
                result = e.Message;
                data = default;
            }

            return (result, data);
        }
    }
}
