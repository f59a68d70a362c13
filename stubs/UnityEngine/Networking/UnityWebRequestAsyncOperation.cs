// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation (the engine is not available
// here): the AsyncOperation of a sent UnityWebRequest; it becomes done, and raises completed, when
// the request's outcome has been filled in.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal void Finish()
        {
            Complete();
        }
    }
}
