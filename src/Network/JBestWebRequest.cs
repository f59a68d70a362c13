/*
 * Builds BestHTTP requests for JWebBase.BaseUrl plus a method name, sends them and returns the
 * reply text, either raw or passed through JWebBase.ParseWebResponse. Calls are layered:
 * MakeHTTPRequest builds the request, Send awaits it as a string, the SendWebMessageText and
 * PostWebMessageText methods add the body, and the SendWebMessage, GetWebMessage and
 * PostWebMessage overloads parse the text. The static CustomWebMessageHandler is shared by every
 * caller; when set, it answers the calls that pass through those two text methods in place of the
 * network. DownloadFile works on its own and streams a response body into a file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using BestHTTP;
using BestHTTP.WebSocket;
using static ExtensionMethods;

namespace Zensator.Network
{
    public static class JBestWebRequest
    {
        /// <summary>
        /// When not null, SendWebMessageText and PostWebMessageText return its OnMessage result at
        /// once and send nothing. Arguments an overload does not have are passed as null: json for
        /// the string-array overload, parameters for the json one.
        /// </summary>
        public static ICustomWebMessageHandler CustomWebMessageHandler = null;
        public static HTTPRequest MakeHTTPRequest(eWebRequestMethod httpMethod,
                                                          string method_name,
                                                          params string[] parameters)
        {
            HTTPRequest request;
            bool bPost = httpMethod == eWebRequestMethod.Post;
            // For GET the parameters go into the URL through MakeUrl: one value becomes a path
            // segment and pairs become a query string. For POST the URL holds only the method
            // name, and the parameters become form fields below.
            string url_format = JWebBase.MakeUrl(JWebBase.BaseUrl, method_name, bPost ? null : parameters);

            // The cast assumes eWebRequestMethod values line up with BestHTTP's HTTPMethods
            // values.
            request = new HTTPRequest(new Uri(url_format), (HTTPMethods)httpMethod);

            if (bPost && !parameters.IsNullOrEmpty())
            {
                // Parameters are read as key/value pairs, and an odd trailing key is dropped:
                // ["a","1","b"] adds only the field a=1.
                for (int i = 0; i < parameters.Length; i += 2)
                {
                    if (i + 1 < parameters.Length)
                    {
                        request.AddField(parameters[i], parameters[i + 1]);
                    }
                }
            }

            return request;
        }

        public async static Task<string> Send(HTTPRequest req)
        {
            // ConfigureAwait(false) lets the rest of this method resume on any thread. Callers
            // that await Send still resume on their own context.
            return await req.GetAsStringAsync().ConfigureAwait(false);
        }

        public async static Task<string> SendWebMessageText(eWebRequestMethod httpMethod,
                                                            string method_name,
                                                            params string[] parameters)
        {
            if (CustomWebMessageHandler != null)
            {
                return CustomWebMessageHandler.OnMessage(httpMethod, method_name, null, parameters);
            }

            var request = MakeHTTPRequest(httpMethod, method_name, parameters);
            return await Send(request);
        }

        public async static Task<string> SendWebMessageText(eWebRequestMethod httpMethod,
                                                            string method_name,
                                                            object json)
        {
            if (CustomWebMessageHandler != null)
            {
                return CustomWebMessageHandler.OnMessage(httpMethod, method_name, json, null);
            }

            // The json overload builds the URL from the method name alone. It always sends the
            // object as a UTF-8 JSON body, whatever the HTTP method, GET included.
            var req = MakeHTTPRequest(httpMethod, method_name);
            req.SetHeader("Content-Type", "application/json; charset=UTF-8");

            req.RawData = Encoding.UTF8.GetBytes(JUtil.ToJson(json));

            return await Send(req);
        }

        public async static Task<string> SendWebMessage(eWebRequestMethod method_type,
                                                        string method_name,
                                                        params string[] parameters)
        {
            string response = await SendWebMessageText(method_type, method_name, parameters);
            // ParseWebResponse reduces the reply to the first element of its JSON array.
            return JWebBase.ParseWebResponse(response);
        }

        public async static Task<string> SendWebMessage(eWebRequestMethod method_type,
                                                        string method_name,
                                                        object json)
        {
            string response = await SendWebMessageText(method_type, method_name, json);
            return JWebBase.ParseWebResponse(response);
        }

        public async static Task<(string Result, T Value)> SendWebMessage<T>(eWebRequestMethod method_type,
                                                                 string method_name,
                                                                 params string[] parameters)
        {
            string response = await SendWebMessageText(method_type, method_name, parameters);
            return JWebBase.ParseWebResponse<T>(response);
        }

        public async static Task<(string Result, T Value)> SendWebMessage<T>(eWebRequestMethod method_type,
                                                                string method_name,
                                                                object json)
        {
            string response = await SendWebMessageText(method_type, method_name, json);
            return JWebBase.ParseWebResponse<T>(response);
        }

        /// <summary>
        /// Returns the raw reply without parsing it.
        /// </summary>
        public async static Task<string> GetWebMessageText(string method_name, object json)
        {
            string response = await SendWebMessageText(eWebRequestMethod.Get, method_name, json);
            return response;
        }

        public async static Task<string> GetWebMessage(string method_name, params string[] parameters)
        {
            string response = await SendWebMessage(eWebRequestMethod.Get, method_name, parameters);
            return response;
        }

        public async static Task<string> GetWebMessage(string method_name, object json)
        {
            string response = await SendWebMessage(eWebRequestMethod.Get, method_name, json);
            return response;
        }

        public async static Task<(string Result, T Value)> GetWebMessage<T>(string method_name, params string[] parameters) where T : class
        {
            var response = await SendWebMessage<T>(eWebRequestMethod.Get, method_name, parameters);
            return response;
        }

        public async static Task<(string Result, T Value)> GetWebMessage<T>(string method_name, object json) where T : class
        {
            var response = await SendWebMessage<T>(eWebRequestMethod.Get, method_name, json);
            return response;
        }

        /// <summary>
        /// Form fields from parameters are added by MakeHTTPRequest, and the JSON body is set only
        /// when json is not null. userRequest runs last, after the header and body are set, so it
        /// can change or replace them before sending.
        /// </summary>
        public async static Task<string> PostWebMessageText(string method_name, object json, string[] parameters, Action<HTTPRequest> userRequest = null)
        {
            if (CustomWebMessageHandler != null)
            {
                return CustomWebMessageHandler.OnMessage(eWebRequestMethod.Post, method_name, json, parameters);
            }

            var req = MakeHTTPRequest(eWebRequestMethod.Post, method_name, parameters);
            req.SetHeader("Content-Type", "application/json; charset=UTF-8");

            if (json != null)
            {
                req.RawData = Encoding.UTF8.GetBytes(JUtil.ToJson(json));
            }

            userRequest?.Invoke(req);

            return await Send(req);
        }
        public async static Task<(string Result, T Value)> PostWebMessage<T>(string method_name, object json)
        {
            return JWebBase.ParseWebResponse<T>(await PostWebMessageText(method_name, json, null));
        }

        public async static Task<(string Result, T Value)> PostWebMessage<T>(string method_name, params string[] parameters)
        {
            var response = await PostWebMessageText(method_name, null, parameters);
            return JWebBase.ParseWebResponse<T>(response);
        }

        public async static Task<(string Result, T Value)> PostWebMessage<T>(string method_name, Action<HTTPRequest> request)
        {
            var response = await PostWebMessageText(method_name, null, null, request);
            return JWebBase.ParseWebResponse<T>(response);
        }

        /// <summary>
        /// Only the result string is kept; any data element in the reply is parsed as object and
        /// then dropped.
        /// </summary>
        public async static Task<string> PostWebMessage(string method_name, object json)
        {
            var response = await PostWebMessageText(method_name, json, null);
            return JWebBase.ParseWebResponse<object>(response).Item1;
        }

        public async static Task<string> PostWebMessage(string method_name, params string[] parameters)
        {
            var response = await PostWebMessageText(method_name, null, parameters);
            return JWebBase.ParseWebResponse<object>(response).Item1;
        }

        /// <summary>
        /// Unlike the other PostWebMessage overloads, this one returns the raw reply text unparsed.
        /// </summary>
        public async static Task<string> PostWebMessage(string method_name, Action<HTTPRequest> request)
        {
            var response = await PostWebMessageText(method_name, null, null, request);
            return response;
        }

        /// <summary>
        /// The response body is written to fileOutputPath fragment by fragment. The file is created
        /// lazily and kept in request.Tag until the completion callback closes it.
        /// </summary>
        public async static Task<string> DownloadFile(string fileUrl, string fileOutputPath)
        {
            var request = new HTTPRequest(new System.Uri(fileUrl), (req, resp) =>
            {
                // The stream is disposed before the state is checked, so the file is closed before
                // any delete below.
                FileStream fs = req.Tag as FileStream;
                if (fs != null)
                    fs.Dispose();

                if (req.State == HTTPRequestStates.Finished)
                {
                    if (resp.IsSuccess)
                    {
                        UnityEngine.Debug.Log("Done!");
                    }
                    else
                    {
                        UnityEngine.Debug.LogError(
                            string.Format("Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                                            resp.StatusCode,
                                            resp.Message,
                                            resp.DataAsText));
                    }
                }
                else
                {
                    // Any end state other than Finished, such as error, abort or timeout, deletes
                    // the partly written file. A finished request with an error status only logs.
                    File.Delete(fileOutputPath);
                }
            });

            request.OnStreamingData += (req, resp, dataFragment, dataFragmentLength) =>
            {
                // Fragments of a non-success response are never written, so an error body does not
                // end up in the file.
                if (resp.IsSuccess)
                {
                    FileStream fs = req.Tag as FileStream;
                    // The file is opened with FileMode.Create, so an existing file is overwritten,
                    // and only when the first successful fragment arrives.
                    if (fs == null)
                        req.Tag = fs = new FileStream(fileOutputPath, FileMode.Create);

                    fs.Write(dataFragment, 0, dataFragmentLength);
                }
                return true;
            };

            // The method returns an empty string whatever happened. Success or failure shows only
            // in the log and in whether the file exists.
            await (IEnumerator<HTTPRequest>)request.Send();

            return "";
        }
    }
}
