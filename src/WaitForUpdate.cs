namespace Zensator
{
    /// <summary>
    /// <c>await new WaitForUpdate()</c> continues on the main thread in the next frame, as a
    /// coroutine does after <c>yield return null</c>.
    /// </summary>
    public class WaitForUpdate
    {
        public JAwaiter<object> GetAwaiter()
        {
            var awaiter = new JAwaiter<object>();
            JScheduler.Instance.AddNextFrameCommand(() => awaiter.Complete(null));
            return awaiter;
        }
    }
}
