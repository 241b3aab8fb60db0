// Stand-in for the shipping engine (com.nortetor.*): the active ship origin (the address orders ship from).
namespace com.nortetor.orders
{
    public class OriginDefinition
    {
        private readonly OrderAddress _address;

        public OriginDefinition(OrderAddress address)
        {
            _address = address;
        }

        public OrderAddress getAddress() => _address;
    }
}
