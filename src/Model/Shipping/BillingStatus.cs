/*
 * Billing states with fixed values 0 to 6; each ShortName holds the lowercase snake_case text
 * form, such as partially_paid for PartiallyPaid.
 */
using System.ComponentModel.DataAnnotations;

namespace ReadyShipper.Model.Shipping
{
    public enum BillingStatus
    {
        [Display(ShortName = "pending")]
        Pending = 0,
        [Display(ShortName = "paid")]
        Paid = 1,
        [Display(ShortName = "partially_paid")]
        PartiallyPaid = 2,
        [Display(ShortName = "refunded")]
        Refunded = 3,
        [Display(ShortName = "partially_refunded")]
        PartiallyRefunded = 4,
        [Display(ShortName = "cancelled")]
        Cancelled = 5,
        [Display(ShortName = "unknown")]
        Unknown = 6,
    }
}
