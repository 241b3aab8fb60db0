/*
 * Builds the lists of ship type options offered for an order, a set of orders, or a ship-via
 * string, using the Cordage shipping modules.
 */
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model;
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage;
using com.nortetor.cordage.genie;
using com.nortetor.cordage.shipping;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders;

namespace ReadyShipper.Constants
{
    public static class ShipTypes
    {
        public static List<ShipTypeOption> GetShipTypes(Order order)
        {
            // Orders without a Cordage order have no options.
            if (order.CordageOrder == null)
            {
                return [];
            }

            return GetShipTypes(order.CordageOrder);
        }

        public static List<ShipTypeOption> GetShipTypes(com.nortetor.cordage.orders.Order cordageOrder)
        {
            var shippingModule = CoreOrderService.getShippingModule(cordageOrder);
            var shipVia = CoreOrderService.getEffectiveShipVia(cordageOrder);

            // Wraps each ship type of the order's shipping module with the effective ship via; no
            // module or a null list gives an empty list.
            var configuredShipTypes = shippingModule?.getShipTypes(cordageOrder)?.ToList().ConvertAll(shipType =>
                new ShipTypeOption(
                    shipVia, 
                    shipType.getDisplayName(),
                    shipType.getName()
                )
            ) ?? [];

            // Modules that support estimated transit days also get every GenieShipType appended
            // after the configured ones.
            if (shippingModule?.isEstimatedTransitDaysSupported() == true)
            {
                configuredShipTypes.AddRange(GenieShipType.ALL.ToList().ConvertAll(shipType =>
                    new ShipTypeOption(
                        shipVia,
                        shipType.getDisplayName(),
                        shipType.getName()
                    )
                ));
            }

            return configuredShipTypes;
        }

        public static List<ShipTypeOption> GetShipTypes(List<Order> orders)
        {
            if (!orders.Any())
            {
                return [];
            }

            // Intersecting order by order keeps only options that every order offers, compared by
            // ShipTypeOption equality, and drops duplicates; for example {A,B} and {B,C} leave
            // {B}.
            IEnumerable<ShipTypeOption> availableShipTypeOptions = GetShipTypes(orders.First());

            foreach (var order in orders.Skip(1))
            {
                availableShipTypeOptions = availableShipTypeOptions.Intersect(GetShipTypes(order));
            }

            return availableShipTypeOptions.ToList();
        }

        public static List<ShipTypeOption> GetShipTypes(string shipVia)
        {
            var shippingModule = CoreShipHandler.getPrimaryShippingModuleFor(DBString.of(shipVia));
            // A ship via with no primary shipping module yields no options.
            if (shippingModule == null)
            {
                return [];
            }

            var shipTypes = shippingModule.getShipTypes(DBString.of(shipVia)).ToList().ConvertAll(shipType =>
            new ShipTypeOption(
                (NativeDBString)shipVia,
                shipType.getDisplayName(),
                shipType.getName()
                )
            );

            return shipTypes;
        }
    }
}
