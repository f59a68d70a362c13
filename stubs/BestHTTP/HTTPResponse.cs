// Stand-in for BestHTTP's HTTPResponse: status and body of a finished request. When the body was
// handed out through HTTPRequest.OnStreamingData it is not kept, and DataAsText is null.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        public int StatusCode { get; }

        /// <summary>The status line's reason phrase, e.g. "Not Found".</summary>
        public string Message { get; }

        /// <summary>2xx, or 304 Not Modified.</summary>
        public bool IsSuccess => (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304;

        internal byte[] Data { get; }

        public string DataAsText => Data == null ? null : Encoding.UTF8.GetString(Data);
    }
}
