// Stand-in for the shipping engine (com.nortetor.*): an order's billing status (enum-like constants).
using System.Linq;

namespace com.nortetor.cordage.orders
{
    public sealed class BillingStatus
    {
        public static readonly BillingStatus PENDING = new BillingStatus("PENDING", "pending", "Pending");
        public static readonly BillingStatus PAID = new BillingStatus("PAID", "paid", "Paid");
        public static readonly BillingStatus PARTIALLY_PAID = new BillingStatus("PARTIALLY_PAID", "partially_paid", "Partially Paid");
        public static readonly BillingStatus REFUNDED = new BillingStatus("REFUNDED", "refunded", "Refunded");
        public static readonly BillingStatus PARTIALLY_REFUNDED = new BillingStatus("PARTIALLY_REFUNDED", "partially_refunded", "Partially Refunded");
        public static readonly BillingStatus CANCELLED = new BillingStatus("CANCELLED", "cancelled", "Cancelled");
        public static readonly BillingStatus UNKNOWN = new BillingStatus("UNKNOWN", "unknown", "Unknown");

        private static readonly BillingStatus[] All = { PENDING, PAID, PARTIALLY_PAID, REFUNDED, PARTIALLY_REFUNDED, CANCELLED, UNKNOWN };

        private readonly string _name;
        private readonly string _id;
        private readonly string _displayName;

        private BillingStatus(string name, string id, string displayName)
        {
            _name = name;
            _id = id;
            _displayName = displayName;
        }

        public static BillingStatus[] values() => (BillingStatus[])All.Clone();
        public static string[] getDisplayNames() => All.Select(status => status._displayName).ToArray();

        public string getId() => _id;
        public string getDisplayName() => _displayName;
        public override string ToString() => _name;
    }
}
