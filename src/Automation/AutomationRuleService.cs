/*
 * Builds and reads ship-type conversion automation rules by forwarding to
 * ShipTypeConvertorRuleFactory. Two sample methods build rules from fixed values, store them
 * through the AutomationRuleManager singleton and then save Settings7. The other methods pass a
 * rule or weights straight through to the matching factory call.
 */
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Cordage.Settings;
using com.nortetor.cordage.plugins.automation;
using com.nortetor.cordage.plugins.automation.shiptypeconvertor;
using com.nortetor.cordage.util.dbtypes;

namespace ReadyShipper.Automation
{
	public class AutomationRuleService
	{
		/// <summary>
		/// Re-exports the factory's tag so callers need not reference the factory type.
		/// </summary>
		public static readonly string SHIP_TYPE_CONVERTER_TAG = ShipTypeConvertorRuleFactory.SHIP_TYPE_CONVERTER_TAG;

        public static void CreateSampleConversionRule()
		{
            // The rule matches current ship type "Priority Mail" from 0.00 lbs with the upper
            // weight left unset, and sets the ship type to "Priority Mail Express". The null
            // arguments leave the packaging filter, ship via, package type and packaging
            // unchanged.
            var rule = ShipTypeConvertorRuleFactory.makeShipTypeConversionRule(
                "Sample rule 1", //name
                "Priority Mail", //currentShipType
				"Priority Mail Express", //shipTypeValueToSet
                null, // packagingFilter
                DBWeight.of("0.00 lbs"), //orderWeightFrom
                DBWeight.UNSET, //orderWeightTo
                null, //shipViaToSet
				null, //packageTypeTypeToSet
				null //packagingToSet
				);

            // The rule is registered with the manager first, and the settings save that follows
            // persists it.
            AutomationRuleManager.getInstance().saveRule(rule);
			Settings7.Instance.Save();
		}

        public static void CreateMoreComplexSampleConversionRule()
        {
            // using the more comprehensive functions
            var rule = ShipTypeConvertorRuleFactory.makeShipTypeConversionRule(
                "test 2",
                "Priority Mail",
                "Priority Mail Express",
                "3x3x3",
                DBWeight.of("0.50 lbs"),
                DBWeight.of("1.50 lbs"),
                "Pitney Bowes",
                "Package",
                "Test Container 1"
            );
            
            AutomationRuleManager.getInstance().saveRule(rule);
            Settings7.Instance.Save();
        }

        public static AutomationRule MakeShipTypeConversionRule(string name, string currentShipType, string shipTypeValueToSet, string packagingFilter, DBWeight orderWeightFrom, DBWeight orderWeightTo, string shipViaToSet, string packageTypeToSet, string packagingToSet)
        {
            return ShipTypeConvertorRuleFactory.makeShipTypeConversionRule(name, currentShipType, shipTypeValueToSet, packagingFilter, orderWeightFrom, orderWeightTo, shipViaToSet, packageTypeToSet, packagingToSet);
        }

        public static string GetCurrentShipType(AutomationRule rule)
        {
            return ShipTypeConvertorRuleFactory.getCurrentShipType(rule);
        }

        public static NativeDBWeight GetOrderWeightFrom(AutomationRule rule)
        {
            // The cast requires the factory to return a NativeDBWeight; any other weight type
            // throws InvalidCastException.
            return (NativeDBWeight)ShipTypeConvertorRuleFactory.getOrderWeightFrom(rule);
        }

        public static NativeDBWeight GetOrderWeightTo(AutomationRule rule)
        {
            return (NativeDBWeight)ShipTypeConvertorRuleFactory.getOrderWeightTo(rule);
        }

        public static string GetShipTypeToSet(AutomationRule rule)
        {
            return ShipTypeConvertorRuleFactory.getShipTypeToSet(rule);
        }

        public static string GetShipViaToSet(AutomationRule rule)
        {
            return ShipTypeConvertorRuleFactory.getShipViaToSet(rule);
        }

        public static string GetPackageTypeToSet(AutomationRule rule)
        {
            return ShipTypeConvertorRuleFactory.getPackageTypeToSet(rule);
        }
        public static string GetPackagingToSet(AutomationRule rule)
        {
            return ShipTypeConvertorRuleFactory.getPackagingToSet(rule);
        }

        public static string GetDisplayWeightRange(NativeDBWeight from, NativeDBWeight to, string defaultValue)
		{
			// Unwraps both weights to their Cordage values, so a null from or to throws before the
			// factory is called; defaultValue is passed through unchanged.
			return ShipTypeConvertorRuleFactory.getDisplayWeightRange(from.CordageValue, to.CordageValue, defaultValue);
        }


        public static string GetPackagingFilter(AutomationRule rule)
        {
            return ShipTypeConvertorRuleFactory.getPackagingFilter(rule);
        }
    }
}
