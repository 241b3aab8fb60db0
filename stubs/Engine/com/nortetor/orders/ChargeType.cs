// Stand-in for the shipping engine (com.nortetor.*): a kind of charge on an order.
namespace com.nortetor.orders
{
    public sealed class ChargeType
    {
        private ChargeType()
        {
        }
    }
}
