/*
 * Network data record of one user's login and its time.
 */
using System;

namespace Zensator.Game
{
    public class JNetData_LoginLog : JNetData
    {
        public long LoginLogID { get; set; }
        public long UserID { get; set; }
        public DateTime LastLoginDate { get; set; }
    }
}
