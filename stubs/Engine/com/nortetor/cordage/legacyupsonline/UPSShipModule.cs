// Stand-in for the shipping engine (com.nortetor.*): the UPS OnLine shipping module, which keeps the UPS accounts.
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.legacyupsonline
{
    public class UPSShipModule : ShippingModule
    {
        public override object createTemporalAccount() => new UPSAccount();

        public override string getDebugName() => "UPS";
    }
}
