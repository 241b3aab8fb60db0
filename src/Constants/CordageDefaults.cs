/*
 * Shared defaults: a page size of twenty orders, Yes and No text values, and two not-set markers.
 */
namespace ReadyShipper.Constants
{
    public static class CordageDefaults
    {
        public const int rc_maximum_orders_per_page = 20;

        public const string Yes = "Yes";
        public const string No = "No";

        public const string NotSet = "";
        public const string ValueNotSet = "";
    }
}
