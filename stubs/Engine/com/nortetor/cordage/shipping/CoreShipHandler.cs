// Stand-in for the shipping engine (com.nortetor.*): finds the shipping module of a ship via or an order.
using com.nortetor.cordage.noneship;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.shipping
{
    public static class CoreShipHandler
    {
        private static readonly NoneShipModule NoModule = new NoneShipModule();

        /// <summary>The module that ships under the ship via; null when none does (or no CoreShipService was made).</summary>
        public static ShippingModule getPrimaryShippingModuleFor(DBType shipVia)
        {
            if (shipVia == null || !shipVia.isSet()) return null;
            return CoreShipService.Current?.ModuleFor(shipVia.toString());
        }

        /// <summary>The module of the order's ship via; the "no carrier" module when there is none.</summary>
        public static ShippingModule getShippingModuleForOrder(Order order) =>
            getPrimaryShippingModuleFor(order?.getShipVia()) ?? NoModule;
    }
}
