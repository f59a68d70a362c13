/*
 * Wraps the five HTTP verbs as one-line calls that each build an HttpRequestMessage and pass it to
 * sendAsync. sendAsync sends it on the one static HttpClient and returns the reply body as a
 * string. MakeJsonContent turns an object into UTF-8 JSON content for the Post, Put and Patch
 * calls.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Zensator.Network
{
    /// <summary>
    /// REST calls on one shared HttpClient. Each returns the reply body whatever the status code
    /// (the content server puts its result in the body); a failed connection throws
    /// HttpRequestException.
    /// </summary>
    public static class JWebClient
    {
        /// <summary>
        /// A single client serves every call; HttpClient allows SendAsync to run concurrently from
        /// several threads.
        /// </summary>
        static readonly HttpClient _http_client = new HttpClient();

        public static Task<string> GetStringAsync(string url)
        {
            return sendAsync(new HttpRequestMessage(HttpMethod.Get, url));
        }

        public static Task<string> DeleteStringAsync(string url)
        {
            return sendAsync(new HttpRequestMessage(HttpMethod.Delete, url));
        }

        public static Task<string> PostStringAsync(string url, HttpContent content)
        {
            return sendAsync(new HttpRequestMessage(HttpMethod.Post, url) { Content = content });
        }

        public static Task<string> PutStringAsync(string url, HttpContent content)
        {
            return sendAsync(new HttpRequestMessage(HttpMethod.Put, url) { Content = content });
        }

        public static Task<string> PatchStringAsync(string url, HttpContent content)
        {
            return sendAsync(new HttpRequestMessage(HttpMethod.Patch, url) { Content = content });
        }

        public static StringContent MakeJsonContent(object data)
        {
            return new StringContent(JUtil.ToJson(data), Encoding.UTF8, "application/json");
        }

        static async Task<string> sendAsync(HttpRequestMessage request)
        {
            // Disposing the request also disposes its content, so a content object passed in is
            // used for one call only.
            using (request)
            using (var response = await _http_client.SendAsync(request))
            {
                return await response.Content.ReadAsStringAsync();
            }
        }
    }
}
