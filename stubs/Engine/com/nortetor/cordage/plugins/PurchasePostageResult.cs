// Stand-in for the shipping engine (com.nortetor.*): result of ShippingModule.purchasePostage.
namespace com.nortetor.cordage.plugins
{
    public class PurchasePostageResult
    {
        public readonly bool isSuccessful;

        public PurchasePostageResult(bool successful)
        {
            isSuccessful = successful;
        }
    }
}
