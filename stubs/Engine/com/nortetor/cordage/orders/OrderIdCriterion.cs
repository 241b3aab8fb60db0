// Stand-in for the shipping engine (com.nortetor.*): an import criterion that keeps only the order with one id.
namespace com.nortetor.cordage.orders
{
    public class OrderIdCriterion
    {
        private readonly string _orderId;

        public OrderIdCriterion(string orderId)
        {
            _orderId = orderId;
        }

        public string getOrderId() => _orderId;
    }
}
