// Stand-in for the shipping engine (com.nortetor.*): the Amazon shipping module (CoreShipService.getAmazonShipModule()).
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.amazon
{
    public class AmazonShipModule : ShippingModule
    {
        public override object createTemporalAccount() => new AmazonAccount();

        /// <summary>The module's account; NoAmazonAccount while it has none.</summary>
        public AmazonAccount getAmazonAccount() => getActiveAccount() as AmazonAccount ?? NoAmazonAccount.getInstance();
    }
}
