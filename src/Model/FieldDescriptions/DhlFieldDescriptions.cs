using com.nortetor.cordage.dhl.de;

namespace ReadyShipper.Model.FieldDescriptions
{
    /// <summary>
    /// The Deutsche Post DHL fields, created once and shared, like FedExFieldDescriptions.
    /// </summary>
    public static class DhlFieldDescriptions
    {
        public static class Order
        {
            public static readonly FieldDescription<com.nortetor.cordage.orders.Order> CustomsDeclarable = new FieldDescription<com.nortetor.cordage.orders.Order>(DhlDeOrder.getCustomsDeclarableFieldDescription());
        }
    }
}
