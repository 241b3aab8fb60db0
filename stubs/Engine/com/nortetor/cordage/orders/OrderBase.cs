// Stand-in for the shipping engine (com.nortetor.*): base of an order, holding its ship-to and bill-to addresses.
using com.nortetor.cordage.model;
using com.nortetor.orders;

namespace com.nortetor.cordage.orders
{
    public class OrderBase : ModelEntry
    {
        private OrderAddress _shippingAddress;
        private OrderAddress _billingAddress;

        public OrderAddress getShippingAddress() => _shippingAddress ?? (_shippingAddress = new OrderAddress());
        public OrderAddress getBillingAddress() => _billingAddress ?? (_billingAddress = new OrderAddress());
    }
}
