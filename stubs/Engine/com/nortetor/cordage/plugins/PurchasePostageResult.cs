// Stand-in for the shipping engine (com.nortetor.*): result of ShippingModule.purchasePostage.
namespace com.nortetor.cordage.plugins
{
    public class PurchasePostageResult
    {
        public readonly bool isSuccessful;

        /// <summary>Why the purchase failed; null when it succeeded.</summary>
        public readonly string errorMessage;

        public PurchasePostageResult(bool successful, string errorMessage = null)
        {
            isSuccessful = successful;
            this.errorMessage = errorMessage;
        }
    }
}
