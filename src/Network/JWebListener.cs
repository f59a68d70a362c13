/*
 * Runs an HttpListener on a port for every host name and serves each request on its own task. POST
 * requests go to ReadDataPost and all others to ReadDataGet. Both are virtual and answer OK unless
 * a subclass overrides them. The reply body is always the name of the returned status code.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using static ExtensionMethods;

namespace Zensator.Network
{
    public class JWebListener
    {
        protected HttpListener _http_listener;
        public bool StartHttpListener(int port)
        {
            _http_listener = new HttpListener();
            // Start throws HttpListenerException when the prefix cannot be registered, for example
            // without rights or when the port is taken. The error is logged and false is returned,
            // with no loop started.
            _http_listener.Prefixes.Add(string.Format("http://*:{0}/", port));
            try
            {
                // A process-wide setting that limits outgoing HttpWebRequest connections per
                // endpoint. It does not affect the listener.
                ServicePointManager.DefaultConnectionLimit = 30;
                _http_listener.Start();
            }
            catch (HttpListenerException e)
            {
                JLogger.Write("Server Start Fail.");
                JLogger.Write("Please check administrator rights or port numbers.");
                JLogger.Write(e.ToString());
                return false;
            }
            Task.Run(() =>
            {
                // The loop never exits. GetContext blocks until the next request, and each request
                // runs on its own task so a slow handler does not stop new ones being accepted.
                while (true)
                {
                    var ctx = _http_listener.GetContext();
                    Task.Run(async () =>
                    {
                        HttpStatusCode status_code;
                        // Every method other than POST, including PUT and DELETE, is handled as
                        // GET. A handler that throws is logged and answered 500.
                        try
                        {
                            if (ctx.Request.HttpMethod == "POST")
                            {
                                status_code = await ReadDataPost(ctx);
                            }
                            else
                            {
                                status_code = ReadDataGet(ctx);
                            }
                        }
                        catch (Exception e)
                        {
                            JLogger.Write("{0}", e);
                            status_code = HttpStatusCode.InternalServerError;
                        }
                        // The body is the enum name, such as "OK" or "InternalServerError". Its
                        // length is set before writing.
                        byte[] buffer = Encoding.UTF8.GetBytes(status_code.ToString());
                        ctx.Response.StatusCode = (int)status_code;
                        ctx.Response.ContentEncoding = Encoding.UTF8;
                        ctx.Response.ContentLength64 = buffer.Length;
                        ctx.Response.OutputStream.Write(buffer, 0, buffer.Length);
                        ctx.Response.OutputStream.Close();
                        ctx.Response.Close();
                    });
                }
            });

            return true;
        }

        protected virtual HttpStatusCode ReadDataGet(HttpListenerContext ctx)
        {
            return HttpStatusCode.OK;
        }

        protected virtual async Task<HttpStatusCode> ReadDataPost(HttpListenerContext ctx)
        {
            return await Task.Run(() =>
            {
                return HttpStatusCode.OK;
            });
        }

        /// <summary>
        /// An attribute carrying a single Name string given at construction.
        /// </summary>
        public class Document : Attribute
        {
            public string Name;
            public Document(string s)
            {
                Name = s;
            }
        }
    }
}
