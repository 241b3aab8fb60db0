// Stand-in for the shipping engine (com.nortetor.*): the Deutsche Post DHL shipping module; keeps its accounts.
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.dhl.de
{
    public class DhlDeShipModule : ShippingModule
    {
        public override object createTemporalAccount() => new DhlDeAccount();
    }
}
