// Stand-in for the shipping engine (com.nortetor.*): the USPS options of an order, as field descriptions.
using com.nortetor.cordage.data;

namespace com.nortetor.cordage.usps
{
    public class USPSOrder
    {
        private static readonly FieldDescription bypassAddressValidation = new FieldDescription("bypassAddressValidation");

        public static FieldDescription getBypassAddressValidationFieldDescription() => bypassAddressValidation;
    }
}
