// Stand-in for BestHTTP's HTTPRequest (the BestHTTP package is not available here): the request is
// sent through System.Net.Http.HttpClient. As in BestHTTP, the finished callback and the streamed
// body fragments are delivered on the main thread (through the SynchronizationContext that was
// current when Send was called), in order, and the request works as a coroutine: it is an
// IEnumerator that keeps running until the finished callback has been delivered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    /// <summary>Receives one piece of a successful response body; returning true means it was used.</summary>
    public delegate bool OnStreamingDataDelegate(HTTPRequest request, HTTPResponse response, byte[] dataFragment, int dataFragmentLength);

    public class HTTPRequest : IEnumerator<HTTPRequest>
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        readonly Uri _uri;
        readonly HTTPMethods _method;
        readonly OnRequestFinishedDelegate _callback;
        readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        readonly Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        SynchronizationContext _context;

        public HTTPRequest(Uri uri, HTTPMethods methodType)
        {
            _uri = uri;
            _method = methodType;
        }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
        {
            _uri = uri;
            _method = HTTPMethods.Get;
            _callback = callback;
        }

        /// <summary>When set, the response body is handed out piece by piece and not kept.</summary>
        public OnStreamingDataDelegate OnStreamingData;

        /// <summary>Anything the caller wants to keep with the request.</summary>
        public object Tag { get; set; }

        /// <summary>The body as is; takes the place of the form fields.</summary>
        public byte[] RawData { get; set; }

        public HTTPRequestStates State { get; private set; } = HTTPRequestStates.Initial;

        /// <summary>A form field; the fields are sent url-encoded as the body.</summary>
        public void AddField(string fieldName, string value)
        {
            _fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        /// <summary>Sets a header, replacing an earlier value of the same name.</summary>
        public void SetHeader(string name, string value)
        {
            _headers[name] = value;
        }

        public HTTPRequest Send()
        {
            if (State != HTTPRequestStates.Initial)
                return this;

            State = HTTPRequestStates.Processing;
            _context = SynchronizationContext.Current;
            _ = ProcessAsync(streaming: OnStreamingData != null, finished: (state, response) =>
            {
                State = state;
                _callback?.Invoke(this, response);
            });
            return this;
        }

        /// <summary>Sends the request; the body text of a successful response, else it throws.</summary>
        public Task<string> GetAsStringAsync()
        {
            var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            State = HTTPRequestStates.Processing;
            _ = ProcessAsync(streaming: false, finished: (state, response) =>
            {
                State = state;
                if (state == HTTPRequestStates.Finished && response.IsSuccess)
                    tcs.SetResult(response.DataAsText);
                else if (response != null)
                    tcs.SetException(new HttpRequestException(
                        $"{_method} {_uri}: {response.StatusCode} {response.Message} {response.DataAsText}",
                        null, (System.Net.HttpStatusCode)response.StatusCode));
                else
                    tcs.SetException(new HttpRequestException($"{_method} {_uri}: {state}"));
            });
            return tcs.Task;
        }

        /// <summary>Runs on the main thread when a context was captured, else at once on the calling thread.</summary>
        void Dispatch(Action action)
        {
            if (_context != null)
                _context.Post(_ => action(), null);
            else
                action();
        }

        HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(_method.ToString().ToUpperInvariant()), _uri);

            if (RawData != null)
                message.Content = new ByteArrayContent(RawData);
            else if (_fields.Count > 0)
                message.Content = new FormUrlEncodedContent(_fields);

            foreach (var header in _headers)
            {
                if (message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    continue;
                // Content headers (Content-Type...) belong to the body; without a body they are dropped.
                if (message.Content != null)
                {
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        async Task ProcessAsync(bool streaming, Action<HTTPRequestStates, HTTPResponse> finished)
        {
            HTTPRequestStates state;
            HTTPResponse response = null;
            try
            {
                using (var message = BuildMessage())
                using (var reply = await _client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    int status = (int)reply.StatusCode;
                    var head = new HTTPResponse(status, reply.ReasonPhrase, null);
                    if (streaming && head.IsSuccess)
                    {
                        using (Stream body = await reply.Content.ReadAsStreamAsync().ConfigureAwait(false))
                        {
                            var buffer = new byte[64 * 1024];
                            int read;
                            while ((read = await body.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                            {
                                var fragment = new byte[read];
                                Buffer.BlockCopy(buffer, 0, fragment, 0, read);
                                Dispatch(() => OnStreamingData?.Invoke(this, head, fragment, fragment.Length));
                            }
                        }
                        response = head;
                    }
                    else
                    {
                        byte[] data = await reply.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        response = new HTTPResponse(status, reply.ReasonPhrase, data);
                    }
                }
                state = HTTPRequestStates.Finished;
            }
            catch (TaskCanceledException)
            {
                state = HTTPRequestStates.TimedOut;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning($"[HTTPRequest] {_method} {_uri}: {e.Message}");
                state = HTTPRequestStates.Error;
            }

            Dispatch(() => finished(state, response));
        }

        #region IEnumerator (yield/await the request until it is done)

        // A waiting coroutine yields null each frame.
        public HTTPRequest Current => null;

        object IEnumerator.Current => null;

        public bool MoveNext()
        {
            return State == HTTPRequestStates.Initial || State == HTTPRequestStates.Processing;
        }

        public void Reset()
        {
        }

        public void Dispose()
        {
        }

        #endregion
    }
}
