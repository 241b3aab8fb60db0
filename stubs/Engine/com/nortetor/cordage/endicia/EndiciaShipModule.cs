// Stand-in for the shipping engine (com.nortetor.*): the Endicia shipping module (CoreShipService.getEndiciaModule()); keeps its accounts.
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.endicia
{
    public class EndiciaShipModule : ShippingModule
    {
        public override object createTemporalAccount() => new EndiciaAccount(this);

        public override string getDebugName() => "Endicia";

        /// <summary>The postage amounts offered for purchase, in dollars.</summary>
        public string[] getPostagePurchaseAmounts() => new[] { "25", "50", "100", "250", "500", "1000" };
    }
}
