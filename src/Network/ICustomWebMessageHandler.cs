namespace Zensator.Network
{
    /// <summary>
    /// Answers content-server requests in process (a virtual content server) in place of HTTP:
    /// JBestWebRequest hands it every request and returns its reply text. json is the body of a
    /// POST-style request (else null), parameters the URL segments of a GET-style one (else null).
    /// </summary>
    public interface ICustomWebMessageHandler
    {
        string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters);
    }
}
