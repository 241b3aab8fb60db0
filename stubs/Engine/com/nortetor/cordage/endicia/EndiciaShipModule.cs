// Stand-in for the shipping engine (com.nortetor.*): the Endicia shipping module (CoreShipService.getEndiciaModule()); keeps its accounts.
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.endicia
{
    public class EndiciaShipModule : ShippingModule
    {
        public override object createTemporalAccount() => new EndiciaAccount(this);

        public override string getDebugName() => "Endicia";
    }
}
