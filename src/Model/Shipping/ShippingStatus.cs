/*
 * Fulfilment states 0 to 2; ShortName holds the snake_case text, e.g. partially_fulfilled.
 */
using System.ComponentModel.DataAnnotations;

namespace ReadyShipper.Model.Shipping
{
    public enum ShippingStatus
	{
		[Display(ShortName = "unfulfilled")]
		Unfulfilled = 0,
		[Display(ShortName = "fulfilled")]
		Fulfilled = 1,
		[Display(ShortName = "partially_fulfilled")]
		PartiallyFulfilled = 2
    }
}
