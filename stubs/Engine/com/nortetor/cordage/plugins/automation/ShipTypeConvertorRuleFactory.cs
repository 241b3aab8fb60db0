// Stand-in for the shipping engine (com.nortetor.*): makes and reads ship type conversion rules (change a ship type by weight and packaging).
using System.Linq;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.plugins.automation
{
    public class ShipTypeConvertorRuleFactory
    {
        public const string SHIP_TYPE_CONVERTER_TAG = "ship_type_converter";

        private const string CurrentShipType = "currentShipType";
        private const string ShipTypeToSet = "shipTypeToSet";
        private const string PackagingFilter = "packagingFilter";
        private const string OrderWeightFrom = "orderWeightFrom";
        private const string OrderWeightTo = "orderWeightTo";
        private const string ShipViaToSet = "shipViaToSet";
        private const string PackageTypeToSet = "packageTypeToSet";
        private const string PackagingToSet = "packagingToSet";

        public static AutomationRule makeShipTypeConversionRule(string name, string currentShipType, string shipTypeValueToSet, string packagingFilter,
            DBWeight orderWeightFrom, DBWeight orderWeightTo, string shipViaToSet, string packageTypeToSet, string packagingToSet)
        {
            var rule = new AutomationRule(System.Guid.NewGuid().ToString(), name, SHIP_TYPE_CONVERTER_TAG, null, true, null,
                Enumerable.Empty<wizard.filter.Filter>(), Enumerable.Empty<wizard.action.Action>());
            var settings = rule.ConversionSettings;
            settings[CurrentShipType] = currentShipType;
            settings[ShipTypeToSet] = shipTypeValueToSet;
            settings[PackagingFilter] = packagingFilter;
            settings[OrderWeightFrom] = orderWeightFrom ?? DBWeight.UNSET;
            settings[OrderWeightTo] = orderWeightTo ?? DBWeight.UNSET;
            settings[ShipViaToSet] = shipViaToSet;
            settings[PackageTypeToSet] = packageTypeToSet;
            settings[PackagingToSet] = packagingToSet;
            return rule;
        }

        /// <summary>Whether the rule was made by makeShipTypeConversionRule.</summary>
        public static bool isShipTypeConversionRule(AutomationRule rule) => rule.ConversionSettings.Count > 0;

        private static object Setting(AutomationRule rule, string key)
        {
            return rule.ConversionSettings.TryGetValue(key, out var value) ? value : null;
        }

        public static string getCurrentShipType(AutomationRule rule) => (string)Setting(rule, CurrentShipType);
        public static string getShipTypeToSet(AutomationRule rule) => (string)Setting(rule, ShipTypeToSet);
        public static string getPackagingFilter(AutomationRule rule) => (string)Setting(rule, PackagingFilter);
        public static DBWeight getOrderWeightFrom(AutomationRule rule) => (DBWeight)Setting(rule, OrderWeightFrom) ?? DBWeight.UNSET;
        public static DBWeight getOrderWeightTo(AutomationRule rule) => (DBWeight)Setting(rule, OrderWeightTo) ?? DBWeight.UNSET;
        public static string getShipViaToSet(AutomationRule rule) => (string)Setting(rule, ShipViaToSet);
        public static string getPackageTypeToSet(AutomationRule rule) => (string)Setting(rule, PackageTypeToSet);
        public static string getPackagingToSet(AutomationRule rule) => (string)Setting(rule, PackagingToSet);

        /// <summary>"from - to", "from X", "up to X", or the default when neither weight is set.</summary>
        public static string getDisplayWeightRange(DBWeight from, DBWeight to, string defaultValue)
        {
            var hasFrom = from != null && from.isSet();
            var hasTo = to != null && to.isSet();
            if (hasFrom && hasTo)
            {
                return from.toString() + " - " + to.toString();
            }
            if (hasFrom)
            {
                return "from " + from.toString();
            }
            return hasTo ? "up to " + to.toString() : defaultValue;
        }
    }
}
