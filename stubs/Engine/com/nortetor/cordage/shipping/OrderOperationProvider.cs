// Stand-in for the shipping engine (com.nortetor.*): holds the OrderOperation the program hands it (singleton), through which the engine ships and prints orders.
namespace com.nortetor.cordage.shipping
{
    public class OrderOperationProvider
    {
        private static readonly OrderOperationProvider Instance = new OrderOperationProvider();

        private OrderOperation _operation;

        public static OrderOperationProvider getInstance() => Instance;

        public OrderOperation getOrderOperation() => _operation;
        public void setOrderOperation(OrderOperation operation) => _operation = operation;
    }
}
