// Stand-in for the shipping engine (com.nortetor.*): the Stamps.com shipping module; keeps its accounts. The stand-in reaches no carrier.
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.stamps
{
    public class StampsShipModule : ShippingModule
    {
        public override object createTemporalAccount() => new StampsAccount(this);

        public override string getDebugName() => "Stamps.com";

        /// <summary>The module's account; null while it has none.</summary>
        public StampsAccount getStampsAccount() => getActiveAccount() as StampsAccount;

        /// <summary>The postage amounts offered for purchase, in dollars.</summary>
        public string[] getPostagePurchaseAmounts() => new[] { "25", "50", "100", "250", "500", "1000" };

        /// <summary>The GlobalPost terms page comes from Stamps.com; the stand-in has none and shows a blank page.</summary>
        public string getTermsAndConditionUrl() => "about:blank";

        public StampsWebservice getStampsWebServiceInstance(StampsAccount account) => new StampsWebservice();

        public StampsWebservice getStampsWebServiceInstance(bool testMode) => new StampsWebservice();
    }
}
