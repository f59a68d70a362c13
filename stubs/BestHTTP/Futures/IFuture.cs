// Stand-in for BestHTTP's IFuture (the BestHTTP package is not available here): a value that comes
// later, such as a hub method's return value. Callbacks given after the future has completed run
// at once.
using System;

namespace BestHTTP.Futures
{
    public interface IFuture<T>
    {
        IFuture<T> OnSuccess(Action<T> callback);

        IFuture<T> OnError(Action<Exception> callback);
    }
}
