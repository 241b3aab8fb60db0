using System;
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.easypost;
using com.nortetor.cordage.shipping;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Enumerators;

namespace ReadyShipper.Constants
{
    /// <summary>
    /// The carriers ("ship vias") by the names orders carry them under.
    /// </summary>
    public static class Shippers
    {
        private static readonly Dictionary<ShipVia, string> Names = new Dictionary<ShipVia, string>
        {
            { ShipVia.UpsOnline, "UPS" },
            { ShipVia.MailInnovations, "Mail Innovations" },
            { ShipVia.FedEx, "FedEx" },
            { ShipVia.FedExSmartPost, "FedEx SmartPost" },
            { ShipVia.Usps, "USPS" },
            { ShipVia.Endicia, "Endicia" },
            { ShipVia.Stamps, "Stamps.com" },
            { ShipVia.PitneyBowes, "Pitney Bowes" },
            { ShipVia.Asendia, "Asendia" },
            { ShipVia.DhlDe, "Deutsche Post DHL" },
            { ShipVia.EasyPostStandard, ShipClass.EASYPOST_STANDARD.getName() },
            { ShipVia.EasyPostExpedited, ShipClass.EASYPOST_EXPEDITED.getName() },
            { ShipVia.EasyPostPriority, ShipClass.EASYPOST_PRIORITY.getName() },
            { ShipVia.EasyPostCanada, ShipClass.EASYPOST_CANADA.getName() },
            { ShipVia.AmazonStandard, "Amazon Standard" },
            { ShipVia.AmazonExpedited, "Amazon Expedited" },
            { ShipVia.AmazonPriority, "Amazon Priority" },
        };

        /// <summary>
        /// Carriers that only a sender in the US can use, as in the account settings.
        /// </summary>
        private static readonly ShipVia[] UsOnly = { ShipVia.Endicia, ShipVia.Stamps };

        /// <summary>
        /// The carriers offered to a sender in the given country, keyed by ship via, in a fixed
        /// order. An unknown (empty) country gets every carrier.
        /// </summary>
        public static Dictionary<ShipVia, string> GetDefaultCompanies(string country)
        {
            var isUs = string.IsNullOrWhiteSpace(country) ||
                       string.Equals(country.Trim(), "US", StringComparison.OrdinalIgnoreCase);

            return Names
                .Where(pair => isUs || !UsOnly.Contains(pair.Key))
                .ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        /// <summary>
        /// Whether the module that ships under the carrier keeps any account.
        /// </summary>
        public static bool HasAnyAccounts(string shipVia)
        {
            return CoreShipHandler.getPrimaryShippingModuleFor(DBString.of(shipVia))?.getAccounts().Length > 0;
        }

        /// <summary>
        /// The carrier the order ships with: its effective ship via, which the engine takes from
        /// the order or its profile. Empty when the order names no carrier known here.
        /// </summary>
        public static ShipVia GetShipVia(Model.Order order)
        {
            var name = order?.CordageOrder == null
                ? null
                : com.nortetor.orders.CoreOrderService.getEffectiveShipVia(order.CordageOrder).safeToString();

            return Names.FirstOrDefault(pair => string.Equals(pair.Value, name, StringComparison.OrdinalIgnoreCase)).Key;
        }
    }
}
