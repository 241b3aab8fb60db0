/*
 * Titles of the groups that fields are arranged under: order details, general, the three address
 * kinds, shipping details, messages and custom values.
 */
namespace ReadyShipper.Constants
{
    public static class OTGroups
    {
        public const string OrderDetails = "Order Details";
        public const string General = "General";
        public const string ShipTo = "Ship To";
        public const string BillTo = "Bill To";
        public const string ShipFrom = "Ship From";
        public const string ShippingDetails = "Shipping Details";
        public const string Messages = "Messages";
        public const string CustomValues = "Custom Values";
    }
}
