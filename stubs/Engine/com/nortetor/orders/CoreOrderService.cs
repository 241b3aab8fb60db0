// Stand-in for the shipping engine (com.nortetor.*): order rules (effective ship via and type, module, international) and order combining.
using System;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.shipping;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.orders
{
    public static class CoreOrderService
    {
        private static readonly string[] DomesticCountries = { "US", "USA", "United States", "United States of America" };

        public static ShippingModule getShippingModule(Order order) => CoreShipHandler.getShippingModuleForOrder(order);

        public static DBString getEffectiveShipVia(Order order) => AsDBString(order.getShipVia());

        public static DBType getEffectiveShipType(Order order) => order.getShipType() ?? DBString.UNSET;

        /// <summary>The carrier that ships the order: its ship via.</summary>
        public static DBString getEffectiveShipViaProvider(Order order) => getEffectiveShipVia(order);

        /// <summary>Nothing puts orders on hold in the stand-in: unset.</summary>
        public static DBBoolean isEffectiveOnHold(Order order) => DBBoolean.UNSET;

        /// <summary>True when the ship-to country is filled in and is not the United States.</summary>
        public static bool isInternational(Order order)
        {
            var country = order.getShippingAddress().getCountryString().toString("").Trim();
            return country.Length > 0 && Array.FindIndex(DomesticCountries, name => name.Equals(country, StringComparison.OrdinalIgnoreCase)) < 0;
        }

        /// <summary>The USPS zone comes from USPS rating, which the stand-in cannot reach: unset.</summary>
        public static DBInt getEffectiveUspsShippingZone(Order order) => DBInt.UNSET;

        /// <summary>Combining is done by the cloud order service, which the stand-in cannot reach: nothing is combined.</summary>
        public static bool combine(long masterId, long childId) => false;

        public static bool combineItems(long masterId, long[] childIds) => false;

        /// <summary>Done by the cloud order service: no order is affected.</summary>
        public static long[] breakUpItemsCombining(long masterId) => new long[0];

        /// <summary>Splitting is done by the cloud order service: no order is split (null).</summary>
        public static Order split(Order order, OrderBox[] boxes) => null;

        internal static DBString AsDBString(DBType value) =>
            value as DBString ?? (value != null && value.isSet() ? DBString.of(value.toString()) : DBString.UNSET);
    }
}
