// Stand-in for the shipping engine (com.nortetor.*): a relation of an order to another (element of Order.getParentRelations()).
namespace com.nortetor.cordage.orders
{
    public class OrderRelation
    {
        private readonly OrderRelationType _relationType;
        private readonly long _orderId;

        public OrderRelation(OrderRelationType relationType, long orderId)
        {
            _relationType = relationType;
            _orderId = orderId;
        }

        public OrderRelationType getRelationType() => _relationType;
        public long getOrderId() => _orderId;
    }
}
