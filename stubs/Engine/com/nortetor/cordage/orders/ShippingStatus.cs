// Stand-in for the shipping engine (com.nortetor.*): an order's shipping status (enum-like constants).
namespace com.nortetor.cordage.orders
{
    public sealed class ShippingStatus
    {
        public static readonly ShippingStatus UNFULFILLED = new ShippingStatus("UNFULFILLED", "unfulfilled", "Unfulfilled");
        public static readonly ShippingStatus FULFILLED = new ShippingStatus("FULFILLED", "fulfilled", "Fulfilled");
        public static readonly ShippingStatus PARTIALLY_FULFILLED = new ShippingStatus("PARTIALLY_FULFILLED", "partially_fulfilled", "Partially Fulfilled");

        private static readonly ShippingStatus[] All = { UNFULFILLED, FULFILLED, PARTIALLY_FULFILLED };

        private readonly string _name;
        private readonly string _id;
        private readonly string _displayName;

        private ShippingStatus(string name, string id, string displayName)
        {
            _name = name;
            _id = id;
            _displayName = displayName;
        }

        public static ShippingStatus[] values() => (ShippingStatus[])All.Clone();

        public string name() => _name;
        public string getId() => _id;
        public string getDisplayName() => _displayName;
        public override string ToString() => _name;
    }
}
