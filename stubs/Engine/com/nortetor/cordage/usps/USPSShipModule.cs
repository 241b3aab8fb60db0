// Stand-in for the shipping engine (com.nortetor.*): the USPS shipping module (one for the program); keeps its accounts.
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.usps
{
    public class USPSShipModule : ShippingModule
    {
        private static readonly USPSShipModule Instance = new USPSShipModule();

        public static USPSShipModule getInstance() => Instance;

        public override object createTemporalAccount() => new USPSAccount(this);

        /// <summary>14:00:00.</summary>
        public DBTimeOfDay getDefaultDailyShipTime() => DBTimeOfDay.of(14, 0, 0);
    }
}
