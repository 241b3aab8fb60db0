// Stand-in for the shipping engine (com.nortetor.*): the answer of an address validation, with suggested addresses.
namespace com.nortetor.cordage.shipping
{
    public class OrderAddressValidationResult
    {
        private readonly java.util.List _suggestions = new java.util.ArrayList();

        /// <summary>The suggested OrderAddresses; none unless a carrier suggested some.</summary>
        public java.util.List getSuggestions() => _suggestions;
    }
}
