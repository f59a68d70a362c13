/*
 * Sends requests with UnityWebRequest to JWebBase.BaseUrl plus a method name and returns the reply
 * text, raw or parsed through JWebBase.ParseWebResponse. One family takes string parameters and
 * puts them in the URL. Another picks the body from the runtime type of an object argument.
 * SendWebRequest is the shared step that turns a connection error into a null handler.
 * SendFileAsync stands apart: it uses HttpWebRequest to send a hand-built multipart/form-data body
 * to a full URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using static ExtensionMethods;

namespace Zensator.Network
{
    public class JUnityWebRequest
    {
        /// <summary>
        /// Describes one file part. Name goes into the filename field and ContentType into the part
        /// header. The content comes from Stream if it is set, otherwise from the file at FilePath.
        /// </summary>
        public class NFormFile
        {
            public string Name { get; set; }
            public string ContentType { get; set; }
            public string FilePath { get; set; }
            public Stream Stream { get; set; }
        }
        /// <summary>
        /// Only ConnectionError counts as failure. Protocol and data-processing errors still return
        /// the handler, so callers receive the server's error body as text.
        /// </summary>
        public async static Task<DownloadHandler> SendWebRequest(UnityWebRequest req)
        {
            await req.SendWebRequest();

            if (req.result == UnityWebRequest.Result.ConnectionError)
            {
                JLogger.WriteError(req.error);
                return null;
            }
            else
            {
                return req.downloadHandler;
            }
        }

        /// <summary>
        /// Parameters always go into the URL through MakeUrl. POST also sends the first parameter
        /// as the body: ("login", "a") posts "a" to BaseUrl/login/a.
        /// </summary>
        public async static Task<string> SendWebMessageText(eWebRequestMethod method_type, string method_name, params string[] parameters)
        {
            string url_format = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name, parameters);

            UnityWebRequest req = null;
            switch (method_type)
            {
                case eWebRequestMethod.Get:
                    req = UnityWebRequest.Get(url_format);
                    break;
                case eWebRequestMethod.Post:
                    req = UnityWebRequest.Post(url_format, parameters.Length > 0 ? parameters[0] : "");
                    break;
                default:
                    // Any other method returns an empty string without sending.
                    return "";
            }

            var response = await SendWebRequest(req);
            if (response != null)
            {
                return response.text;
            }

            return "";
        }

        public async static Task<string> SendWebMessage(eWebRequestMethod method_type, string method_name, params string[] parameters)
        {
            string response = await SendWebMessageText(method_type, method_name, parameters);
            return JWebBase.ParseWebResponse(response);
        }
        public async static Task<(string, TResult)> SendWebMessage<TResult>(eWebRequestMethod method_type, string method_name, params string[] parameters)
        {
            string response = await SendWebMessageText(method_type, method_name, parameters);
            return JWebBase.ParseWebResponse<TResult>(response);
        }

        /// <summary>
        /// The URL carries only the method name. The body depends on the runtime type of data1: GET
        /// ignores it; POST takes a Dictionary&lt;string,string&gt; form or a
        /// List&lt;IMultipartFormSection&gt;; PUT takes a string or a byte[]. Any other type leaves
        /// req null, and "" is returned unsent.
        /// </summary>
        public async static Task<string> SendWebMessageText(eWebRequestMethod method_type, string method_name, object data1, object data2 = null)
        {
            string url_format = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name);

            UnityWebRequest req = null;

            switch (method_type)
            {
                case eWebRequestMethod.Get:
                    req = UnityWebRequest.Get(url_format);
                    break;
                case eWebRequestMethod.Post:
                    var formData = data1 as Dictionary<string, string>;
                    var formFileData = data1 as List<IMultipartFormSection>;
                    // data2 is used only together with a section list, where Unity takes it as the
                    // multipart boundary.
                    var formFileBytes = data2 as byte[];

                    if (formData != null)
                    {
                        req = UnityWebRequest.Post(url_format, formData);
                    }
                    else if (formFileData != null && formFileBytes != null)
                    {
                        req = UnityWebRequest.Post(url_format, formFileData, formFileBytes);
                    }
                    else if (formFileData != null)
                    {
                        req = UnityWebRequest.Post(url_format, formFileData);
                    }
                    break;
                case eWebRequestMethod.Put:
                    var binaryData = data1 as byte[];
                    var textData = data1 as string;

                    if (textData != null)
                    {
                        req = UnityWebRequest.Put(url_format, textData);
                    }
                    else if (binaryData != null)
                    {
                        req = UnityWebRequest.Put(url_format, binaryData);
                    }
                    break;
                default:
                    return "";
            }

            if (req == null)
            {
                return "";
            }

            var response = await SendWebRequest(req);
            if (response != null){
                return response.text;
            }

            return "";
        }

        public async static Task<string> SendWebMessage(eWebRequestMethod method_type, string method_name, object data1, object data2 = null)
        {
            string response = await SendWebMessageText(method_type, method_name, data1, data2);
            return JWebBase.ParseWebResponse(response);
        }

        public async static Task<(string, TResult)> SendWebMessage<TResult>(eWebRequestMethod method_type, string method_name, object data1, object data2 = null)
        {
            string response = await SendWebMessageText(method_type, method_name, data1, data2);
            return JWebBase.ParseWebResponse<TResult>(response);
        }

        /// <summary>
        /// Each parameter becomes one part, preceded by CRLF, "--" and the boundary. A closing
        /// "--boundary--" ends the body. File parts are copied in 1 MB chunks. The url is used as
        /// given, without BaseUrl.
        /// </summary>
        public async static Task<string> SendFileAsync(
            string url,
            Dictionary<string, object> parameters)
        {
            // The boundary is built from the current tick count in hex, so it changes from call to
            // call.
            string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
            byte[] boundaryBytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.Method = "POST";
            request.KeepAlive = true;
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;

            // With null or empty parameters nothing is written, and the request goes out with no
            // body.
            if (parameters != null && parameters.Count > 0)
            {
                using (Stream requestStream = request.GetRequestStream())
                {
                    foreach (KeyValuePair<string, object> pair in parameters)
                    {
                        await requestStream.WriteAsync(boundaryBytes, 0, boundaryBytes.Length);

                        if (pair.Value is NFormFile)
                        {
                            NFormFile file = pair.Value as NFormFile;

                            string headerTemplate =
                                $"Content-Disposition: form-data; name=\"{pair.Key}\"; filename=\"{file.Name}\"\r\nContent-Type: {file.ContentType}\r\n\r\n";

                            byte[] headerbytes = Encoding.UTF8.GetBytes(headerTemplate);
                            await requestStream.WriteAsync(headerbytes, 0, headerbytes.Length);

                            byte[] buffer = new byte[1024 * 1024];

                            // Stream wins over FilePath when both are set. It is read from its
                            // current position and is not disposed here.
                            if (file.Stream == null)
                            {
                                int byteRead = 0;
                                using (var fs = File.OpenRead(file.FilePath))
                                {
                                    while ((byteRead = await fs.ReadAsync(buffer, 0, buffer.Length)) != 0)
                                    {
                                        await requestStream.WriteAsync(buffer, 0, byteRead);
                                    }
                                    fs.Close();
                                }
                            }
                            else
                            {
                                int byteRead = 0;
                                while ((byteRead = await file.Stream.ReadAsync(buffer, 0, buffer.Length)) != 0)
                                {
                                    await requestStream.WriteAsync(buffer, 0, byteRead);
                                }
                            }
                        }
                        else
                        {
                            // Non-file values are written through ToString, and a null value
                            // becomes an empty field.
                            string postData =
                                    $"Content-Disposition: form-data; name=\"{pair.Key}\"\r\n\r\n{pair.Value?.ToString()}";
                            byte[] bytes = Encoding.UTF8.GetBytes(postData);
                            await requestStream.WriteAsync(bytes, 0, bytes.Length);
                        }
                    }

                    var trailer = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                    await requestStream.WriteAsync(trailer, 0, trailer.Length);
                    requestStream.Close();
                }
            }

            // GetResponse blocks the calling thread and throws WebException for error statuses, so
            // a failed request surfaces as an exception, not as returned text.
            using (WebResponse response = request.GetResponse())
            {
                using (var responseStream = response.GetResponseStream())
                {
                    using (var streamReader = new StreamReader(responseStream))
                    {
                        return streamReader.ReadToEnd();
                    }
                }
            }
        }
    }
}
