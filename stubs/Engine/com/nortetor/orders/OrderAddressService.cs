// Stand-in for the shipping engine (com.nortetor.*): rules on order addresses.
using com.nortetor.cordage.config;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.orders
{
    public static class OrderAddressService
    {
        /// <summary>The address's residential flag; when it is not set, the "import as residential" setting.</summary>
        public static DBType getEffectiveResidential(OrderAddress address)
        {
            var residential = address?.getResidential();
            if (residential != null && residential.isSet()) return residential;
            return DBBoolean.of(PreferencesProvider.getPreferences().isImportAsResidentalByDefault().booleanValue());
        }
    }
}
