// Stand-in for the shipping engine (com.nortetor.*): the day's shipped orders, handed to a manifest (SCAN form) task.
namespace com.nortetor.cordage.shipping
{
    public class LocalDailyShippedOrdersProvider
    {
        private readonly java.util.List _orders;

        public LocalDailyShippedOrdersProvider(java.util.List orders)
        {
            _orders = orders;
        }

        public java.util.List getOrders() => _orders;
    }
}
