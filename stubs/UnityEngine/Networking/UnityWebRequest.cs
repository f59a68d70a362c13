// Stand-in for UnityEngine.Networking.UnityWebRequest (the engine is not available here): the
// request is sent through System.Net.Http.HttpClient. As in the engine, the outcome (result, error,
// downloadHandler) is filled in on the main thread, through the SynchronizationContext that was
// current at SendWebRequest, at the moment the returned operation becomes done; a coroutine can
// yield that operation and an async method can await it.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError,
        }

        static readonly HttpClient _client = new HttpClient();

        readonly string _url;
        readonly string _method;
        readonly byte[] _body;
        readonly string _contentType;
        bool _sent;

        /// <summary>
        /// The stand-in's setting (no such member in the engine), as a hosts file would hold it: sites this machine reaches
        /// at another address. A URL that starts with a key is sent to the value in its place.
        /// </summary>
        public static readonly Dictionary<string, string> SiteAddresses = new Dictionary<string, string>();

        UnityWebRequest(string url, string method, byte[] body = null, string contentType = null)
        {
            foreach (var site in SiteAddresses)
                if (url != null && url.StartsWith(site.Key, StringComparison.Ordinal))
                    url = site.Value + url.Substring(site.Key.Length);
            _url = url;
            _method = method;
            _body = body;
            _contentType = contentType;
        }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public Result result { get; private set; } = Result.InProgress;

        /// <summary>Why the request failed; null on success.</summary>
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET");
        }

        /// <summary>postData is url-escaped and sent as an x-www-form-urlencoded body.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            byte[] body = Encoding.UTF8.GetBytes(WebUtility.UrlEncode(postData ?? ""));
            return new UnityWebRequest(uri, "POST", body, "application/x-www-form-urlencoded");
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var (body, contentType) = formData.Encode();
            return new UnityWebRequest(uri, "POST", body, contentType);
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var (body, contentType) = EncodeUrlForm(formFields);
            return new UnityWebRequest(uri, "POST", body, contentType);
        }

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            return Post(uri, multipartFormSections, null);
        }

        /// <param name="boundary">the multipart boundary; null makes a random one</param>
        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            var (body, contentType) = EncodeMultipart(multipartFormSections, boundary);
            return new UnityWebRequest(uri, "POST", body, contentType);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, "PUT", bodyData);
        }

        /// <summary>bodyData is sent as UTF-8.</summary>
        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return new UnityWebRequest(uri, "PUT", Encoding.UTF8.GetBytes(bodyData ?? ""));
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_sent)
                throw new InvalidOperationException("UnityWebRequest has already been sent; a request cannot be sent twice.");
            _sent = true;
            var operation = new UnityWebRequestAsyncOperation();
            _ = SendAsync(operation, SynchronizationContext.Current);
            return operation;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose releases the request and its
        /// handlers, after which the request should no longer be used.
        /// </summary>
        public void Dispose()
        {
        }

        async Task SendAsync(UnityWebRequestAsyncOperation operation, SynchronizationContext context)
        {
            Result outcome;
            string failure = null;
            byte[] data = null;
            try
            {
                using (var message = new HttpRequestMessage(new HttpMethod(_method), _url))
                {
                    if (_body != null)
                    {
                        message.Content = new ByteArrayContent(_body);
                        if (_contentType != null)
                            message.Content.Headers.TryAddWithoutValidation("Content-Type", _contentType);
                    }
                    using (var reply = await _client.SendAsync(message).ConfigureAwait(false))
                    {
                        data = await reply.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        int status = (int)reply.StatusCode;
                        if (status >= 400)
                        {
                            outcome = Result.ProtocolError;
                            failure = $"HTTP/1.1 {status} {reply.ReasonPhrase}";
                        }
                        else
                        {
                            outcome = Result.Success;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                outcome = Result.ConnectionError;
                // HttpClient reports its own timeout as a TaskCanceledException, and the shared
                // client keeps HttpClient's default 100-second timeout. So a slow request ends
                // here as ConnectionError with "Request timeout", while Unity applies no timeout
                // unless the request's timeout property is set.
                failure = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
            }

            void finish()
            {
                downloadHandler.SetData(data);
                result = outcome;
                error = failure;
                operation.Finish();
            }
            if (context != null)
                context.Post(_ => finish(), null);
            else
                finish();
        }

        internal static (byte[] body, string contentType) EncodeUrlForm(IEnumerable<KeyValuePair<string, string>> fields)
        {
            var sb = new StringBuilder();
            foreach (var field in fields)
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(WebUtility.UrlEncode(field.Key)).Append('=').Append(WebUtility.UrlEncode(field.Value ?? ""));
            }
            return (Encoding.UTF8.GetBytes(sb.ToString()), "application/x-www-form-urlencoded");
        }

        internal static (byte[] body, string contentType) EncodeMultipart(List<IMultipartFormSection> sections, byte[] boundary)
        {
            string mark = boundary != null ? Encoding.ASCII.GetString(boundary) : Guid.NewGuid().ToString("N");
            var body = new System.IO.MemoryStream();
            void write(string s)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(s);
                body.Write(bytes, 0, bytes.Length);
            }

            foreach (var section in sections)
            {
                write("--" + mark + "\r\n");
                write("Content-Disposition: form-data; name=\"" + section.sectionName + "\"");
                if (section.fileName != null)
                    write("; filename=\"" + section.fileName + "\"");
                write("\r\n");
                if (section.contentType != null)
                    write("Content-Type: " + section.contentType + "\r\n");
                write("\r\n");
                byte[] data = section.sectionData ?? new byte[0];
                body.Write(data, 0, data.Length);
                write("\r\n");
            }
            write("--" + mark + "--\r\n");
            return (body.ToArray(), "multipart/form-data; boundary=" + mark);
        }
    }
}
