// Stand-in for the shipping engine (com.nortetor.*): the EasyPost shipping module; keeps its accounts. The stand-in reaches no carrier.
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.easypost
{
    public class EasyPostShipModule : ShippingModule
    {
        public override object createTemporalAccount() => new EasyPostAccount(this);

        /// <summary>The postage amounts offered for purchase, in dollars.</summary>
        public string[] getPostagePurchaseAmounts() => new[] { "25", "50", "100", "250", "500", "1000" };

        /// <summary>Sets up automatic postage refill at EasyPost; the stand-in cannot reach EasyPost and throws.</summary>
        public void autoRefill(EasyPostAccount account, DBMoney threshold, DBMoney amount)
        {
            throw new java.lang.Exception("EasyPost cannot be reached: automatic refill was not set up.");
        }
    }
}
