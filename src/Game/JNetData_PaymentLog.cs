/*
 * Network data record of one store purchase: user, item and time.
 */
using System;

namespace Zensator.Game
{
    public class JNetData_PaymentLog : JNetData
    {
        public long PaymentLogID { get; set; }
        public long UserID { get; set; }
        public long StoreItemID { get; set; }
        public DateTime PurchaseDate { get; set; }
    }
}
