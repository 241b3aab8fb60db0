// Stand-in for the shipping engine (com.nortetor.*): the Asendia shipping module; keeps its accounts.
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.asendia
{
    public class AsendiaShipModule : ShippingModule
    {
        public override object createTemporalAccount() => new AsendiaAccount();
    }
}
