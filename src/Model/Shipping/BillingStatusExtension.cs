/*
 * Extension methods for BillingStatus and ShippingStatus: a visibility test that rejects only
 * Unknown, and short-name lookups that delegate to EnumHelper.
 */
using ReadyShipper.Enumerators;

namespace ReadyShipper.Model.Shipping
{
    public static class BillingStatusExtension
    {
        public static bool IsPublic(this BillingStatus status)
        {
            return status != BillingStatus.Unknown;
        }

        public static string GetShortName(this BillingStatus status) => EnumHelper.GetShortName(status);

        public static string GetShortName(this ShippingStatus status) => EnumHelper.GetShortName(status);
    }
}
