namespace Zensator
{
    /// <summary>
    /// <c>await new WaitForMainThread()</c> moves the rest of an async method onto the main
    /// thread, where Unity objects may be touched. On the main thread already it continues at
    /// once; from another thread it continues in the scheduler's next Update.
    /// </summary>
    public class WaitForMainThread
    {
        public JAwaiter<object> GetAwaiter()
        {
            var awaiter = new JAwaiter<object>();
            var scheduler = JScheduler.Instance;
            if (scheduler.IsMainThread)
            {
                awaiter.Complete(null);
            }
            else
            {
                scheduler.AddMainThreadCommand(() => awaiter.Complete(null));
            }
            return awaiter;
        }
    }
}
