// Stand-in for BestHTTP's HTTPRequestStates: where a request is in its life. Finished means a
// response arrived (whatever its status); the states after it are the ways a request fails.
namespace BestHTTP
{
    public enum HTTPRequestStates
    {
        Initial,
        Processing,
        Finished,
        Error,
        TimedOut,
    }
}
