using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.shipping;
using ReadyShipper.Cordage.NativeDBTypes;

namespace ReadyShipper.Cordage
{
    /// <summary>
    /// Asks the carrier of an order for the rates of its ship types.
    /// </summary>
    public static class RatesService
    {
        /// <summary>
        /// One quoted rate: the ship type's name as orders store it, the cost and the estimated
        /// delivery date.
        /// </summary>
        public class RateTuple
        {
            public NativeDBString Name { get; }
            public NativeDBMoney Amount { get; }
            public NativeDBString DeliveryDate { get; }

            public RateTuple(Rate rate)
            {
                Name = rate.getShipType().getName();
                Amount = rate.getTotal();
                DeliveryDate = rate.getDeliveryDate();
            }
        }

        /// <summary>
        /// The rates the order's carrier quotes; the engine throws its caching exceptions when the
        /// carrier has no rates or they could not be fetched.
        /// </summary>
        public static List<RateTuple> GetRates(Order order)
        {
            return CoreShipHandler.getShippingModuleForOrder(order).getRates(order)
                .Select(rate => new RateTuple(rate))
                .ToList();
        }
    }
}
