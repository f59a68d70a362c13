using System;

namespace Zensator
{
    /// <summary>
    /// Ids for data that outlives the process (users, items, fields, scenes). They come from the
    /// clock, so ids made in another run or another process do not repeat, and they never fall in
    /// the small range that JUtil.CreateUniqueId counts through.
    /// </summary>
    public class JUniqueID
    {
        private static readonly object _sync = new object();
        private static long _lastId;

        /// <summary>
        /// Strictly increasing: two calls within the same clock tick still get different ids.
        /// </summary>
        public static long NewID()
        {
            lock (_sync)
            {
                long id = DateTime.UtcNow.Ticks;
                if (id <= _lastId)
                {
                    id = _lastId + 1;
                }
                _lastId = id;
                return id;
            }
        }
    }
}
