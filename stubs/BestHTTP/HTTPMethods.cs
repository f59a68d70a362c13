// Stand-in for BestHTTP's HTTPMethods (the BestHTTP package is not available here). The order
// matches the project's eWebRequestMethod, which callers cast to this enum.
namespace BestHTTP
{
    public enum HTTPMethods : byte
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch,
        Merge,
        Options,
    }
}
