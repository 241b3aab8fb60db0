using com.nortetor.cordage.usps;
using CordageOrder = com.nortetor.cordage.orders.Order;

namespace ReadyShipper.Model.FieldDescriptions
{
    /// <summary>
    /// The USPS fields of an order, created once and shared, like FedExFieldDescriptions.
    /// </summary>
    public static class UspsFieldDescriptions
    {
        public static readonly FieldDescription<CordageOrder> BypassAddressValidation = new FieldDescription<CordageOrder>(USPSOrder.getBypassAddressValidationFieldDescription());
    }
}
